/*
 * Runs a single-player archery game's level loop and switches the Unity screens around it. At
 * start, per-level settings are read from a JSON text resource into parallel arrays of 150 slots,
 * indexed by the 1-based level number minus one. For a level, UpdateLevel resets counters, ReadMap
 * spawns the configured target, and Shoot counts each arrow. CountScore turns the arrow's distance
 * from centre into 0 to 10 points, StarChange updates the stars, and JudgeSuccess then IsUpdate
 * decide pass or fail once the arrow quota is spent. Login, consent pages, tips, props, ranking
 * and ads go through sibling components on the object tagged "GameManager", mainly the token
 * component, whose fields are filled before each of its calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Sibling components on the object tagged "GameManager". Start looks up all of them except
    /// example and splashad, which Awake resolves so the splash ad can be scheduled before any
    /// Start runs.
    /// </summary>
    private PlayControl playControl;
    private LevelManager levelManager;
    private GetToken gettoken;
    private Fight fight;
    private Example example;

    private SoundManager soundmanager;

    /// <summary>
    /// Ad components. Only the splash one is used in this class, by the LoadSplashAd coroutine.
    /// </summary>
    private SplashExample splashad;
    private RewardVideo rewardad;
    private BannerExample bannerad;
    private Intersititial intersititial;

    #region Login Var

    public InputField account_login;    //登录账号输入框
    public InputField password_login;   //登录密码输入框
    public InputField account_register; //注册账号输入框
    public InputField password_register;    //注册密码输入框
    public InputField passwordagain_register;   //确认密码输入框
    public InputField email_register;

    /// <summary>
    /// Text that LoginRegisterError shows as a tip. This class only reads it, so it must be filled
    /// before that call.
    /// </summary>
    public string message;

    #endregion

    #region UI Var

    public GameObject tiptext;  //提示框
    public Text tip;
    /// <summary>
    /// Tip timer state. ErrorTest and the error callbacks set isShowTips, and Update then counts
    /// time_tipshow down from 1 second, hides the tip and resets the timer.
    /// </summary>
    private bool isShowTips;
    private float time_tipshow = 1f;

    public bool isHit;

    #endregion

    #region GameData Var

    /// <summary>
    /// Parallel per-level tables filled by JsonRead, where entry i describes level i+1. A data file
    /// with more than 150 levels would overrun them.
    /// </summary>
    private int[] level = new int[150];
    private int[] astar = new int[150];
    private int[] bstar = new int[150];
    private int[] cstar = new int[150];
    private int[] arrowNub = new int[150];
    private int[] wind = new int[150];
    private int[] targettype = new int[150];
    /// <summary>
    /// Kept as text and parsed in ReadMap into a 1-based index into targetpos. For example, "3"
    /// selects targetpos[2].
    /// </summary>
    private string[] position = new string[150];
    private float[] movespeed = new float[150];
    private int[] pos = new int[5];

    /// <summary>
    /// Current level, 1-based. Every table lookup uses lv - 1, so a value of 0 or above 150 throws.
    /// </summary>
    public int lv = 1;
    /// <summary>
    /// Points earned in the current level. UpdateLevel resets it, and AddScore increases it.
    /// </summary>
    private int score;

    public bool isingame;

    public Text text_score;
    public Text text_level;

    public Text text_condition;
    public Text text_levelInfor;

    public Text text_wind;
    //星星
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    #endregion

    #region Star Record Var

    /// <summary>
    /// Highest unlocked level. Start loads it from PlayerPrefs, IsUpdate only raises it, and
    /// SaveBest replaces it outright.
    /// </summary>
    public int bestlv = 1;

    #endregion

    #region Game Building Var

    public GameObject canvas_gaemover;
    public GameObject canvas_gamesuccess;
    public GameObject canvas_game;
    public GameObject canvas_level;
    public GameObject canvas_fight;
    public GameObject canvas_fightover;

    //对战匹配
    public GameObject canvas_match;
    public GameObject canvas_home;
    public GameObject canvas_enter;
    public GameObject canvas_login;
    public GameObject canvas_register;
    public GameObject canvas_load;

    public GameObject canvas_setup;

    public GameObject canvas_aboutus;
    public GameObject canvas_privacyclause;
    public GameObject canvas_useragreement;
    public GameObject canvas_privacyclause_open;
    public GameObject canvas_useragreement_open;

    public GameObject canvas_matchsuccess;

    public GameObject canvas_startlogo;

    public GameObject canvas_isEixt;

    //guide
    public GameObject hometorun_guide;
    public GameObject torun_guide;
    public GameObject run_guide;
    public GameObject gamesuccess_guide;
    public GameObject gameover_guide;
    public GameObject leveltohome_guide;

    //匹配指引
    public GameObject hometofight_guide;

    //排行榜
    public GameObject canvas_rank;

    public GameObject canvas_fcm;

    public Transform load;
    private Animator loadAnimation;

    public GameObject scorebuff;
    #endregion

    #region Level Var
    public bool iscanshot = true;
    /// <summary>
    /// Level-select page, kept between 1 and 6 by PageDown and PageUp.
    /// </summary>
    public int nowlevelpage = 1;

    #endregion

    #region Daoju Var

    public Text prop1;
    public Text prop2;
    public Text prop3;
    public Text prop4;
    public Text prop5;
    /// <summary>
    /// Local prop counts shown by UpdateProp. ReceiveDaoJu maps prop types 5 to 9 onto prop1nub to
    /// prop5nub, and UseScoreBuff spends prop5nub.
    /// </summary>
    public int prop1nub;
    public int prop2nub;
    public int prop3nub;
    public int prop4nub;
    public int prop5nub;

    #endregion

    #region  TargetVar
    /// <summary>
    /// Spawn points for targets, addressed by a level's position value minus one.
    /// </summary>
    public GameObject[] targetpos;

    /// <summary>
    /// Objects tagged "Target", re-fetched on demand. Element 0 is the one used for position and
    /// score logging.
    /// </summary>
    public GameObject[] target;

    private GameObject[] arrow;

    private GameObject[] camera;

    public GameObject targetprefab;
    public GameObject targetUDprefab;
    public GameObject targetLRprefab;
    public GameObject targetRotate;

    /// <summary>
    /// Set from the level table in ReadMap. This class only writes it.
    /// </summary>
    public float currentmovespeed;


    #endregion

    #region Shot Var

    /// <summary>
    /// Star rating of a cleared level, from 1 to 3. IsUpdate sets it, and DelayGameSuccess reads it
    /// to light the result stars.
    /// </summary>
    public int star;//当前标志物
    /// <summary>
    /// Arrows fired in this level. Shoot increments it, UpdateLevel clears it, and JudgeSuccess
    /// compares it with the level's quota.
    /// </summary>
    public int shot;

    public int adnub = 1;

    /// <summary>
    /// When set, the next scored arrow adds a flat 10 instead of its ring score. AddScore or
    /// ShotNotHit clears it, so it lasts one arrow.
    /// </summary>
    private bool isScoreBuff;

    /// <summary>
    /// True from Shoot until that arrow is scored or reported missed. ShotNotHit therefore acts at
    /// most once per arrow, and not after a scoring hit.
    /// </summary>
    public bool ishaveshot;

    #endregion

    #region Wind Var

    public int windlv;
    public float windstr;

    #endregion

    #region Judge Status

    /// <summary>
    /// Result flags that JudgeSuccess sets when the last arrow lands: isNext for a pass, isThis for
    /// a fail. IsUpdate consumes one of them.
    /// </summary>
    private bool isNext;
    private bool isThis;

    #endregion

    #region Arrow Hit Var

    /// <summary>
    /// World position of target[0], captured in full by FindTarget. TargetPos refreshes only X and
    /// Y, so Z keeps its spawn value.
    /// </summary>
    public float targetfrontZ;
    public float targetfrontX;
    public float targetfrontY;

    private float offsetX;
    private float offsetY;

    /// <summary>
    /// Radial distance used for the ring score. CountScore measures it from (0,0) in the X and Y
    /// values it receives and ignores Z.
    /// </summary>
    private float offset;

    public float arrow_myX;
    public float arrow_myY;
    public float arrow_myZ;

    /// <summary>
    /// Ring score of the latest arrow. AddScore reads it in solo play, or it is passed to the fight
    /// component.
    /// </summary>
    private int addScore;

    #endregion

    #region AD Var


    #region GameObject On_Off

    //广告开关

    public bool ison = true;

    #endregion

    #endregion

    public GameObject shotButton;

    #region Kaiping Var
    private float istimetoclose = 5f;
    /// <summary>
    /// True only while the current level uses target type 4.
    /// </summary>
    public bool isrorate;

    #endregion

    #region Node Var

    //插旗
    private int istheone;
    /// <summary>
    /// Gate for the consent screens: Iknow, ClosePrivacy and CloseUserAgreement let the player on
    /// only while it is true. ToPrivacyclause and ToUserAgreement reset it to false on their first
    /// visit, and this class never sets it true.
    /// </summary>
    public bool cantonext;
    /// <summary>
    /// Each becomes 1 once its settings page is closed with consent. Reopening that page later no
    /// longer resets cantonext.
    /// </summary>
    private int thisispone;
    private int thisisuone;


    //登录
    private bool islogin;
    private bool isTimetoclose;

    public bool isload;
    public bool isvisitor;

    /// <summary>
    /// Ad display settings read from PlayerPrefs in Awake, defaulting to 1 when no value is stored.
    /// </summary>
    private int showsplashtype = 1;
    private int showbannertype = 1;
    private int showrewardtype = 1;
    private int showintersititial = 1;

    /// <summary>
    /// Makes sure LoginSuccess instantiates the map only once per run, even if login succeeds again
    /// after switching accounts.
    /// </summary>
    private bool ismap;
    public GameObject mapprefab;
    public GameObject mapparent;
    #endregion
    private void Awake()
    {
        // Resolves the splash component here rather than in Start so the coroutine below has it.
        example = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Example>();
        showsplashtype = PlayerPrefs.GetInt("showsplashtype",showsplashtype);
        showbannertype = PlayerPrefs.GetInt("showbannertype",showbannertype);
        showrewardtype = PlayerPrefs.GetInt("showrewardtype",showrewardtype);
        showintersititial =PlayerPrefs.GetInt("showintersititial",showintersititial);
        splashad = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SplashExample>();
        // Splash loading is delayed 1.5 seconds by the coroutine. The login decision waits for
        // TheSplashShow.
        StartCoroutine(LoadSplashAd());
    }
    IEnumerator LoadSplashAd()
    {

        yield return new WaitForSeconds(1.5f);
        Debug.Log("加载开屏");
        splashad.LoadSplash();

    }
    /// <summary>
    /// Resolves the remaining components, hides every screen except the entry canvas, restores the
    /// saved best level and loads the level tables.
    /// </summary>
    private void Start()
    {
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        levelManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<LevelManager>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();
        gettoken = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GetToken>();
        soundmanager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SoundManager>();
        rewardad = GameObject.FindGameObjectWithTag("GameManager").GetComponent<RewardVideo>();
        bannerad = GameObject.FindGameObjectWithTag("GameManager").GetComponent<BannerExample>();
        intersititial = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Intersititial>();

        canvas_gaemover.gameObject.SetActive(false);
        canvas_gamesuccess.gameObject.SetActive(false);
        canvas_game.gameObject.SetActive(false);
        canvas_level.gameObject.SetActive(false);
        canvas_fight.gameObject.SetActive(false);
        canvas_fightover.gameObject.SetActive(false);
        canvas_match.gameObject.SetActive(false);
        canvas_home.gameObject.SetActive(false);
        canvas_enter.SetActive(true);
        canvas_startlogo.SetActive(false);
        canvas_login.SetActive(false);
        canvas_register.SetActive(false);
        canvas_load.SetActive(false);
        canvas_setup.SetActive(false);
        canvas_aboutus.SetActive(false);
        canvas_privacyclause.SetActive(false);
        canvas_useragreement.SetActive(false);
        canvas_privacyclause_open.SetActive(false);
        canvas_useragreement_open.SetActive(false);
        canvas_matchsuccess.SetActive(false);
        shotButton.SetActive(false);
        canvas_isEixt.SetActive(false);
        hometorun_guide.SetActive(false);
        torun_guide.SetActive(false);
        run_guide.SetActive(false);
        gamesuccess_guide.SetActive(false);
        gameover_guide.SetActive(false);
        leveltohome_guide.SetActive(false);
        hometofight_guide.SetActive(false);
        canvas_rank.SetActive(false);
        canvas_fcm.SetActive(false);

        tiptext.SetActive(false);

        loadAnimation = load.GetComponent<Animator>();
        scorebuff.gameObject.SetActive(false);

        // isClick is set true here and on every end-of-level path. Only Delay sets it back to
        // false, one second after a level starts.
        playControl.isClick = true;

        iscanshot = true;

        isScoreBuff = false;

        bestlv = PlayerPrefs.GetInt("bestlv", bestlv);

        // This runs before JsonRead fills the tables, so the texts it sets here use zero defaults.
        // Each level start calls UpdateLevel again once the data is loaded.
        UpdateLevel();

        JsonRead();

        Debug.Log("初始最高关卡" + bestlv);

        isTimetoclose = false;
        ismap = false;
    }
    /// <summary>
    /// 接收登录信息
    /// </summary>
    /// <param name="logintypeandurl"></param>
    public void CallBackModifyLoginType(string logintypeandurl)
    {
        Debug.Log("oncreater调"+logintypeandurl);
        // Expects "type,url", split at the first comma. For example, "0,abc" gives login type 0
        // and theURL "abc", which marks a visitor. Without a comma, IndexOf returns -1 and
        // Substring throws. Any type other than 0 leaves isvisitor as it was.
        int index = logintypeandurl.IndexOf(",");
        int logintype = int.Parse(logintypeandurl.Substring(0,index));
        gettoken.theURL = logintypeandurl.Substring(index+1);
        if (logintype == 0)
        {
            isvisitor = true;
        }
    }
    private void JudgeLoginType()
    {
        // A non-visitor whose saved istheone is 0 has never passed the consent flow, so the
        // privacy page is shown and no login starts. Otherwise WeChat login runs. islogin keeps
        // either login request from being sent twice.
        if (!isvisitor)
        {
            istheone = PlayerPrefs.GetInt("istheone",istheone);
            if (istheone == 0)//是否登录过
            {
                canvas_privacyclause_open.SetActive(true);
                return;
            }
            else
            {
                if (!islogin)
                {
                    islogin = true;
                    gettoken.WXLogin();
                }
            }
        }
        else
        {
            // Visitors skip the consent pages, and that choice is saved so later non-visitor runs
            // also go straight to login.
            istheone = 1;
            PlayerPrefs.SetInt("istheone",istheone);
            if (!islogin)
            {
                islogin = true;
                gettoken.VisitorsLogin();
            }
        }
    }
    private void Update()
    {
        // Shows the tip for about one second. A new ErrorTest while the tip is visible only swaps
        // the text and does not restart the countdown.
        if (isShowTips)
        {
            tiptext.SetActive(true);
            time_tipshow -= Time.deltaTime;
            if(time_tipshow < 0)
            {
                tiptext.SetActive(false);
                isShowTips = false;
                time_tipshow = 1;
            }
        }
        
    }
   //开屏回调
    public void TheSplashShow()
    {
        // Login is chosen only after the splash ad reports that it was shown, so a splash that
        // never calls back never starts login.
        JudgeLoginType();
    }
    public void IsFirst()
    {

    }
    public void ToLogin()
    {
        canvas_enter.SetActive(false);
        canvas_login.SetActive(true);
        canvas_register.SetActive(false);
    }
    public void ToRegister()
    {
        canvas_login.gameObject.SetActive(false);
        canvas_register.gameObject.SetActive(true);
    }
    public void Login()
    {
        // The credentials must be copied into the token component before Login or Register runs,
        // because those calls read its fields.
        gettoken.account = account_login.text;
        gettoken.password = password_login.text;
        gettoken.Login();
    }
    public void Register()
    {
        gettoken.account = account_register.text;
        gettoken.password = password_register.text;
        gettoken.passwordagain = passwordagain_register.text;
        gettoken.email = email_register.text;
        gettoken.Register();
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void OpenLogin()
    {
        if (ison)
        {
            // islogin is set before the request returns, so JudgeLoginType will not start another
            // login even if this one fails.
            islogin = true;
            gettoken.LoginToAndroidid();
        }
        else
        {
            ErrorTest("同意用户协议后才能登录");
        }
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    public void ToQuitLogin()
    {
        gettoken.QuitLogin();
    }
    /// <summary>
    /// 退出
    /// </summary>
    public void QuitLogin()
    {
        canvas_setup.SetActive(false);
        canvas_enter.SetActive(true);
    }
    /// <summary>
    /// 开启加载界面
    /// </summary>
    public void OpenLoad()
    {
        canvas_load.SetActive(true);
    }
    /// <summary>
    /// 关闭加载界面
    /// </summary>
    public void CloseLoad()
    {
        Debug.Log("关闭加载");
        canvas_load.SetActive(false);
    }
    public void LoginSuccess()
    {
        Debug.Log("登录成功跳转界面");
        islogin = true;
        CloseLoad();
        canvas_enter.SetActive(false);
        canvas_login.SetActive(false);
        canvas_home.SetActive(true);
        // The map is spawned half a second later by InstanceMap, and ismap stops repeat logins
        // from spawning it again.
        if(!ismap){
            ismap = true;
            StartCoroutine(InstanceMap());
        }
    }
    IEnumerator InstanceMap()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject obj = Instantiate(mapprefab);
        // Assigning transform.parent keeps the object's world position rather than its
        // prefab-local placement.
        obj.transform.parent = mapparent.transform;
    }
    public void IsXinshou()
    {
    }
    public void RegisterSuccess()
    {
        // Pre-fills the login form with the just-registered account so the player only has to
        // press login.
        account_login.text = gettoken.account;
        password_login.text = gettoken.password;

        canvas_register.SetActive(false);
        canvas_login.SetActive(true);
    }

    #region Level Block

    public void UpdateLevel()
    {
        // Resets the per-level counters and UI for the current lv. For example, with lv 3 every
        // lookup uses index 2, and the score text starts as "0/" followed by that level's one-star
        // target.
        shot = 0;
        score = 0;
        windlv = wind[lv - 1];

        text_score.text = score + "/" + cstar[lv - 1];
       
        star1.gameObject.SetActive(false);
        star2.gameObject.SetActive(false);
        star3.gameObject.SetActive(false);

        text_level.text = string.Format("第{0}关", lv);
        text_levelInfor.text = shot + "/" +arrowNub[lv - 1];
        isHit = false;
    }

    public void UpdateProp()
    {
        prop1.text = prop1nub.ToString();
        prop2.text = prop2nub.ToString();
        prop3.text = prop3nub.ToString();
        prop4.text = prop4nub.ToString();
        prop5.text = prop5nub.ToString();
    }

    public string JsonRead()
    {
        // Loads the "MapInfor" text asset from Resources. Its JSON must have a "data" array of
        // objects with the keys level, position, astar, bstar, cstar, arrownub, wind, target and
        // movespeed.
        string dataStr = "";
        //获取Resouces下的json
        TextAsset mapAsset = Resources.Load<TextAsset>("MapInfor");
        dataStr = mapAsset.text;

        // Each value is turned to text and parsed again, so numbers and numeric strings both load.
        // A missing key or an unparsable value throws here.
        JObject mapJson = (JObject)JsonConvert.DeserializeObject(dataStr);
        JArray levels = JArray.Parse(mapJson["data"].ToString());
        for(int i = 0;i < levels.Count;i++)
        {
            JObject levelJson = JObject.Parse(levels[i].ToString());
            level[i] = int.Parse(levelJson["level"].ToString());
            position[i] = levelJson["position"].ToString();
            astar[i] = int.Parse(levelJson["astar"].ToString());
            bstar[i] = int.Parse(levelJson["bstar"].ToString());
            cstar[i] = int.Parse(levelJson["cstar"].ToString());
            arrowNub[i] = int.Parse(levelJson["arrownub"].ToString());
            wind[i] = int.Parse(levelJson["wind"].ToString());
            targettype[i] = int.Parse(levelJson["target"].ToString());
            movespeed[i] = float.Parse(levelJson["movespeed"].ToString());
        }
        // This check runs only after parsing, so an empty or unreadable asset fails above rather
        // than returning null.
        if (string.IsNullOrEmpty(dataStr))
        {
            return null;
        }
        else
        {
            return dataStr;
        }
    }

    public void ReadMap()
    {
        // Spawns the target for the current level. targettype 1 to 4 chooses the fixed, up-down,
        // left-right or rotating prefab at its configured spawn point. Any other type spawns
        // nothing.
        currentmovespeed = movespeed[lv - 1];
        Debug.Log("箭靶种类" + targettype[lv - 1] + "箭靶位置" + position[lv - 1]);
        switch (targettype[lv - 1])
        {
            case 1:
                isrorate = false;
                // For example, position "2" places the target at targetpos[1], keeping the
                // prefab's own rotation.
                Instantiate(targetprefab, targetpos[int.Parse(position[lv - 1]) - 1].transform.position, targetprefab.transform.rotation);
                break;
            case 2:
                isrorate = false;
                Instantiate(targetUDprefab, targetpos[int.Parse(position[lv - 1]) - 1].transform.position, targetUDprefab.transform.rotation);
                break;
            case 3:
                isrorate = false;
                Instantiate(targetLRprefab, targetpos[int.Parse(position[lv - 1]) - 1].transform.position, targetLRprefab.transform.rotation);
                break;
            case 4:
                isrorate = true;
                Instantiate(targetRotate, targetpos[int.Parse(position[lv - 1]) - 1].transform.position, targetRotate.transform.rotation);
                break;
        }
        // Instantiate takes effect immediately, so the tag search in FindTarget can already see
        // the new target.
        FindTarget();
    }
    public void FindTarget()
    {
        // Takes the first tagged target as the reference. If older targets are still present,
        // which one comes first is not controlled here.
        target = GameObject.FindGameObjectsWithTag("Target");
        targetfrontZ = target[0].transform.position.z;
        targetfrontX = target[0].transform.position.x;
        targetfrontY = target[0].transform.position.y;
    }
    public void TargetPos()
    {
        // Used for moving targets: the X and Y are refreshed while the Z captured at spawn stays.
        targetfrontX = target[0].transform.position.x;
        targetfrontY = target[0].transform.position.y;
    }
    public void CountScore(float buttleX, float buttleY, float buttleZ)
    {
        arrow_myX = buttleX;
        arrow_myY = buttleY;
        arrow_myZ = buttleZ;

        // Rings are about 0.045 units wide. For example, X 0.03 and Y 0.04 give an offset of 0.05,
        // which scores 10 with the "unbelievable" sound. An offset of 0.1 scores 9, 0.483 still
        // scores 1, and anything beyond scores 0.
        offset = Mathf.Sqrt(buttleX * buttleX + buttleY * buttleY);

        Debug.Log("箭的位置" + buttleX + "," + buttleY + "," + buttleZ + "箭靶的位置" + target[0].transform.position.x + "," + target[0].transform.position.y + "距离" + offset);
        if (offset >= 0 && offset < 0.067)
        {
            addScore = 10;

            soundmanager.Audio_Unbelievable();
        }
        else if (offset >= 0.067f && offset < 0.116f)
        {
            addScore = 9;

            soundmanager.Audio_Good();
        }
        else if (offset >= 0.116f && offset < 0.162f)
        {
            addScore = 8;

            soundmanager.Audio_Good();
        }
        else if (offset >= 0.162f && offset < 0.206f)
        {
            addScore = 7;
        }
        else if (offset >= 0.206f && offset < 0.252f)
        {
            addScore = 6;
        }
        else if (offset >= 0.252f && offset < 0.292f)
        {
            addScore = 5;
        }
        else if (offset >= 0.292f && offset < 0.34f)
        {
            addScore = 4;
        }
        else if (offset >= 0.34f && offset < 0.385f)
        {
            addScore = 3;
        }
        else if (offset >= 0.385f && offset < 0.432)
        {
            addScore = 2;
        }
        else if (offset >= 0.432f && offset <= 0.483f)
        {
            addScore = 1;
        }
        else if (offset > 0.483)
        {
            addScore = 0;
        }
        // In a fight only the fight component receives the ring score. Local score, stars and pass
        // checks are skipped.
        if (fight.isfight)
        {
            fight.AddScoreMy(addScore);
        }
        else
        {
            AddScore();
        }

    }
    /// <summary>
    /// 增加分数
    /// </summary>
    private void AddScore()
    {
        // ishaveshot is cleared first so a later miss report for the same arrow is ignored. With
        // the buff active, even a ring-0 hit adds 10.
        ishaveshot = false;
        if (isScoreBuff)
        {
            score += 10;
            isScoreBuff = false;
            scorebuff.gameObject.SetActive(false);
        }
        else
        {
            score += addScore;
        }
        StarChange();
    }
    public void IsHit(int addscore)
    {

    }
    /// <summary>
    /// 没有击中
    /// </summary>
    public void ShotNotHit()
    {
        // Acts only on an arrow that was fired but not yet scored. A miss still uses up a pending
        // buff, and it still runs the pass check so missing with the last arrow ends the level.
        if (ishaveshot)
        {
            ishaveshot = false;
            isScoreBuff = false;
            scorebuff.gameObject.SetActive(false);
            JudgeSuccess();
        }
    }
    public void StarChange()
    {
        // Thresholds are checked from highest to lowest, with astar ≥ bstar ≥ cstar assumed. The
        // text shows the next goal. For example, with cstar 20, bstar 40 and astar 60, a score of
        // 45 lights two stars and shows "45/60", while 10 shows "10/20".
        if (score >= astar[lv - 1])
        {
            star1.gameObject.SetActive(true);
            star2.gameObject.SetActive(true);
            star3.gameObject.SetActive(true);
            text_score.text = score + "/" + astar[lv - 1];
        }
        else if (score < astar[lv - 1] && score >= bstar[lv - 1])
        {
            star1.gameObject.SetActive(true);
            star2.gameObject.SetActive(true);
            star3.gameObject.SetActive(false);
            text_score.text = score + "/" + astar[lv - 1];
        }
        else if (score < bstar[lv - 1] && score >= cstar[lv - 1])
        {
            star1.gameObject.SetActive(true);
            star2.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);
            text_score.text = score + "/" + bstar[lv - 1];
        }
        else
        {
            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);
            text_score.text = score + "/" + cstar[lv - 1];
        }
        JudgeSuccess();
    }
    /// <summary>
    /// Acts only when the last arrow has been counted. Passing needs score of at least cstar, the
    /// score that lights the first star.
    /// </summary>
    public void JudgeSuccess()
    {
        // Only records the outcome; IsUpdate acts on it. It fires when the shot count equals the
        // quota exactly, and clearing iscanshot stops further shots.
        if (shot == arrowNub[lv - 1])
        {
            iscanshot = false;
            playControl.isClick = true;
            if (score >= cstar[lv - 1])
            {
                isNext = true;
            }
            else
            {
                isThis = true;
            }
        }
    }
    /// <summary>
    /// 射击
    /// </summary>
    public void Shoot()
    {
        // The count goes up before the arrow is scored, so the pass check run by AddScore or
        // ShotNotHit includes this arrow.
        ishaveshot = true;
        shot += 1;
        text_levelInfor.text = shot + "/" + arrowNub[lv - 1];
    }

    /// <summary>
    /// 过关判断
    /// </summary>
    public void IsUpdate()
    {
        // Consumes whichever flag JudgeSuccess set, so calling it twice acts once. For example,
        // with thresholds 20/40/60, a passing score of 45 gives 2 stars.
        if (isNext)
        {
            isNext = false;
            if (score >= astar[lv - 1])
            {
                star = 3;
            }
            else if (score >= bstar[lv - 1] && score < astar[lv - 1])
            {
                star = 2;
            }
            else if (score >= cstar[lv - 1] && score < bstar[lv - 1])
            {
                star = 1;
            }
            // The token fields for the cleared level must be set before UpdateGuanka sends them.
            gettoken.updategk = lv;
            gettoken.updatestarlv = star;
            gettoken.updategkvalue = score;
            gettoken.UpdateGuanka();
            playControl.isClick = true;
            DelayGameSuccess();
            // Unlocks the level after the one just cleared and saves it locally, keeping a higher
            // stored value.
            bestlv = Mathf.Max(bestlv, lv+1);
            PlayerPrefs.SetInt("bestlv", bestlv);
        }
        else if (isThis)
        {
            isThis = false;
            DelayGameLose();
            playControl.isClick = true;
        }
    }
    /// <summary>
    /// 保存最高关卡纪录
    /// </summary>
    public void SaveBest()
    {
        // Takes the server's last cleared level plus one, which can lower a larger local value.
        bestlv = gettoken.currentoverlv + 1;
        PlayerPrefs.SetInt("bestlv", bestlv);
    }
    public void DelayGameSuccess()
    {
        // Stars are lit by child order. Children 1 to 3 of the success canvas stand for the three
        // stars, and child 0 is left alone.
        soundmanager.Audio_StopBGM();
        canvas_gamesuccess.SetActive(true);
        DestroyAll();
        switch (star)
        {
            case 1:
                canvas_gamesuccess.transform.GetChild(1).gameObject.SetActive(true);
                canvas_gamesuccess.transform.GetChild(2).gameObject.SetActive(false);
                canvas_gamesuccess.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 2:
                canvas_gamesuccess.transform.GetChild(1).gameObject.SetActive(true);
                canvas_gamesuccess.transform.GetChild(2).gameObject.SetActive(true);
                canvas_gamesuccess.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 3:
                canvas_gamesuccess.transform.GetChild(1).gameObject.SetActive(true);
                canvas_gamesuccess.transform.GetChild(2).gameObject.SetActive(true);
                canvas_gamesuccess.transform.GetChild(3).gameObject.SetActive(true);
                break;
        }
        soundmanager.Audio_Success();
    }
    public void DelayGameLose()
    {
        // Same cleanup as the success path, but only the game-over canvas is shown and no server
        // update is made.
        soundmanager.Audio_StopBGM();
        canvas_gaemover.SetActive(true);
        DestroyAll();
        soundmanager.Audio_Loser();
    }

    /// <summary>
    /// 找到当前旋转的靶
    /// </summary>
    public void FindAllTarget()
    {
        // Refreshes the target list without touching the stored target position.
        target = GameObject.FindGameObjectsWithTag("Target");

    }
    /// <summary>
    /// 销毁所有的靶和箭
    /// </summary>
    public void DestroyAll()
    {
        // Unity's Destroy takes effect after the current frame, so these objects are still found
        // by tag lookups until then.
        target = GameObject.FindGameObjectsWithTag("Target");
        for (int i = 0; i < target.Length; i++)
        {
            Destroy(target[i]);
        }
        arrow = GameObject.FindGameObjectsWithTag("Arrows");
        for (int i = 0; i < arrow.Length; i++)
        {
            Destroy(arrow[i]);
        }
    }
    public void DestroyArrow()
    {
        // Removes arrows only and leaves the targets standing.
        arrow = GameObject.FindGameObjectsWithTag("Arrows");
        for (int i = 0; i < arrow.Length; i++)
        {
            Destroy(arrow[i]);
        }
    }
    /// <summary>
    /// 判断风力级别以及方向
    /// </summary>
    public void UpdateWind()
    {
        // winddir runs clockwise from 1, straight up, through 3, right, 5, down and 7, left, to 8,
        // up-left, followed by the strength value. 0 means no wind, and other values leave the
        // text unchanged.
        switch (playControl.winddir)
        {
            case 0:
                text_wind.text = "无风力";
                break;
            case 1:
                text_wind.text = "向上" + windstr;
                break;
            case 2:
                text_wind.text = "右上" + windstr;
                break;
            case 3:
                text_wind.text = "向右" + windstr;
                break;
            case 4:
                text_wind.text = "右下" + windstr;
                break;
            case 5:
                text_wind.text = "向下" + windstr;
                break;
            case 6:
                text_wind.text = "左下" + windstr;
                break;
            case 7:
                text_wind.text = "向左" + windstr;
                break;
            case 8:
                text_wind.text = "左上" + windstr;
                break;
        }
    }

    #endregion

    #region Button Fuction

    /// <summary>
    /// 重新开始
    /// </summary>
    public void PlayAgain()
    {
        // Replays the same lv. Input unlocks one second after the Delay coroutine is started,
        // while UpdateLevel and ReadMap run at once.
        canvas_gaemover.SetActive(false);
        canvas_gamesuccess.SetActive(false);
        shotButton.SetActive(true);
        StartCoroutine(Delay());
        UpdateLevel();
        ReadMap();
        soundmanager.Audio_BGM();
    }
    /// <summary>
    /// 下一关
    /// </summary>
    public void PlayNext()
    {
        // Level 150 is the last slot in the tables. Going past it is undone: for example, 150
        // becomes 151, is set back to 150, and a tip is shown. This path does not check the unlock
        // rule that GameStart uses.
        lv++;
        if (lv > 150)
        {
            lv = 150;
            ErrorTest("已达到当前最高关卡");
        }
        else
        {
            Debug.Log(lv);
            shotButton.SetActive(true);
            playControl.isClick = true;
            canvas_gamesuccess.SetActive(false);
            isingame = true;
            iscanshot = true;
            StartCoroutine(Delay());
            UpdateLevel();
            ReadMap();
            soundmanager.Audio_BGM();
        }
    }
    /// <summary>
    /// 上一级
    /// </summary>
    public void PlayUp()
    {
        // Goes back one level but never below 1. From level 1 it replays level 1.
        lv = Mathf.Max(lv - 1, 1);
        shotButton.SetActive(true);
        playControl.isClick = true;
        canvas_gaemover.SetActive(false);
        isingame = true;
        iscanshot = true;
        StartCoroutine(Delay());
        UpdateLevel();
        ReadMap();
        soundmanager.Audio_BGM();
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void GameStart(int thelv)
    {
        // A level is playable when it is at most one beyond the server's last cleared level. For
        // example, with currentoverlv 4, levels 1 to 5 start and level 6 shows the locked tip.
        if (thelv > gettoken.currentoverlv + 1)
        {
            ErrorTest("关卡尚未解锁");
        }
        else
        {
            DestroyAll();
            playControl.isClick = true;
            Debug.Log("进入闯关页面跳转");
            canvas_gaemover.SetActive(false);
            canvas_gamesuccess.SetActive(false);
            canvas_level.gameObject.SetActive(false);
            canvas_game.gameObject.SetActive(true);
            isingame = true;
            shotButton.SetActive(true);
            iscanshot = true;
            fight.iscanshot = true;
            UpdateProp();
            StartCoroutine(Delay());
            // lv must be set before UpdateLevel and ReadMap, which both read it.
            lv = thelv;
            UpdateLevel();
            ReadMap();
            playControl.StartUpdateWind();
            Debug.Log("风力" + windlv);
            soundmanager.Audio_BGM();
        }
    }
    public void StartFightMatch()
    {
        canvas_match.gameObject.SetActive(true);
    }
    public void CancelMatch()
    {
        canvas_match.SetActive(false);
    }
    /// <summary>
    /// 对战匹配成功
    /// </summary>
    public void MatchSuccess()
    {
        Debug.Log("开始对战切换画布");
        canvas_match.gameObject.SetActive(false);
        canvas_home.gameObject.SetActive(false);
        canvas_fightover.SetActive(false);
        canvas_matchsuccess.SetActive(true);
        fight.UpdateMatchSuccess();
    }
    public void StartFight()
    {
        canvas_matchsuccess.SetActive(false);
        canvas_fight.SetActive(true);
        soundmanager.Audio_BGM();
    }

    /// <summary>
    /// 跳转至选关卡
    /// </summary>
    public void ToChooseLevel()
    {
        // Star marks on the level page are refreshed each time it opens, so clears from the last
        // game appear.
        canvas_home.gameObject.SetActive(false);
        canvas_level.gameObject.SetActive(true);
        levelManager.UpdateStar();
    }
    public void BackLevel()
    {
        // Leaving a level resets its counters and removes the targets and arrows so the next
        // GameStart begins clean.
        canvas_gaemover.SetActive(false);
        canvas_gamesuccess.SetActive(false);
        canvas_level.SetActive(true);
        canvas_game.SetActive(false);
        levelManager.UpdateStar();
        isingame = false;
        UpdateLevel();
        DestroyAll();
    }

    #endregion

    #region  level select1 Function
    public void PageDown()
    {
        // Page moves call UpdateStar so the level buttons on the new page show their stars.
        if (nowlevelpage < 6)
        {
            nowlevelpage++;
            Debug.Log("上一页" + nowlevelpage);
            levelManager.UpdateStar();
        }
    }
    public void PageUp()
    {
        if (nowlevelpage > 1)
        {
            nowlevelpage--;
            Debug.Log("下一页" + nowlevelpage);
            levelManager.UpdateStar();
        }
    }
    public void BackToHome()
    {
        canvas_level.SetActive(false);
        canvas_home.SetActive(true);
        canvas_setup.SetActive(false);
    }

    #endregion
    #region fight Function
    /// <summary>
    /// 修复对战界面
    /// </summary>
    public void FixFight()
    {
    }
    public void BackHome()
    {
        canvas_fightover.SetActive(false);
        canvas_home.SetActive(true);
    }
    public void FightOver()
    {
        canvas_fight.gameObject.SetActive(false);
        canvas_fightover.gameObject.SetActive(true);
    }
    public void CoerceQuit()
    {
        canvas_fight.SetActive(false);
        canvas_home.SetActive(true);
    }
    #endregion
    /// <summary>
    /// 延迟操作
    /// </summary>
    /// <returns></returns>
    IEnumerator Delay()
    {
        // The one-second wait before input is allowed again. Several overlapping calls each clear
        // isClick after their own second.
        yield return new WaitForSeconds(1f);
        playControl.isClick = false;
    }
    /// <summary>
    /// 使用分数增长道具
    /// </summary>
    public void UseScoreBuff()
    {
        Debug.Log("asaaaa"+gettoken.isxinshou + prop5nub);
        // Only one score buff can be pending at a time. Spending one lowers the local count and
        // reports prop type 9 through UpdateDaoju. With none left, only the type is set, so a
        // later ReceiveDaoJu adds one to prop5nub.
        if (prop5nub > 0 && isScoreBuff == false)
        {
            prop5nub--;
            UpdateProp();
            gettoken.propptype = 9;
            gettoken.UpdateDaoju();
            isScoreBuff = true;
            scorebuff.gameObject.SetActive(true);
            Debug.Log("bbbbb" + gettoken.isxinshou);
        }
        else if(prop5nub <= 0)
        {
            gettoken.propptype = 9;
        }
       
    }
    #region Server CallBack
    /// <summary>
    /// 获取错误信息
    /// </summary>
    /// <param name="theerror"></param>
    public void ErrorTest(string theerror)
    {
        // Only stores the text and raises the flag; Update handles showing and hiding it.
        isShowTips = true;
        tip.text = theerror;
    }
    public void Error(string err)
    {
    }
    /// <summary>
    /// 开启debug模式
    /// </summary>
    public void OpenDebug()
    {
    }
    /// <summary>
    /// 关闭debug模式
    /// </summary>
    public void CloseDebug()
    {
    }
    /// <summary>
    /// 获取房间代码
    /// </summary>
    /// <param name="roomcode"></param>
    public void RoomCode(string roomcode)
    {
    }
    /// <summary>
    /// http链接失败
    /// </summary>
    public void HttpError()
    {
        // Uses the same tip timer as ErrorTest, with a fixed "connect to the network" message.
        isShowTips = true;
        tip.text = "请连接网络";
    }
    /// <summary>
    /// 注册两次密码不一致
    /// </summary>
    public void PasswordAgainError()
    {
        isShowTips = true;
        tip.text = "两次密码不一致";
    }

    public void LoginRegisterError()
    {
        isShowTips = true;
        tip.text = message;
    }
    #endregion
    #region SetUp Line

    public void ToSetUp()
    {
        // Opening settings also closes any of its sub-pages left open.
        canvas_home.SetActive(false);
        canvas_setup.SetActive(true);
        canvas_aboutus.SetActive(false);
        canvas_privacyclause.SetActive(false);
        canvas_useragreement.SetActive(false);
    }
    public void FCM_Open(string title,string content)
    {
        Debug.Log("显示防沉迷");
        canvas_fcm.gameObject.SetActive(true);
        // Expects child 1 of the anti-addiction canvas to hold the title text as its child 0 and
        // the content text as its child 1.
        canvas_fcm.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = title;
        canvas_fcm.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = content;
    }
    public void FCM_ToOpen()
    {
        Debug.Log("再次显示防沉迷");
        canvas_fcm.gameObject.SetActive(true);
    }
    public void FCM_Close()
    {
        // underagetype 0 just closes the notice. With type 1 it closes only for logintype 1 and
        // quits the app for logintype 0. Any other values leave it open.
        if(gettoken.underagetype == 0)
        {
            canvas_fcm.gameObject.SetActive(false);
        }
        else if(gettoken.underagetype == 1)
        {
            if(gettoken.logintype == 1)
            { 
                canvas_fcm.gameObject.SetActive(false);
            }
            else if(gettoken.logintype == 0)
            {
                Application.Quit();
            }
        }
    }
    /// <summary>
    /// 我知道了
    /// </summary>
    public void Iknow()
    {
        // On first run, accepting the privacy page opens the user agreement and saves istheone as
        // 1, so later launches skip consent. After that, the button only closes both pages.
        if (cantonext)
        {
            if(istheone == 0)
            {
                canvas_privacyclause_open.SetActive(false);
                canvas_useragreement_open.SetActive(true);
                cantonext = false;
                istheone = 1;
                PlayerPrefs.SetInt("istheone", istheone);
            }
            else
            {
                canvas_privacyclause_open.SetActive(false);
                canvas_useragreement_open.SetActive(false);
            }
        }else{
            ErrorTest("同意协议才可继续使用");
        }
    }
    public void ToAboutUs()
    {
        canvas_setup.SetActive(false);
        canvas_aboutus.SetActive(true);
    }
    public void ToPrivacyclause()
    {
        // On the first visit the player must accept again before ClosePrivacy lets them leave.
        if (thisispone == 0)
        {
            cantonext = false;
        }
        canvas_setup.SetActive(false);
        canvas_privacyclause.SetActive(true);
    }
    public void ClosePrivacy()
    {
        if (cantonext)
        {
            thisispone = 1;
            canvas_setup.SetActive(true);
            canvas_privacyclause.SetActive(false);
        }else{
            ErrorTest("同意协议后才能继续使用");
        }
    }
    public void ToUserAgreement()
    {
        // Same first-visit consent rule as the privacy page, tracked by its own flag.
        if (thisisuone == 0)
        {
            cantonext = false;
        }
        canvas_setup.SetActive(false);
        canvas_useragreement.SetActive(true);
    }
    public void CloseUserAgreement()
    {
        if (cantonext)
        {
            thisisuone = 1;
            canvas_setup.SetActive(true);
            canvas_useragreement.SetActive(false);
        }
        else
        {
            ErrorTest("同意协议后才能继续使用");
        }
    }
    public void ToPrivacyclause_open()
    {
        canvas_privacyclause_open.SetActive(true);
    }
    public void ToUserAgreement_open()
    {
        canvas_useragreement_open.SetActive(true);
    }
    public void ToRank()
    {
        canvas_rank.SetActive(true);
        // The panel opens at once, and rank data is requested from the token component.
        gettoken.GetRank();
    }
    public void CloseRank()
    {
        canvas_rank.SetActive(false);
    }
    /*退出当前游戏*/
    public void ExitNowGame()
    {
        canvas_isEixt.SetActive(true);
    }
    public void IsExitGame()
    {
        soundmanager.Audio_StopBGM();
        canvas_isEixt.SetActive(false);
        canvas_game.SetActive(false);
        canvas_fight.SetActive(false);
        // The fight component's isinfight decides where the player returns. A fight goes back home
        // and clears its flags, and a solo level goes back to level select with counters reset.
        if (fight.isinfight)
        {
            canvas_home.SetActive(true);
            DestroyAll();
            fight.isinfight = false;
            fight.isfight = false;
            fight.iscountdown = false;
        }
        else
        {
            canvas_level.SetActive(true);
            levelManager.UpdateStar();
            isingame = false;
            UpdateLevel();
            DestroyAll();
        }
    }
    public void NotExitGame()
    {
        canvas_isEixt.SetActive(false);
    }
    /*获取奖励后的道具*/
    public void ReceiveDaoJu()
    {
        // Prop types 5 to 9 add one to prop1nub through prop5nub. Other types change nothing.
        switch (gettoken.propptype)
        {
            case 5:
                prop1nub++;
                UpdateProp();
                break;
            case 6:
                prop2nub++;
                UpdateProp();
                break;
            case 7:
                prop3nub++;
                UpdateProp();
                break;
            case 8:
                prop4nub++;
                UpdateProp();
                break;
            case 9:
                prop5nub++;
                UpdateProp();
                break;
        }
    }
    public void CallbackAD(string adinfo)
    {
    }
    #endregion
}
