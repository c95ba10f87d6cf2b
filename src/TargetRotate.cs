/*
 * Orbits the target around rotatepoint about the world z axis and reports trigger contact to the
 * game. Start sets an angle per fixed step from the level's last digit, or a fixed angle in fight
 * mode. FixedUpdate applies that angle on every physics step.
 */
using UnityEngine;

public class TargetRotate : MonoBehaviour
{
    private GameManager gameManager;
    private PlayControl playControl;

    /// <summary>
    /// Must be assigned in the Inspector; FixedUpdate reads its position on every step.
    /// </summary>
    public Transform rotatepoint;
    public GameObject target;
    private Fight fight;

    private float move;
    private bool isswitch;
    /// <summary>
    /// Degrees turned per FixedUpdate, not scaled by time; at a 0.02 s step the fight value 0.5
    /// gives 25 degrees per second.
    /// </summary>
    private float movespeed;
    private int themovelv;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();

        // A negative level matches no case and leaves movespeed at 0, so the target does not turn.
        themovelv = gameManager.lv % 10;
        if (fight.isFightTarget == true)
        {
            movespeed = 0.5f;
            return;
        }
        // Multipliers fall by 5 per digit, from 100 at digit 1 to 60 at digit 9, and digit 0 is
        // also 60. Example: level 24 gives digit 4, so the target turns currentmovespeed × 85
        // degrees per step.
        switch (themovelv)
        {
            case 0:
                movespeed = gameManager.currentmovespeed * 60;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 1:
                movespeed = gameManager.currentmovespeed * 100;
                Debug.Log("移速2" + movespeed);
                move = 0.8f;
                break;
            case 2:
                movespeed = gameManager.currentmovespeed * 95;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 3:
                movespeed = gameManager.currentmovespeed * 90;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 4:
                movespeed = gameManager.currentmovespeed * 85;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 5:
                movespeed = gameManager.currentmovespeed * 80;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 6:
                movespeed = gameManager.currentmovespeed * 75;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 7:
                movespeed = gameManager.currentmovespeed * 70;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 8:
                movespeed = gameManager.currentmovespeed * 65;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
            case 9:
                movespeed = gameManager.currentmovespeed * 60;
                Debug.Log("移速2" + movespeed);
                move = 1;
                break;
        }
    }

    void FixedUpdate()
    {
        // RotateAround keeps the distance to rotatepoint and also turns the target's own rotation
        // by the same angle.
        transform.RotateAround(rotatepoint.position, new Vector3(0,0,1) ,movespeed);
    }

    /// <summary>
    /// Any collider entering counts as a hit; IsHit runs before the isHit flags on GameManager and
    /// Fight are cleared.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {

        playControl.IsHit();
        gameManager.isHit = false;
        fight.isHit = false;
    }
}
