/*
 * Scores 1 when any collider enters this trigger. During a fight it calls Fight.AddScoreMy(1),
 * otherwise GameManager.IsHit(1), in each case only while that manager's isHit flag is false.
 */
using UnityEngine;

public class Target1 : MonoBehaviour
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
                fight.AddScoreMy(1);
        }
        else
        {
            if (!gameManager.isHit)
                gameManager.IsHit(1);
        }
    }
}
