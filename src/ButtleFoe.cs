using UnityEngine;

/// <summary>
///   对手的飞镖
/// </summary>
public class ButtleFoe : MonoBehaviour
{
    private GameManager gameManager;
    /// <summary>
    /// Target in the parent's local space, because the movement below works on localPosition.
    /// </summary>
    public Vector3 AIhitpos; //Ai想要射击的位置
    private Fight fight;
    private int moveSpeed = 5000;
    private bool ismove = true;
    private bool isaddscore;
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();
        isaddscore = false;
        // The parent decides which space AIhitpos is in; the rotating board uses its child 2, and
        // in AI mode a further child 0.
        if (!gameManager.isrorate)
        {
            if (!fight.isStartAI)
            {
                transform.parent = gameManager.target[0].transform;

            }
            else
            {
                transform.parent = gameManager.target[0].transform.GetChild(0).transform;
            }
        }
        else
        {
            if (!fight.isStartAI)
            {
                transform.parent = gameManager.target[0].transform.GetChild(2).transform;
            }
            else
            {
                transform.parent = gameManager.target[0].transform.GetChild(2).transform.GetChild(0).transform;
            }
        }
        ismove = true;
    }

    private void Update()
    {
        if (!fight.isStartAI)
        {
            if (ismove)
            {
                // At 5000 units per second the dart reaches its target almost at once.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, AIhitpos, moveSpeed * Time.deltaTime);
            }
            // Exact Vector3 equality holds because MoveTowards returns the target itself once it
            // arrives; the isaddscore flag makes sure the score is added only once. A miss adds its 0
            // too, so the fourth arrow always ends the opponent's round.
            if (transform.localPosition == AIhitpos && !isaddscore)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -12);
                isaddscore = true;
                ismove = false;

                fight.FoeAddScore();
                transform.GetChild(1).gameObject.SetActive(false);
            }
        }
        else
        {
            if (ismove)
            {
                // In AI mode the dart flies at 80 units per second, so the throw can be seen.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, AIhitpos, 80 * Time.deltaTime);
            }
            // As in the branch above, every dart that arrives scores.
            if (transform.localPosition == AIhitpos && !isaddscore)
            {
                isaddscore = true;
                ismove = false;
                fight.FoeAddScore();
                transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }


}
