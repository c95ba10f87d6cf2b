/*
 * Runs one shot from the button press to the landing and sets the wind between shots. Shoot spawns
 * the arrow and a follow camera, blocks further shots on GameManager and Fight, and hands the shot
 * to whichever of the two is in charge. FixedUpdate then moves that camera toward the arrow.
 * Target calls IsHit on contact, and ShootOver reopens shooting and rolls the wind for the next
 * shot. Shoot ignores calls until ShootOver has run, so the two must alternate.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayControl : MonoBehaviour

{
    

    private Buttle currentButtle;
    private MoveCamera moveCamera;
    private GameManager gameManager;
    private CameraControl cameracontrol;
    private Fight fight;
    private GetToken gettoken;
    private SoundManager soundmanager;
    private Transform currentcamera;
    private Transform thebuttle;
    public Transform bulletprefab;
    public Transform bulletpoint;
    public Transform cameraprefab;
    public Transform collimator;//瞄准器
    public Transform collimatorpoint;
    public Transform collimatorstartpoint;
    private bool iscollimator;
    private bool iscollimatorReady;
    private float collimatorMoveSpeed = 10000;
    // Start is called before the first frame update
    public int winddir=0;
    public float windstr=0;

    public Transform readtoshot;//标志是否射出箭
    public bool isLiftArrow=false;//是否抬箭
    private bool iscameramove;
    /// <summary>
    /// Guards Shoot. It stays false from a shot until ShootOver, so a second press during flight
    /// does nothing.
    /// </summary>
    private bool isShootOver=true;//判断是否射击完成
    private float a_time = 2;//抬箭间隔
    public bool isClick= true;
    private void Start()
    {
       
        moveCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MoveCamera>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        fight= GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();
        gettoken = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GetToken>();
        soundmanager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SoundManager>();
      
    }

    // Update is called once per frame
    void Update()
    {
        



    }
    private void FixedUpdate()
    {
        if (iscameramove)
        {
            
            // Moves the spawned camera toward the arrow at up to 80 units per second. Shoot sets
            // the flag and ShootOver clears it.
            currentcamera.position = Vector3.MoveTowards(currentcamera.position, thebuttle.position, 80*Time.fixedDeltaTime);
            

        }
    }

    //抬起箭
    public void LiftArrow()
    {
        // Plays the lift animation once per arming, because the flag is cleared here. Nothing
        // plays while Fight reports a shot in progress.
        if (isLiftArrow&&!fight.isinShot)
        {
            isLiftArrow = false;
            readtoshot.GetComponent<FrameAnimtion3D>().Play();
            
          
        }
    }

    /// <summary>
    /// 射击
    /// </summary>
    public void Shoot()
    {
     
        if (isShootOver)
        {

            readtoshot.GetComponent<FrameAnimtion3D>().ReStart();
            gameManager.shotButton.SetActive(false);
            gameManager.iscanshot = false;
            fight.iscanshot = false;
            // The arrow and its camera both start at bulletpoint. currentButtle and cameracontrol
            // are kept for IsHit and IsHitNull, which therefore need a Shoot to have run first.
            thebuttle = Instantiate(bulletprefab, bulletpoint.position, bulletprefab.transform.rotation);
            currentButtle = thebuttle.GetComponent<Buttle>();
            currentButtle.Shoot();
            currentcamera = Instantiate(cameraprefab, bulletpoint.position, cameraprefab.transform.rotation);
            cameracontrol = currentcamera.GetComponent<CameraControl>();
            iscameramove = true;
            moveCamera.isReady = false;
            isShootOver = false;
            moveCamera.CloseCamera();
            moveCamera.Reduction();
            // Exactly one of Fight and GameManager handles the shot, chosen by fight.isfight.
            if (fight.isfight)
                fight.Shoot();
            else
                gameManager.Shoot();
            isClick = true;
            soundmanager.Audio_Shoot();

        }
    }
    

   


    //射击结束
    public void ShootOver()
    {
        gameManager.iscanshot = true;
        fight.iscanshot = true;
        isClick = false;
        iscameramove = false;
        gameManager.shotButton.SetActive(true);
        isShootOver = true;
        moveCamera.OpenCamera();
       gameManager.IsUpdate();
        // Sets the wind for the next shot by windlv. Level 0 means no wind. Levels 1 and 2 roll a
        // direction from 1 to 8 and an integer from 1 to 10, since Random.Range with int bounds
        // excludes the top, then scale it to 0.1 to 1.0. Level 2 adds 1, so a roll of 7 gives 1.7.
        // Only levels 1 and 2 copy the strength to GameManager.
        if (gameManager.windlv == 0)
        {
            Debug.Log("更新");
            winddir = 0;
            windstr = 0;
        }
        else if (gameManager.windlv == 1)
        {
            winddir = Random.Range(1, 9);
             windstr = Random.Range(1,11);
           
            windstr = windstr / 10;
            gameManager.windstr = windstr;
        }
        else if (gameManager.windlv == 2)
        {
            winddir = Random.Range(1, 9);
             windstr = Random.Range(1, 11);
            windstr = windstr/10;
            windstr=windstr+1;
            gameManager.windstr = windstr;
            
        }
        gameManager.UpdateWind();

        if (gameManager.ishaveshot)
        {
            Debug.Log("发射未中");
            gameManager.ShotNotHit();
        }
        // In a fight, FightWind then overwrites this wind with a fresh roll from 0.1 to 1.0 and
        // passes it to Fight.
        if (fight.isinfight)
        {
            FightWind();
        }


    }
 
    //命中箭靶
    public void IsHit()
    {
        currentButtle.IsHit();
        cameracontrol.StopCamera();
        soundmanager.Audio_Hit();

    }

    //未命中箭靶
    public void IsHitNull()
    {
        currentButtle.HitNull();
        cameracontrol.StopCameraTheNull();
    }

    /// <summary>
    /// 瞄准器
    /// </summary>
    public void CollimatorDowm()
    {
            
            iscollimator = true;
            
    }

   

    //更新风速
    public void StartUpdateWind()
    {
        if (gameManager.windlv == 0)
        {
            Debug.Log("更新");
            winddir = 0;
            windstr = 0;
        }
        else if (gameManager.windlv == 1)
        {
            winddir = Random.Range(1, 9);
            windstr = Random.Range(1, 11);

            windstr = windstr / 10;
            gameManager.windstr = windstr;
        }
        else if (gameManager.windlv == 2)
        {
            winddir = Random.Range(1, 9);
            windstr = Random.Range(1,11);
            windstr = windstr/ 10;
            windstr = windstr+1;
            gameManager.windstr = windstr;

        }
       
        Debug.Log("风力等级"+gameManager.windlv+ "风" + winddir + windstr);
        gameManager.UpdateWind();
    }

    //风速减弱
    public void WindSlow()
    {
        // One use of prop 4 lowers the strength by 0.3, clamped at 0, so 0.2 becomes 0. It needs a
        // prop left and some wind; with the wind already at 0, nothing is spent.
        if (gameManager.prop4nub > 0&&windstr>0)
        {
            gameManager.prop4nub--;
            gameManager.UpdateProp();
            gettoken.propptype = 8;
            gettoken.UpdateDaoju();
            windstr = windstr - 0.3f;
            if (windstr < 0)
                windstr = 0;
            gameManager.windstr = windstr;
            Debug.Log("减速"+windstr);
            gameManager.UpdateWind();
        }
        else if(gameManager.prop4nub <= 0)
        {

            // With no props left, only propptype is set and UpdateDaoju is not called.
            gettoken.propptype = 8;



        }
    }

    //fight的更新风速

    public void FightWind()
    {
            winddir = Random.Range(1, 9);
        windstr = Random.Range(1, 11);
        windstr = windstr / 10;
        
        fight.UpdateWind();
        Debug.Log("对战风力"+winddir+windstr);

    }


}
