/*
 * Bobs a target up and down along the world y axis and reports any trigger contact to the game.
 * Start derives a step size from the level's last digit, or uses a fixed one in fight mode, and
 * sets the first leg time. FixedUpdate counts that time down, reverses direction when it goes
 * below zero and then moves the target one step. The controllers are looked up on the object
 * tagged GameManager, which must be present when Start runs.
 */
using UnityEngine;

public class TargetUD : MonoBehaviour
{
    private GameManager gameManager;
    private PlayControl playControl;
    private Fight fight;

    /// <summary>
    /// Remaining seconds of the current leg; each reversal sets it back to 2.
    /// </summary>
    private float move;
    private bool isswitch;
    /// <summary>
    /// World units moved per FixedUpdate; because it is not multiplied by a delta time, a different
    /// fixed timestep changes the real speed.
    /// </summary>
    private float movespeed;
    private int themovelv;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();

        // A negative level yields a negative remainder, no case runs, and both movespeed and move
        // stay 0.
        themovelv = gameManager.lv % 10;
        // In fight mode move stays 0, so the first FixedUpdate reverses at once into the upward
        // leg and the target bobs between its start and two seconds of travel above it.
        if (fight.isFightTarget == true)
        {
            movespeed = 0.015f;
            Debug.Log("移速1" + movespeed);
            return;
        }
        // Digit 1 moves fastest at ×4, each following digit drops by 0.25 to ×2 at digit 9, and
        // digit 0 is ×2. Example: level 37 gives digit 7, so movespeed = currentmovespeed × 2.5.
        switch (themovelv)
        {
            case 0:
                movespeed = gameManager.currentmovespeed * 2;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 1:
                movespeed = gameManager.currentmovespeed * 4;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 2:
                movespeed = gameManager.currentmovespeed * 3.75f;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 3:
                movespeed = gameManager.currentmovespeed * 3.5f;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 4:
                movespeed = gameManager.currentmovespeed * 3.25f;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 5:
                movespeed = gameManager.currentmovespeed * 3;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 6:
                movespeed = gameManager.currentmovespeed * 2.75f;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 7:
                movespeed = gameManager.currentmovespeed * 2.5f;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 8:
                movespeed = gameManager.currentmovespeed * 2.25f;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 9:
                movespeed = gameManager.currentmovespeed * 2.0f;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
        }
    }

    void FixedUpdate()
    {
        // A first leg of 1 s downward followed by 2 s legs keeps the motion centred on the start
        // height; at a 0.02 s step that is 50 steps down, then 100 up.
        move -= Time.fixedDeltaTime;
        if (move < 0)
        {
            if (isswitch == true)
            {
                move = 2;
                isswitch = false;
            }
            else
            {
                move = 2;
                isswitch = true;
            }
        }

        if (isswitch == true)
        {
            transform.position = transform.position + new Vector3(0, movespeed , 0);
        }
        else
        {
            transform.position = transform.position + new Vector3(0, -movespeed, 0);
        }
    }

    /// <summary>
    /// Any entering collider triggers this; IsHit is called first, then both isHit flags are set to
    /// false.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {

        playControl.IsHit();
        gameManager.isHit = false;
        fight.isHit = false;
    }
}
