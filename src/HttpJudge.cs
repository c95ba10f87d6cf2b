using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class HttpJudge : MonoBehaviour
{
   
    /// <summary>
    /// Seconds left before Update starts another connectivity check; reset to 3 each time it fires.
    /// </summary>
    private float h=3;
    private GameManager gameManager;

    [System.Runtime.InteropServices.DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
    extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager").transform.GetComponent<GameManager>();
        // Starts the first self-rescheduling check chain; the string form lets it be stopped by
        // name.
        StartCoroutine("delayPrint");
        
    }

    // Update is called once per frame
    void Update()
    {
        h-= Time.deltaTime;
        if (h < 0)
        {
            // Each firing stops the running chain and starts it afresh, so only one chain runs.
            StopCoroutine("delayPrint");
            StartCoroutine("delayPrint");
            h = 3;
        }
       


    }


    IEnumerator delayPrint()
    {
       // 定义等待时间
        yield return new WaitForSeconds(1);
       
        // 判断是否联网
        if (Application.internetReachability == NetworkReachability.NotReachable || !IsConnectedInternet())
        {
            gameManager.HttpError();
            
        }


        // Reschedules itself, so the chain repeats about once a second for the life of the
        // object.
        StartCoroutine("delayPrint");




   
    }
    
    /// <summary>
    /// 判断是否已联网
    /// </summary>
    /// <returns></returns>
    public bool IsConnectedInternet()
    {
        int d = 0;

        // Windows-only wininet call; the connection flags written to d are ignored.
        if (InternetGetConnectedState(out d, 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
