/*
 * Moves the main aiming camera from joystick input and applies the mirror props that zoom it. Each
 * Update reads JoystickContainer.InputDirection, moves the camera while it is nonzero and clamps
 * it to x -8..8 and y 1..20 with z fixed. Each mirror method spends one prop from GameManager,
 * narrows fieldOfView, reports the prop type to GetToken and marks itself as the only active prop.
 * Reduction clears those marks and restores a field of view of 60.
 */
using UnityEngine;

/// <summary>
/// 主相机移动
/// </summary>
public class MoveCamera : MonoBehaviour
{
    private JoystickContainer jsMovement;
    private PlayControl playcontrol;
    public Transform cameraPoint;
    private Camera thiscamera;
    private GameManager gameManager;
    private GetToken gettoken;

    private int cameraNub;

    private Vector3 direction;
    /// <summary>
    /// Public, so a value set in the Inspector replaces this initializer.
    /// </summary>
    public float moveSpeed = 0.000001f;
    private int cameraMoveSpeed = 10;
    private float xMin;   // X轴的最小值 
    private float xMax;   // X轴的最大值 
    private float yMin;   // Y轴的最小值 
    private float yMax;   // Y轴的最大值 
    public bool isReady;
    private bool isOpen;
    public bool isprop1;//主相机镜头是1 or 2 or 3
    public bool isprop2;//主相机镜头是1 or 2 or 3
    public bool isprop3;//主相机镜头是1 or 2 or 3
    private float followtime;
    private bool isFollowOver;
    void Start()
    {
        jsMovement = GameObject.FindGameObjectWithTag("JoystickContainer").GetComponent<JoystickContainer>();
        playcontrol = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        gettoken = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GetToken>();
        thiscamera = transform.GetComponent<Camera>();
        xMax = 8.0f;
        xMin = -8.0f;
        yMax = 20.0f;
        yMin = 1;
    }

    private void Update()
    {
        direction = jsMovement.InputDirection;
        if (direction.magnitude != 0)
        {
            // CollimatorDowm runs once, on the first movement; isReady is public, so the call
            // repeats only after other code clears it.
            if (!isReady)
            {
                playcontrol.CollimatorDowm();
                isReady = true;
            }
            transform.position += direction * moveSpeed * Time.deltaTime;
            // With moveSpeed 10 and a 0.02 s frame, full right input adds 0.2 to x per frame, and
            // an x of 8.1 is clamped back to 8.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax), Mathf.Clamp(transform.position.y, yMin, yMax), 0.000001f);
        }
    }
    /// <summary>
    /// 跟踪
    /// </summary>
    public void Follow()
    {
        isFollowOver = false;
        followtime = 2;
        // Random.Range with int bounds excludes the upper one, so cameraNub is 1 or 2.
        cameraNub = UnityEngine.Random.Range(1, 3);

    }

    public void CloseCamera()
    {
        gameObject.SetActive(false);
    }
    public void OpenCamera()
    {
        gameObject.SetActive(true);
        // Reactivation moves the camera back to cameraPoint, dropping any offset left by the
        // joystick.
        transform.position = cameraPoint.transform.position;
    }

    /// <summary>
    /// 两面镜道具
    /// </summary>
    public void TowMirror()
    {
        // A press while this mirror is already active spends nothing; with stock at zero only
        // propptype is set, and UpdateDaoju is not called.
        if (!isprop1 && gameManager.prop1nub > 0)
        {
            gameManager.prop1nub--;
            gameManager.UpdateProp();
            // Field of view narrows from 60 to 50 here, 40 for four mirrors and 20 for eight, so
            // each larger prop zooms further.
            thiscamera.fieldOfView = 50;
            gettoken.propptype = 5;
            gettoken.UpdateDaoju();
            isprop1 = true;
            isprop2 = false;
            isprop3 = false;
        }
        else
        {
            if (gameManager.prop1nub <= 0)
                gettoken.propptype = 5;
        }
    }
    /// <summary>
    /// 四面镜道具
    /// </summary>
    public void FourMirror()
    {
        if (!isprop2 && gameManager.prop2nub > 0)
        {
            gameManager.prop2nub--;
            gameManager.UpdateProp();
            thiscamera.fieldOfView = 40;
            gettoken.propptype = 6;
            gettoken.UpdateDaoju();
            isprop1 = false;
            isprop2 = true;
            isprop3 = false;
        }
        else
        {
            if (gameManager.prop2nub <= 0)
                gettoken.propptype = 6;
        }
    }
    /// <summary>
    /// 八面镜道具
    /// </summary>
    public void EightMirror()
    {
        if (!isprop3 && gameManager.prop3nub > 0)
        {
            gameManager.prop3nub--;
            gameManager.UpdateProp();
            thiscamera.fieldOfView = 20;
            gettoken.propptype = 7;
            gettoken.UpdateDaoju();
            isprop1 = false;
            isprop2 = false;
            isprop3 = true;
        }
        else
        {
            if (gameManager.prop3nub <= 0)
                gettoken.propptype = 7;
        }


    }

    /// <summary>
    /// 还原
    /// </summary>
    public void Reduction()
    {
        isprop1 = false;
        isprop2 = false;
        isprop3 = false;
        thiscamera.fieldOfView = 60;

    }

}
