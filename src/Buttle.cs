/*
 * Moves a fired player bullet and hands its landing point to scoring. Start copies the wind
 * direction and strength from PlayControl once, so later wind changes do not reach a bullet
 * already spawned. After Shoot sets isShoot, each FixedUpdate step moves it along its local left
 * and adds a wind offset. IsHit or HitNull then stop it, attach it to the target and pass its
 * local position to GameManager.CountScore. IsHit also sets isadapt, so the next FixedUpdate snaps
 * its local z to -70, or to -12 when gameManager.isrorate is set.
 */
using UnityEngine;

/// <summary>
/// 玩家射出的子弹
/// </summary>
public class Buttle : MonoBehaviour
{
    private PlayControl playControl;
    private GameManager gameManager;
    public GameObject particle;
    private Rigidbody rg;
    private int buttlespeed = 80;
    private bool isShoot;
    private bool isadapt;
    private int winddir; //风向
    private float windstr;//风的强度
    private float Vx, Vy;
    private float offsetx;
    private float offsety;
    private void Start()
    {
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        rg = GetComponent<Rigidbody>();

        
        winddir = playControl.winddir;
        // Both offsets come from the same strength, so diagonal wind moves equally on x and y; for
        // a strength of 50, Vx = Vy = 0.5 world units per physics step.
        Vx = playControl.windstr * 0.01f;
        Vy = playControl.windstr * 0.01f;
        Debug.Log("射的风力" + playControl.winddir + playControl.windstr + "改后" + Vx + ":::" + Vy);
    }

    private bool isFix;
    private void FixedUpdate()
    {

        if (isShoot)
        {

            // Inside FixedUpdate Time.deltaTime is the fixed step, so at a 0.02 s step the bullet
            // moves 80 × 0.02 = 1.6 units along its local left.
            transform.Translate(Vector3.left * buttlespeed * Time.deltaTime);
            // The wind offset is not scaled by time, so it applies per physics step; 1 adds +y, 3
            // adds +x, 5 adds -y, 7 adds -x, the even values combine their neighbours, and a value
            // outside 1 to 8 adds nothing.
            switch (winddir)
            {
                case 1:
                    transform.position += new Vector3(0, Vy, 0);
                    break;
                case 2:
                    transform.position += new Vector3(Vx, Vy, 0);
                    break;
                case 3:
                    transform.position += new Vector3(Vx, 0, 0);
                    break;
                case 4:
                    transform.position += new Vector3(Vx, -Vy, 0);
                    break;
                case 5:
                    transform.position += new Vector3(0, -Vy, 0);
                    break;
                case 6:
                    transform.position += new Vector3(-Vx, -Vy, 0);
                    break;
                case 7:
                    transform.position += new Vector3(-Vx, 0, 0);
                    break;
                case 8:
                    transform.position += new Vector3(-Vx, Vy, 0);
                    break;
            }

        }

        if (isadapt)
        {
            isadapt = false;
            if (!gameManager.isrorate)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -70);
            }
            else
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -12);
            }

        }
    }



    public void Wind()
    {
        switch (winddir)
        {
            case 1:
                transform.position += new Vector3(0.005f, 0, 0);
                break;
            case 2:
                transform.position += new Vector3(0.005f, 0.005f, 0);
                break;
        }
    }
    /// <summary>
    /// 射出子弹
    /// </summary>
    public void Shoot()
    {
        isShoot = true;
    }

    /// <summary>
    /// Reparenting comes first because setting transform.parent keeps the world position, so the
    /// localPosition read afterwards is relative to the target or its third child.
    /// </summary>
    public void IsHit()
    {
        if (!gameManager.isrorate)
        {
            transform.parent = gameManager.target[0].transform;
            Debug.Log("靶上");
        }
        else
        {
            transform.parent = gameManager.target[0].transform.GetChild(2).transform;
            Debug.Log("靶下");
        }

        isShoot = false;
        isadapt = true;
        particle.gameObject.SetActive(false);
        // The z passed here is always -70, while HitNull passes the bullet's actual local z and
        // does not set isadapt.
        gameManager.CountScore(transform.localPosition.x, transform.localPosition.y, -70);

    }

    /// <summary>
    /// 打空不穿透，子弹体闪烁
    /// </summary>
    public void HitNull()
    {
        if (!gameManager.isrorate)
        {
            transform.parent = gameManager.target[0].transform;
            Debug.Log("靶上");
        }
        else
        {
            transform.parent = gameManager.target[0].transform.GetChild(2).transform;
            Debug.Log("靶下");
        }
        isShoot = false;
        particle.gameObject.SetActive(false);
        gameManager.CountScore(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
    }


}
