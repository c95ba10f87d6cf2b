/*
 * Reports a hit when any collider enters this stationary target's trigger, then clears the isHit
 * flags on GameManager and Fight.
 */
using UnityEngine;

public class TargetTrigger : MonoBehaviour
{
    private GameManager gameManager;
    private PlayControl playControl;
    private Fight fight;

    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();
    }

    /// <summary>
    /// IsHit runs before the two flags are reset.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {

        playControl.IsHit();
        gameManager.isHit = false;
        fight.isHit = false;
    }
}
