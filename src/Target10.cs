/*
 * Scores 10 when any collider enters this trigger. During a fight it calls Fight.AddScoreMy(10),
 * otherwise GameManager.IsHit(10), in each case only while that manager's isHit flag is false.
 */
using UnityEngine;

public class Target10 : MonoBehaviour
{
    private GameManager gameManager;
    private Fight fight;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();
    }

  

    private void OnTriggerEnter(Collider collider)
    {
        if (fight.isfight)
        {
            if (!fight.isHit)
                fight.AddScoreMy(10);
        }
        else
        {
            if (!gameManager.isHit)
                gameManager.IsHit(10);
        }
    }
}
