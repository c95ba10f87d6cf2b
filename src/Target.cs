/*
 * Passes any collider entering this trigger to PlayControl.IsHit, then clears isHit on GameManager
 * and Fight. The numbered ring scripts require that flag to be false before they score.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    private GameManager gameManager;
    private PlayControl playControl;
    private Fight fight;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        fight= GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();
    }
    

    private void OnTriggerEnter(Collider collider)
    {
        playControl.IsHit();
        gameManager.isHit = false;
        fight.isHit = false;
    }
}
