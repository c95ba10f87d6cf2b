/*
 * Alternates GameManager.ison on each OnClick, starting from on, so the first click turns it off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleChange : MonoBehaviour
{
    private GameManager gamemanager;
    /// <summary>
    /// 1 means on and 0 means off; Start sets it back to 1.
    /// </summary>
    private int ison = 1;
    // Start is called before the first frame update
    void Start()
    {
        gamemanager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        ison = 1;
    }

    public void OnClick()
    {
        if (ison == 0)
        {
            ison = 1;
            gamemanager.ison = true;
        }
        else
        {
            ison = 0;
            gamemanager.ison = false;
        }
    }
}
