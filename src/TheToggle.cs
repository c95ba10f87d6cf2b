/*
 * Flips GameManager.cantonext on each Onclick call, alternating true and false and starting with
 * true.
 */
using UnityEngine;
using UnityEngine.UI;

public class TheToggle : MonoBehaviour
{
    private GameManager gamemanager;
    /// <summary>
    /// Local copy of the state; GameManager's value is never read, so the first click always sets
    /// true.
    /// </summary>
    private bool ison;
    // Start is called before the first frame update
    void Start()
    {
        gamemanager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Onclick()
    {
        if (ison == false)
        {
            ison = true;
            gamemanager.cantonext = true;
        }
        else
        {
            ison = false;
            gamemanager.cantonext = false;
        }
    }
}
