/*
 * Slides a target back and forth along the world x axis and reports any trigger contact to the
 * game. Start picks a distance per fixed step from the level's last digit, or a fixed value in
 * fight mode, and sets the length of the first leg. FixedUpdate counts that time down, flips
 * direction whenever it runs out, then shifts the position. All three controllers come from the
 * one object tagged GameManager, so that object must exist before Start runs.
 */
using UnityEngine;

public class TargetLR : MonoBehaviour
{
    private GameManager gameManager;
    private PlayControl playControl;
    private Fight fight;

    /// <summary>
    /// Seconds left in the current leg; every flip resets it to 2.
    /// </summary>
    private float move;
    private bool isswitch;
    /// <summary>
    /// World units added on every FixedUpdate, not scaled by time, so real speed depends on the
    /// fixed timestep.
    /// </summary>
    private float movespeed;
    private int themovelv;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();

        // For non-negative levels this gives 0–9; a negative level gives a negative remainder,
        // matches no case, and leaves movespeed and move at 0.
        themovelv = gameManager.lv % 10;
        // Fight targets skip the table and leave move at 0, so the first FixedUpdate flips
        // straight to the +x leg and the target swings between its start and two seconds of travel
        // to the right.
        if (fight.isFightTarget == true)
        {
            movespeed = 0.02f;
            return;
        }
        // Digit 1 is fastest (×4) and each later digit is 0.25 slower, down to ×2 at digit 9;
        // digit 0 also gets ×2. Example: level 13 gives digit 3, so movespeed = currentmovespeed ×
        // 3.5.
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
                // A 0.8 s first leg shifts the swing: 0.8 s left, then 2 s right, so the range
                // runs from 0.8 s of travel left of the start to 1.2 s right of it.
                move = 0.8f;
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
        // With move = 1 the first leg runs toward -x for one second and every later leg lasts 2 s,
        // so the target stays centred on its start; at a 0.02 s step that is 50 steps left, then
        // 100 right.
        move -= Time.fixedDeltaTime;
        if (move < 0)
        {
            if(isswitch == true)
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
            transform.position = transform.position + new Vector3(movespeed,0,0);
        }
        else
        {
            transform.position = transform.position + new Vector3(-movespeed, 0, 0);
        }
    }
     
    /// <summary>
    /// Any entering collider counts; IsHit runs before both isHit flags are cleared.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {

        playControl.IsHit();
        gameManager.isHit = false;
        fight.isHit = false;
    }
}
