/*
 * Runs a best-of-three archery duel between the player and a computer opponent that scores at
 * random, each taking four shots per round on a ten-second timer per shot. FixFight, MoveFight or
 * RotateFight spawns the target and starts Delay, which shows a three-second match countdown and
 * then opens round one. Every frame, Update advances the AI timer, ticks whichever countdown is
 * running, handles a timed-out turn and starts the next turn once both sides have shot. It calls
 * RoundOver when both sides have used four shots and the last shot has resolved. RoundOver awards
 * a star, then hands off to Wait1 for another round, or to Wait2 to show the result and, on a win,
 * a random prop. State is shared through boolean flags that other components also read and write,
 * such as ismyshot, isOver and playControl.isClick, where true blocks the shoot button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Backups : MonoBehaviour
{
    GameManager gameManager;
    PlayControl playControl;
    public GameObject targetprefab;     //固定目标靶预制体
    public GameObject targetUDprefab;   //上下目标靶预制体
    public GameObject targetLRprefab;   //左右目标靶预制体
    public GameObject targetRotateprefab; //旋转目标靶预制体
    public Text score_my;    //我的分数
    public Text shot_my;     //我的射击次数
    public Text score_foe;   //对手的分数
    public Text shot_foe;    //对手的射击次数
    public Text round;       //当前对决的第几轮
    //玩家星星
    public GameObject mystar1;
    public GameObject mystar2;
    public GameObject mystar3;
    //对手星星
    public GameObject foestar1;
    public GameObject foestar2;
    public GameObject foestar3;
    public Text fightwind;//对决时的风力
    public Text countdown;   //十秒倒计时
    public Text countdownwait;//下一局準備提示文案
    /// <summary>
    /// Seconds left until the next one-second tick; the match countdown and the shot countdown
    /// share it, and TheCountDown never runs both in the same frame.
    /// </summary>
    private float countdowntime = 1.0f;
    /// <summary>
    /// Has no lower bound in CountDown; only the timeout path, ShootStatus, UpdateStart and Delay
    /// set it back to 10.
    /// </summary>
    private int thecountdown;   //当前倒计时的秒数
    /// <summary>
    /// Always rolled with the int overload Random.Range(3, 10), so it starts as a whole number of
    /// seconds from 3 to 9.
    /// </summary>
    private float AI_countdown; //AI倒计时
    /// <summary>
    /// Shoot clears it, and UpdateStart and Delay set it; ShootStatus starts a new turn only while
    /// it is true.
    /// </summary>
    public bool isOK=true;    //对决中的射击是否可点击使用
    /// <summary>
    /// Stays true until the player fires this turn; Shoot clears it, which keeps NotNorShootStatus
    /// from counting a timer expiry as a missed shot, and UpdateStart sets it again.
    /// </summary>
    public bool isshot = true;
    private bool iscountdown; //是否开始倒计时
    public bool ismyshot;     //玩家是否已经射击
    private bool isAIshot;    //AI是否已经射击
    public bool ishaveshot;   //本局是否已经射击，防止倒计时自动射击
    private bool isnotShowCount; //在赢了一小局的时候不显示计时器
    //对决开始的3秒倒计时
    public Text count_match;
    /// <summary>
    /// Only displayed; the match countdown ends on the three-second wait in Delay, not when this
    /// reaches zero.
    /// </summary>
    private int matchcount = 3;   //3
    private bool iscountmatch;    //是否开始三秒倒计时
    //每轮得分和赛制图的星星和胜利失败页面
    public Text round1_my;
    public Text round2_my;
    public Text round3_my;
    public Text round1_foe;
    public Text round2_foe;
    public Text round3_foe;
    public GameObject youwin;
    public GameObject youlose;
    public GameObject youtie;
    private int my_round1;
    private int my_round2;
    private int my_round3;
    private int foe_round1;
    private int foe_round2;
    private int foe_round3;
    //获得推荐道具
    public GameObject reward;
    public GameObject reward1;
    public GameObject reward2;
    public GameObject reward3;
    public GameObject reward4;
    public GameObject reward5;
    /// <summary>
    /// Ranges from 1 to 5 and selects which prop Wait2 awards.
    /// </summary>
    private int rewardtype;
    //一小局胜利失败，获得星星
    public GameObject roundwin;
    public GameObject roundlose;
    public GameObject roundtie;
    //获得星星移动动画
    public Transform starpos1_my;
    public Transform starpos2_my;
    public Transform starpos3_my;
    public Transform starpos1_foe;
    public Transform starpos2_foe;
    public Transform starpos3_foe;
    public Transform starpos;
    public GameObject starprefab;
    private GameObject currstar;
    private float starmovespeed = 1000f;
    //右侧小中大星星
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public bool isHit;     //玩家是否射击，打中目标靶
    public bool isOver;    //是否响应时间消失或者射击后仍留在靶上的时间
    //数据
    private int my_score;  //我的总分
    private int my_shot;   //我的射击次数
    private int foe_score; //对手的总分
    private int foe_shot;  //对手的射击次数
    private int theround;  //当前时第几轮
    private int realround;
    /// <summary>
    /// Rounds won; a second win ends the match in RoundOver, and Wait2 resets it to zero.
    /// </summary>
    private int my_star; //当前赢取的局数
    private int foe_star;
    private int fightType; //1固定，2移动，3旋转
    public bool isfight; //是否明确进入决斗
    public GameObject targetposition;  //目标靶在车上的位置
    /// <summary>
    /// Set when foe_shot reaches 4; Update clears it together with isMYOK after calling RoundOver.
    /// </summary>
    private bool isAIOK=false;  //AI三次射击完成
    private bool isMYOK=false; //玩家三次射击完成
    /// <summary>
    /// While this and GameManager.isingame are both false, Update blocks shooting every frame;
    /// Delay sets it after the match countdown and Wait2 clears it.
    /// </summary>
    private bool isinfight;    //第一次开射击后，使用道具不在充值射击信息
    private bool isStartAI;  //开局Ai开始射击
    void Start()
    {
        // Both references come from the object tagged GameManager, so that object must exist with
        // these components when this one starts.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        mystar1.SetActive(false);
        mystar2.SetActive(false);
        mystar3.SetActive(false);
        foestar1.SetActive(false);
        foestar2.SetActive(false);
        foestar3.SetActive(false);
        roundwin.SetActive(false);
        roundlose.SetActive(false);
        roundtie.SetActive(false);
        countdownwait.gameObject.SetActive(false);
        countdown.gameObject.SetActive(false);
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
    }

    void Update()
    {
        // Runs the AI timer; AI clears isStartAI after each shot, so the AI fires at most once per
        // turn until ShootStatus or UpdateStart re-arms it.
        if (isStartAI)
        {
            AI();
        }
        TheCountDown();
        NotNorShootStatus();
        ShootStatus();
        // Since isClick true blocks the shoot button, shooting stays disabled outside a duel and
        // outside normal play.
        if (!isinfight && !gameManager.isingame)
        {
            playControl.isClick = true;
        }
        //显示改变
        if (isMYOK && isAIOK&&isOver)
        {
            countdown.gameObject.SetActive(false);
            RoundOver();
            isMYOK = false;
            isAIOK = false;
            isOver = false;
        }
    }
    public void ShootStatus()
    {
        //我已经射击，等待对方
        if (ismyshot && !isAIshot)
        {
            countdownwait.gameObject.SetActive(true);
        }
        else if (ismyshot && isAIshot&&!isMYOK&&!isAIOK)
        {
            countdownwait.gameObject.SetActive(false);
            // Shoot clears isOK, so after the player fires this turn reset waits until isOK is set
            // again.
            if (isOK)
            {
                // Starts the next turn: it re-enables the shoot button, re-arms the AI with a new
                // delay of 3 to 9 seconds, clears both shot flags and restarts the ten-second
                // timer, which is shown only if isnotShowCount is false.
                playControl.isClick = false;                   
                isStartAI = true;//对方开始倒计时，规定一个随机时间，射击
                AI_countdown = UnityEngine.Random.Range(3, 10);    //AI时间              
                ismyshot = false;
                ishaveshot = false;
                isAIshot = false;

                countdowntime = 1f;
                thecountdown = 10;
                countdown.text = string.Format("{0}s", thecountdown);//AI倒计时面板
                if (!isnotShowCount)
                {
                    countdown.gameObject.SetActive(true);
                }   
            }
        }
    }
    public void NotNorShootStatus()
    {
        //倒计数倒数结束的情况，也就是超时的情况,下一轮的开始条件
        if (thecountdown <= 0 && isshot)
        {
            ismyshot = true;
            playControl.isClick = false;               
            thecountdown = 10;
            countdown.text = string.Format("{0}s",thecountdown);//AI倒计时面板
            isOver = true;
            AI_countdown = UnityEngine.Random.Range(3,10);   //AI时间
            playControl.FightWind();
            // A missed shot is counted only if nothing was fired this turn; for example, with
            // my_shot at 3 a timeout makes it 4/4, blocks the button and sets isMYOK.
            if (my_shot < 4&&!ishaveshot)
            {
                my_shot++;
                shot_my.text = my_shot + "/" + 4;
                if (my_shot == 4)
                {
                    playControl.isClick = true;//屏蔽射击按钮使用
                    isMYOK=true;
                }
            }
        }
        else if (thecountdown == 0 && !isshot)//击中一次后5S时间消失
        {
            countdown.gameObject.SetActive(false);
        }
    }

    public void TheCountDown()
    {
        // Ticks once per accumulated second of frame time; at 50 frames per second, about 51
        // frames pass before countdowntime drops below zero, then it refills to 1 and the counter
        // falls by one. The shot timer takes priority over the match timer.
        if (iscountdown)
        {
            countdowntime -= Time.deltaTime;
            if (countdowntime <0)
            {
                countdowntime = 1.0f;
                CountDown();
            }
        }
        else if(iscountmatch)
        {
            countdowntime -= Time.deltaTime;
            if (countdowntime < 0)
            {
                countdowntime = 1.0f;
                MatchCountDown();
            }
        }
    }
    //一局结束的情况
    public void RoundOver()
    {
        isStartAI = false;//关闭AI射击
        // The round goes to the higher four-shot total. Example: a win in round 1 gives my_star 1
        // and Wait1 starts round 2, a loss in round 2 gives foe_star 1 and Wait1 starts round 3,
        // and a win in round 3 gives my_star 2 and Wait2 shows the win screen.
        if (my_score > foe_score)
        {
            my_star++;
            if (my_star == 1)
            {
                mystar1.SetActive(true);
                roundwin.SetActive(true);
                StartCoroutine(theround < 3 ? Wait1() : Wait2());
                //赢
            }
            else if (my_star == 2)
            {
                mystar2.SetActive(true);
                roundwin.SetActive(true);
                isnotShowCount = true;//在赢了一小局的时候不显示下一局倒计时
                StartCoroutine(Wait2());

            }
        }
        else if (my_score < foe_score)
        {
            foe_star++;
            if (foe_star == 1)
            {
                foestar1.SetActive(true);
                roundlose.SetActive(true);
                isnotShowCount = true;//在赢了一小局的时候不显示下一局倒计时
                StartCoroutine(theround < 3 ? Wait1() : Wait2());
            }
            else if (foe_star == 2)
            {
                foestar2.SetActive(true);
                roundlose.SetActive(true);
                isnotShowCount = true;//在赢了一小局的时候不显示下一局倒计时
                StartCoroutine(Wait2());
            }
        }
        else if(my_score==foe_score)
        {
            roundtie.SetActive(true);
            isnotShowCount = true;//在赢了一小局的时候不显示下一局倒计时
            // A tie awards no star; play continues unless this was round 3, which ends the match
            // through Wait2.
            if (theround<3)
            {
                StartCoroutine(Wait1());
            }
            else
            {
                StartCoroutine(Wait2());
            }
        }
    }

    IEnumerator Wait1()//开下一小局
    {
        // Blocks shooting while the banner shows for two seconds, then saves this round's totals
        // into the round 1 or round 2 summary fields before advancing theround, clearing arrows
        // and resetting round state through UpdateStart.
        playControl.isClick = true;
        isOver = false;
        yield return new WaitForSeconds(2);
        roundwin.SetActive(false);
        roundlose.SetActive(false);
        roundtie.SetActive(false);
        isnotShowCount = false;
        if (theround == 1)
        {
            my_round1 = my_score;
            foe_round1 = foe_score;
        }
        else if (theround == 2)
        {
            my_round2 = my_score;
            foe_round2 = foe_score;
        }
        // iscountdown stays true here, so the fresh ten-second timer from UpdateStart starts
        // ticking at once.
        theround++;
        gameManager.DestroyArrow();
        playControl.isClick = false;
        UpdateStart();
        
    }
    IEnumerator Wait2()//不开下一小局
    {
        playControl.isClick = true;
        isOver = false;
        yield return new WaitForSeconds(2);
        roundwin.SetActive(false);
        roundlose.SetActive(false);
        roundtie.SetActive(false);
        isnotShowCount = false;
        // Saves the final round's totals; a match can end in round 2 after a 2-0 result or in
        // round 3.
        if (theround == 2)
        {
            my_round2 = my_score;
            foe_round2 = foe_score;
        }
        else if (theround == 3)
        {
            my_round3 = my_score;
            foe_round3 = foe_score;
        }
        // Clearing iscountdown stops the shot timer, and clearing isinfight lets Update block
        // shooting again unless GameManager.isingame is true.
        isfight = false;
        isinfight = false;
        iscountdown = false;
        gameManager.FightOver();
        gameManager.DestroyAll();
        //出现结束画面
        if (my_star > foe_star)
        {
            youwin.gameObject.SetActive(true);
            youlose.gameObject.SetActive(false);
            youtie.gameObject.SetActive(false);
            reward.SetActive(true);
            reward1.SetActive(false);
            reward2.SetActive(false);
            reward3.SetActive(false);
            reward4.SetActive(false);
            reward5.SetActive(false);
            // The int overload excludes its upper bound, so rewardtype is 1 to 5, every case below
            // can be reached, and the chosen prop count on GameManager rises by one.
            rewardtype = UnityEngine.Random.Range(1, 6);
            switch (rewardtype)
            {
                case 1:
                    reward1.SetActive(true);
                    gameManager.prop1nub++;
                    gameManager.UpdateProp();
                    break;
                case 2:
                    reward2.SetActive(true);
                    gameManager.prop2nub++;
                    gameManager.UpdateProp();
                    break;
                case 3:
                    reward3.SetActive(true);
                    gameManager.prop3nub++;
                    gameManager.UpdateProp();
                    break;
                case 4:
                    reward4.SetActive(true);
                    gameManager.prop4nub++;
                    gameManager.UpdateProp();
                    break;
                case 5:
                    reward5.SetActive(true);
                    gameManager.prop5nub++;
                    gameManager.UpdateProp();
                    break;
            }

        }
        else if(foe_star > my_star)
        {
            youwin.gameObject.SetActive(false);
            youlose.gameObject.SetActive(true);
            youtie.gameObject.SetActive(false);
            reward.SetActive(false);
        }
        else if (my_star == foe_star)
        {
            youwin.gameObject.SetActive(false);
            youlose.gameObject.SetActive(false);
            youtie.gameObject.SetActive(true);
            reward.SetActive(false);
        }
        // Stars are reset here, but theround and the per-round fields are not; Delay sets theround
        // back to 1 when the next fight starts.
        my_star = 0;
        foe_star = 0;
        mystar1.SetActive(false);
        mystar2.SetActive(false);
        foestar1.SetActive(false);
        foestar2.SetActive(false);
        UpdateOver();

    }
    //固定靶
    public void FixFight()
    {
        // StartCoroutine runs Delay up to its three-second wait before the Instantiate below, so
        // StartFightMatch and UpdateStart run before the target exists, while FindTarget runs
        // after it.
        fightType = 1;
        StartCoroutine(Delay());
        Instantiate(targetprefab, targetposition.transform.position, targetprefab.transform.rotation);
    }
    //上下左右移动靶
    public void MoveFight()
    {
        fightType = 2;
        StartCoroutine(Delay());
        // Range(1, 3) yields 1 or 2, choosing the up-down or the left-right target with even odds.
        int re = UnityEngine.Random.Range(1, 3);
        if (re == 1)
        {
            Instantiate(targetUDprefab, targetposition.transform.position, targetUDprefab.transform.rotation);
        }
        else
        {
            Instantiate(targetLRprefab, targetposition.transform.position, targetLRprefab.transform.rotation);
        }
    }
    //旋转靶
    public void RotateFight()
    {
        fightType = 3;
        StartCoroutine(Delay());
        Instantiate(targetRotateprefab, targetposition.transform.position, targetRotateprefab.transform.rotation);
    }
    //再来一局
    public void FightAgain()
    {
        // Replays the last fight type; while fightType is still 0, before any fight, nothing
        // happens.
        if (fightType == 1)
        {
            FixFight();
        }
        else if (fightType == 2)
        {
            MoveFight();
        }
        else if (fightType == 3)
        {
            RotateFight();
        }
    }
    //开局更新
    public void UpdateStart()
    {
        // Resets only per-round state: scores, shot counts, their texts, the round label and a
        // fresh ten-second timer; stars and theround are left alone.
        isOK = true;
        isStartAI = true;//玩家射击后对方延时射击
        isshot = true;
        my_score = 0;
        my_shot = 0;
        foe_score = 0;
        foe_shot = 0;
        AI_countdown = UnityEngine.Random.Range(3, 10);    //AI射击时间
        score_my.text = my_score.ToString();
        shot_my.text = my_shot + "/" + 4;
        score_foe.text = foe_score.ToString();
        shot_foe.text = foe_shot + "/" + 4;
        round.text = string.Format("第{0}轮", theround);
        countdown.gameObject.SetActive(true);
        countdowntime = 1f;
        thecountdown = 10;
        countdown.text = string.Format("{0}s", thecountdown);//AI倒计时面板
    }
    //添加分数
    public void AddScoreMy(int addscore)
    {
        // Called with the points of a scoring hit; it marks the turn as taken, blocks the shoot
        // button and sets isOver, so Update can end the round if this was the fourth shot.
        ismyshot = true;
        playControl.isClick = true;
        isOver = true;
        isHit = true;
        my_score += addscore;
        score_my.text = my_score.ToString();
        playControl.FightWind();
    }
    //我射击
    public void Shoot()
    {  
        // ishaveshot stops a later timeout from counting this turn a second time, and isOver stays
        // cleared until the arrow scores or a timeout sets it.
        countdown.gameObject.SetActive(false);
        ishaveshot = true;//已经射击
        isshot = false;
        isOK = false;
        isOver = false;
        // Shots are capped at 4; the fourth blocks the shoot button and sets isMYOK.
        if (my_shot < 4)
        {
            my_shot++;
            shot_my.text = my_shot + "/" + 4;
            if (my_shot == 4)
            {
                playControl.isClick = true;//屏蔽射击按钮使用
                isMYOK=true;
            }
        }
    }

    //AI射击，规定随机时间
    public void AI()
    {
        // The AI fires only while it has shots left; each shot scores Random.Range(5, 10), which
        // is 5 to 9, so four shots total 20 to 36.
        if (foe_shot < 4)
        {
            AI_countdown -= Time.deltaTime;
            if (AI_countdown < 0)
            {
                // Clearing isStartAI stops the timer after this shot until ShootStatus or
                // UpdateStart re-arms it.
                isStartAI=false;
                isAIshot = true;
                foe_shot++;
                foe_score += UnityEngine.Random.Range(5,10);
                score_foe.text = foe_score.ToString();
                shot_foe.text = foe_shot + "/" + 4;
                if (foe_shot == 4)
                {
                    isAIOK=true;
                }
            }
        }
    }
    //更新数据
    public void UpdateOver()
    {
        // Copies the saved round totals into the summary texts; a round field is only overwritten
        // when that round is played, so a round not played shows the field's last value, which is
        // zero in a fresh component.
        mystar1.SetActive(false);
        mystar2.SetActive(false);
        mystar3.SetActive(false);
        foestar1.SetActive(false);
        foestar2.SetActive(false);
        foestar3.SetActive(false);
        round1_my.text = my_round1.ToString();
        round2_my.text = my_round2.ToString();
        round3_my.text = my_round3.ToString();
        round1_foe.text = foe_round1.ToString();
        round2_foe.text = foe_round2.ToString();
        round3_foe.text = foe_round3.ToString();
    }
    //开始对决三秒倒计时的延时
    IEnumerator Delay()
    {
        // The part before the wait runs immediately: it starts the match countdown, sets round 1
        // and zero stars, and resets round state. UpdateStart also sets isStartAI, so the AI timer
        // runs during these three seconds; it is rolled again after the wait.
        isOK = true;
        isfight = true;
        gameManager.StartFightMatch();
        iscountmatch = true;
        matchcount = 3;
        count_match.text = string.Format("{0}s", matchcount);//3秒倒计时
        theround = 1;
        my_star = 0;
        foe_star = 0;
        UpdateStart();
        playControl.FightWind();
        yield return new WaitForSeconds(3);
        // After three seconds the match countdown stops and the shot timer starts; isinfight now
        // keeps Update from blocking the shoot button, and clicks are re-enabled.
        isinfight = true;
        iscountmatch = false;
        iscountdown = true;
        countdown.gameObject.SetActive(true);
        countdowntime = 1f;
        thecountdown = 10;
        countdown.text = string.Format("{0}s", thecountdown);//AI倒计时面板
        isStartAI = true;//对方开始倒计时，规定一个随机时间，射击
        AI_countdown = UnityEngine.Random.Range(3, 10);    //AI射击时间
        gameManager.FindTarget();
        playControl.isClick = false;
        Debug.Log("开局AI状态"+isStartAI.ToString()+isAIshot.ToString());
    }
    //射击计时
    public void CountDown()
    {
        // Has no lower bound; callers reset thecountdown to 10.
        thecountdown--;
        countdown.text = string.Format("{0}s", thecountdown);//AI倒计时面板
    }
    //对决开始倒计时
    public void MatchCountDown()
    {
        matchcount--;
        count_match.text = string.Format("{0}s", matchcount);//3秒倒计时
    }
    public void UpdateWind()
    {
        // Value 0 means no wind, and 1 to 8 run clockwise from up in 45-degree steps; any other
        // value leaves the text unchanged.
        switch (playControl.winddir)
        {
            case 0:
                fightwind.text = "当前无风力";
                break;
            case 1:
                fightwind.text = string.Format("风力{0}向上", playControl.windstr);
                break;
            case 2:
                fightwind.text = string.Format("风力{0}右上", playControl.windstr);
                break;
            case 3:
                fightwind.text = string.Format("风力{0}向右", playControl.windstr);
                break;
            case 4:
                fightwind.text = string.Format("风力{0}右下", playControl.windstr);
                break;
            case 5:
                fightwind.text = string.Format("风力{0}向下", playControl.windstr);
                break;
            case 6:
                fightwind.text = string.Format("风力{0}左下", playControl.windstr);
                break;
            case 7:
                fightwind.text = string.Format("风力{0}向左", playControl.windstr);
                break;
            case 8:
                fightwind.text = string.Format("风力{0}左上", playControl.windstr);
                break;
            default:
                break;

        }
    }
}
