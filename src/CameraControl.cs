/*
 * Drives the chase cameras for one shot. Start shows the right or left camera at random, and
 * Update switches to the middle camera while the rig is between half and two-thirds of
 * gameManager.targetfrontZ. The stop methods end the shot by calling playControl.ShootOver and
 * destroying the rig object.
 */
using UnityEngine;

/// <summary>
/// 相机控制
/// </summary>
public class CameraControl : MonoBehaviour
{
    private GameManager gameManager;
    private PlayControl playControl;
    public GameObject camera1;
    public GameObject camera2;
    public GameObject camera3;
    private int cameraNub;//相机是1 or 2 or 3
    private int movespeed = 100;
    private bool ismove;
    private bool ismiddle;
    private void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        // Random.Range with int bounds excludes the upper one, so cameraNub is 1 or 2 and one of
        // the two cases always runs.
        cameraNub = Random.Range(1, 3);
        switch (cameraNub)
        {
            case 1:
                SwitchCameraRight();
                break;
            case 2:
                SwitchCameraLift();
                break;
        }
    }

    private void Update()
    {

        // For a targetfrontZ of 90 the middle camera is switched on every frame while z is
        // strictly between 45 and 60.
        if (transform.position.z > gameManager.targetfrontZ / 2 && transform.position.z < gameManager.targetfrontZ * 2 / 3)//靶子前的1/3处
        {
            SwitchCameraMiddle();
        }
    }

    /// <summary>
    /// 发射时
    /// </summary>
    public void Shoot()
    {
        ismove = true;
    }

    /// <summary>
    /// 停止飞行
    /// </summary>
    public void StopCamera()
    {

        SwitchCameraMiddle();

        StartCoroutine(AllClose());

    }
    /// <summary>
    /// 打空了所有关闭
    /// </summary>
    public void StopCameraTheNull()
    {
        ismove = false;
        playControl.ShootOver();
        Destroy(gameObject);
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so ShootOver still runs after AllCameraClose;
    /// the wait first keeps the middle camera on for 3 seconds.
    /// </summary>
    System.Collections.IEnumerator AllClose()
    {
        ismove = false;
        yield return new WaitForSeconds(3);

        AllCameraClose();
        playControl.ShootOver();
        Destroy(this);
    }

    System.Collections.IEnumerator ChangeCamera()
    {
        yield return new WaitForSeconds(3);
    }

    public void AllCameraClose()
    {

        Destroy(gameObject);
    }
    public void SwitchCameraMiddle()
    {
        ismiddle = true;
        camera1.gameObject.SetActive(true);
        camera2.gameObject.SetActive(false);
        camera3.gameObject.SetActive(false);
    }
    public void SwitchCameraRight()
    {
        camera1.gameObject.SetActive(false);
        camera2.gameObject.SetActive(true);
        camera3.gameObject.SetActive(false);
    }
    public void SwitchCameraLift()
    {
        camera1.gameObject.SetActive(false);
        camera2.gameObject.SetActive(false);
        camera3.gameObject.SetActive(true);
    }

}
