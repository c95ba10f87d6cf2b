using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageScale : MonoBehaviour
{
    /// <summary>
    /// Both flags set the same scale of 0.1, so the result is identical in either phase.
    /// </summary>
    bool isscaleup = false;
    bool isscaledown = false;

    // Start is called before the first frame update
    void Start()
    {
        
        // Calling an iterator method without StartCoroutine runs none of its body.
        ScaleUp();
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if (isscaleup)
        {
            transform.GetComponent<RectTransform>().localScale = Vector3.one * 0.1f;
        }
        if (isscaledown)
        {
            transform.GetComponent<RectTransform>().localScale = Vector3.one * 0.1f;
        }
    }
    public void ScaleControl()
    {

        StartCoroutine(ScaleUp());
    }



    /// <summary>
    /// Holds the scale at 0.1 for 0.5 s, then hands over to ScaleDown for another 0.5 s.
    /// </summary>
    IEnumerator ScaleUp()
    {
        isscaleup = true;
        yield return new WaitForSeconds(0.5f);
        isscaleup = false;
        StartCoroutine(ScaleDown());
    }

    IEnumerator ScaleDown()
    {
        isscaledown = true;
        yield return new WaitForSeconds(0.5f);
        isscaledown = false;
    }
}
