/*
 * Runs a three-round archery duel in which each side gets four arrows and 45 seconds per round,
 * against either a matched player reached through GetToken or a local AI. FixFight, MoveFight or
 * RotateFight spawn a target and start Delay, which resets the match and enters matching; if
 * nothing clears ismatch within 5 seconds, the fight switches to AI. UpdateMatchSuccess starts a
 * 3-second countdown that leads to UpdateStart and StartFight. Shoot, AddScoreMy, FoeShoot,
 * FoeAddScore and AI set the isMYOK and isFoeOK flags. Update or the round timer then runs
 * RoundOver, which tallies round wins and moves to the next round or ends the fight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Fight : MonoBehaviour {
    GameManager gameManager;
    PlayControl playControl;
    GetToken gettoken;
    SoundManager soundmanager;
    public GameObject targetprefab;
    public GameObject targetUDprefab;
    public GameObject targetLRprefab;
    public GameObject targetRotateprefab;
    public Text score_my;
    public Text shot_my;
    public Text score_foe;
    public Text shot_foe;
    public Text round;
    public GameObject mystar1;
    public GameObject mystar2;
    public GameObject mystar3;
    public GameObject foestar1;
    public GameObject foestar2;
    public GameObject foestar3;
    public Text fightwind;
    public Text countdown;
    public Text countdownwait;
    /// <summary>
    /// Whole seconds left on the round timer, reset to 45 at each round start; the round is closed
    /// once it drops below zero.
    /// </summary>
    int thecountdown;
    /// <summary>
    /// One-second accumulator shared by the round timer and the matching timer.
    /// </summary>
    float countdowntime=1.0f;
    public bool isOK = true;
    /// <summary>
    /// Seconds until the AI fires its next arrow; it is re-rolled after every shot.
    /// </summary>
    float AI_countdown;
    public bool iscountdown = false;
    public bool ismyshot = false;
    bool isAIshot = false;
    public bool isshot = true;
    public bool ishaveshot;
    bool isnotShowCount;
    public Text count_match;
    bool iscountmatch = false;
    public Text toShowStatus;
    public Text round1_my;
    public Text round2_my;
    public Text round3_my;
    public Text round1_foe;
    public Text round2_foe;
    public Text round3_foe;
    public GameObject youwin;
    public GameObject youlose;
    public GameObject youtie;
    int my_round1;
    int my_round2;
    int my_round3;
    int foe_round1;
    int foe_round2;
    int foe_round3;
    /// <summary>
    /// Seconds shown on the matching label; Delay sets it to 5 and the matching timer decrements
    /// it.
    /// </summary>
    int matchcount = 3;
    /// <summary>
    /// Rounds won by the player; RoundOver compares it with foewin after round 3 in AI fights.
    /// </summary>
    int mywin;
    int foewin;
    public GameObject reward;
    public GameObject reward1;
    public GameObject reward2;
    public GameObject reward3;
    public GameObject reward4;
    public GameObject reward5;
    private int rewardtype;
    public GameObject roundwin;
    public GameObject roundlose;
    public GameObject roundtie;
    public Transform starpos1_my;
    public Transform starpos2_my;
    public Transform starpos3_my;
    public Transform starpos1_foe;
    public Transform starpos2_foe;
    public Transform starpos3_foe;
    public Transform starpos;
    public GameObject starprefab;
    GameObject currstar;
    float starmovespeed = 1000f;
    public RawImage myhead;
    public RawImage foehead;
    public Text mynickname;
    public Text foenickname;
    public Text fightcountdown;
    /// <summary>
    /// Pre-fight countdown state: the flag enables it, successcountdown holds the digit shown, and
    /// successcount accumulates one second.
    /// </summary>
    bool issuccesscountdowm;
    int successcountdown;
    float successcount;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
	int my_score=0;
	public int my_shot=0;
	int foe_score=0;
	public int foe_addscore = 0;
	public int foe_shot=0;
	int theround=1;
    int realround;
    int my_star;
    int foe_star;
    public float arrow_foeX;
    public float arrow_foeY;
    public float arrow_foeZ;
    /// <summary>
    /// FoeShoot replays an opponent arrow only while hadshot_foe differs from hadshot_foeinmy,
    /// which counts arrows already replayed here; both are zeroed in Delay.
    /// </summary>
    public int hadshot_foe = 0;
    public int hadshot_foeinmy = 0;
    /// <summary>
    /// 1 is fixed, 2 is moving, 3 is rotating; it is sent as the difficulty and reused by
    /// FightAgain.
    /// </summary>
    int fightType;
    public GameObject targetposition;
    GameObject AIHitPos;
    ButtleFoe currentAIArrow;
	public GameObject AIShotPos;
	public GameObject AIArrowPrefab;
    public bool iscanshot=true;
    /// <summary>
    /// Each flag is set once its side has finished its four arrows; Update settles the round when
    /// both are true.
    /// </summary>
    bool isFoeOK;
    bool isMYOK;
    public bool isHit;
    public bool isOver;
    /// <summary>
    /// True from Shoot until AddScoreMy, so the round is not settled while the player's arrow is
    /// still in flight.
    /// </summary>
    public bool isinShot;
    public bool isfight;
    public bool isinfight;
    public bool ismatch;
    /// <summary>
    /// Seconds until the next result poll in a player match; RoundOver also adds what is left of it
    /// to the post-round wait.
    /// </summary>
    float updateresult;
    public bool isRealFight = false;
    public bool isStartAI = false;
    /// <summary>
    /// Set when matching falls back to the AI; it turns off server score reports and result
    /// polling.
    /// </summary>
    bool isAiThisFight;
    /// <summary>
    /// Set by FoeAddScore when the opponent finishes before the player; RoundOver then waits longer
    /// and clears it.
    /// </summary>
    bool isWaitForNext;
    float waittime;
    /// <summary>
    /// Arrows counted across all three rounds; 12 (three rounds of four) triggers the final report
    /// in DelayOver.
    /// </summary>
    int allshot;
    public bool isAllShot = false;
    public bool isFightTarget;
    public bool isfoehit;
	/// <summary>
	/// All four helper components come from the single object tagged GameManager, so that object
	/// must exist when this component starts.
	/// </summary>
	void Start () {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        gettoken = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GetToken>();
        soundmanager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SoundManager>();
        mystar1.SetActive(false);
        mystar2.SetActive(false);
        mystar3.SetActive(false);
        foestar1.SetActive(false);
        foestar2.SetActive(false);
        foestar3.SetActive(false);
        roundwin.SetActive(false);
        roundlose.SetActive(false);
        roundtie.SetActive(false);
        toShowStatus.gameObject.SetActive(false);
        countdownwait.gameObject.SetActive(false);
        countdown.gameObject.SetActive(false);
        youwin.SetActive(false);
        youtie.SetActive(false);
        youlose.SetActive(false);
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        iscanshot = true;
	}


    /// <summary>
    /// Each frame drives the AI, all timers, round settlement, result polling and the shot-button
    /// lock.
    /// </summary>
    void Update() {
        
        if (isStartAI) {
            AI();
        }

        TheCountDown();
        // Both sides are done and no arrow is in flight: the flags are cleared first so this
        // branch starts WaitForOver only once.
        if (isMYOK && isFoeOK && !isinShot) {

            isMYOK = false;
            isFoeOK = false;
            iscountdown = false;
            countdown.text = "正在结算中......";
            toShowStatus.gameObject.SetActive(true);
            toShowStatus.text = "正在结算中......";
            StartCoroutine(WaitForOver());
        }
        else if (isMYOK && !isFoeOK && !isinShot) {
            iscountdown = false;
            countdown.text = "正在结算......";
            toShowStatus.gameObject.SetActive(true);
            toShowStatus.text = "正在结算中......";
        }
        // Player matches only: every 3 seconds the server result is polled with the current
        // difficulty and round.
        if (isinfight && !isAiThisFight) {

            updateresult = updateresult - Time.deltaTime;
            if (updateresult < 0f) {
                gettoken.difficulty = fightType;
                gettoken.lunshu = theround;
                gettoken.GetPvpresult();
                updateresult = 3f;
            }

        }
        if (!isinfight && !gameManager.isingame) {
            playControl.isClick = true; 
        }
        // After the fourth arrow, or once shooting is disabled, the shot button is hidden every
        // frame.
        if (my_shot == 4 || !iscanshot) {
            playControl.isClick = true;
            gameManager.shotButton.SetActive(false);
        }
    }

    void OnApplicationPause(bool pause) {

        // Resuming from a pause during a fight quits the fight instead of continuing it.
        if (!pause) {
            if (isinfight) {
                gameManager.DestroyAll();
                isinfight = false;
                isfight = false;
                iscountdown = false;
                gameManager.CoerceQuit();
                soundmanager.Audio_StopBGM();
            }
        }
    }

    //倒计时
    public void TheCountDown() {

        if (iscountdown) {
            countdowntime = countdowntime - Time.deltaTime;
            if (countdowntime < 0f) {
                countdowntime = 1f;
                thecountdown--;
                countdown.text = string.Format("时间:{0}s", thecountdown);
                // On timeout, each unfired arrow is reported as a zero-score shot. For example,
                // with my_shot at 1 the loop runs three times and adds 3 to allshot.
                if (thecountdown < 0) {
                    if (my_shot != 4) {
                        for (int nw = 0; nw < 4 - my_shot; nw++) {
                            allshot++;
                            
                            gettoken.lunshu = theround;
                            gettoken.fenshu = 0;
                            gettoken.x = 0;
                            gettoken.y = 0;
                            gettoken.z = 0;
                            gettoken.state = isAllShot;
                            gettoken.UpdatePvpUsetinfo();
                            // If these padded shots complete the twelfth arrow of the fight, the
                            // final report is scheduled.
                            if (allshot == 12) {

                                StartCoroutine(DelayOver());
                            }
                        }
                    }

                    iscountdown = false;
                    countdown.text = "正在结算......";
                    toShowStatus.gameObject.SetActive(true);
                    toShowStatus.text = "正在结算中......";
                    playControl.isClick = true;
                    // Timeout settles the round directly, without waiting for isFoeOK.
                    StartCoroutine(WaitForOver());
                    
                }
            }
        }
        // This only updates the label; Delay decides the AI fallback after its own 5-second wait.
        if (iscountmatch) {
            countdowntime = countdowntime - Time.deltaTime;
            if (countdowntime < 0f) {
                countdowntime = 1f;
                matchcount--;
                count_match.text = string.Format("{0}s", matchcount);
            }
        }
        if (issuccesscountdowm) {
            successcount = successcount - Time.deltaTime;
            if (successcount < 0f) {
                successcount = 1f;
                successcountdown--;
                fightcountdown.text = successcountdown.ToString();
                // The fight starts when the 3-second countdown reaches zero.
                if (successcountdown == 0) {
                    issuccesscountdowm = false;
                    UpdateStart();
                    StartCoroutine(Startfight());
                    gameManager.StartFight();
                }
            }
        } 
    }
    /// <summary>
    /// Leaves the settling text up for 2.5 seconds before the round is scored.
    /// </summary>
    IEnumerator WaitForOver() {
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(RoundOver());
    }
    
    /// <summary>
    /// The round goes to the higher raw score; a tie adds to neither win count.
    /// </summary>
    IEnumerator RoundOver() {
        if (my_score > foe_score) {
            mywin++;
            
        }
        else if (my_score == foe_score) {
           
        }
        else if (my_score < foe_score) {
            foewin++;
 
        }
        
        ShowStar();
        // When the opponent finished first, the wait is the remaining poll time plus 8 seconds
        // after round 3, or plus 5 seconds otherwise. For example, an updateresult of 1.2 in round
        // 2 gives a 6.2-second wait.
        if (isWaitForNext) {
            if (theround == 3) {
                isWaitForNext = false;
                waittime = updateresult + 8f;
            }
            else {
                isWaitForNext = false;
                waittime = updateresult + 5f;
            }
        }
        else if (!isWaitForNext) {
            if (theround == 3) {
                waittime = 7f;
            }
            else {
                waittime = 4f;
            }
        }
        yield return new WaitForSeconds(waittime);
        countdown.gameObject.SetActive(false);
        toShowStatus.gameObject.SetActive(false);
        // Stored before theround is advanced, so scores land in the slot of the round just played.
        RoundScore();
        hadshot_foeinmy = 0;
        isFoeOK = false;
        
        roundwin.SetActive(false);
        roundtie.SetActive(false);
        roundlose.SetActive(false);
        
        gameManager.DestroyArrow();
        playControl.isClick = false;
        // After the last round, shooting is locked and the fight ends. Player matches take the
        // outcome from the server status (1 win, 2 loss, 3 tie); AI fights compare win counts, and
        // only an AI win calls Modifymandaoju.
        if (theround == 3) {
            youwin.SetActive(false);
            youlose.SetActive(false);
            youtie.SetActive(false);
            iscanshot = false;
            isFightTarget = false;
            isinfight = false;
            playControl.isClick = true;

            Debug.Log("获胜轮数" + mywin + foewin);
            gameManager.FightOver();
            gameManager.DestroyAll();
            if (isRealFight) {

                if (gettoken.status == 1) {
                    youwin.SetActive(true);
                }
                else if (gettoken.status == 2) {
                    youlose.SetActive(true);
                }
                else if (gettoken.status == 3) {
                    youtie.SetActive(true);
                }
            }
            else {
                if (mywin > foewin) {
                    youwin.SetActive(true);
                    gettoken.Modifymandaoju();
                }
                else if (mywin == foewin) {
                    youtie.SetActive(true);
                }
                else if (mywin < foewin) {
                    youlose.SetActive(true);
                }
            }
            FightOverScore();
            isRealFight = false;
            isfight = false;
        }
        else if (theround != 3) {
            if (!isRealFight) {
                isStartAI = true;
            }
            iscountdown = true;
            thecountdown = 45;
            theround++;
        }
        UpdateStart();
    }

    /// <summary>
    /// Copies the live scores into the per-round fields that FightOverScore later displays.
    /// </summary>
    void RoundScore() {

        if (theround == 1) {
            my_round1 = my_score;
            foe_round1 = foe_score;
        }
        else if (theround == 2) {
            my_round2 = my_score;
            foe_round2 = foe_score;
        }
        else if (theround == 3) {
            my_round3 = my_score;
            foe_round3 = foe_score;
        }
    }
    /// <summary>
    /// Overwrites the opponent's round-3 label with the server's score3, shows the outcome from the
    /// server status and re-reads score3 after 3 seconds.
    /// </summary>
    public void TheRoundFoe() {

        round3_foe.text = gettoken.score3.ToString();
        Debug.Log("修改第三轮分数score3"+gettoken.score3+"原来"+foe_round3);
        gameManager.Error("修改第三轮分数score3" + gettoken.score3 + "原来" + foe_round3);
        if (gettoken.status == 1) {
            youwin.SetActive(true);
        }
        else if (gettoken.status == 2) {
            youlose.SetActive(true);
        }
        else if (gettoken.status == 3) {
            youtie.SetActive(true);
        }
        StartCoroutine(TheRoundFoeAgain());
    }
    IEnumerator TheRoundFoeAgain() {
        yield return new WaitForSeconds(3f);
        round3_foe.text = gettoken.score3.ToString();
        Debug.Log("再次修改第三轮分数score3" + gettoken.score3 + "原来" + foe_round3);
    }
    /// <summary>
    /// Fills the final score table from the stored per-round values and stops the background music.
    /// </summary>
    void FightOverScore() {
        soundmanager.Audio_StopBGM();
        round1_my.text = my_round1.ToString();
        round2_my.text = my_round2.ToString();
        round3_my.text = my_round3.ToString();

        round1_foe.text = foe_round1.ToString();
        round2_foe.text = foe_round2.ToString();
        round3_foe.text = foe_round3.ToString();
    }
    public void WinReward() {
        // The server's prize: prop types 5 to 9 are reward1 to reward5; 0 means no prize.
        if (gettoken.propptype < 5 || gettoken.propptype > 9) {
            return;
        }
        reward.SetActive(true);
        reward1.SetActive(gettoken.propptype == 5);
        reward2.SetActive(gettoken.propptype == 6);
        reward3.SetActive(gettoken.propptype == 7);
        reward4.SetActive(gettoken.propptype == 8);
        reward5.SetActive(gettoken.propptype == 9);
        gameManager.ReceiveDaoJu();
    }
    //星星
    void ShowStar() {

        if (mywin == 0) {
            mystar1.SetActive(false);
            mystar2.SetActive(false);
            mystar3.SetActive(false);
        }
        else if (mywin == 1) {
            mystar1.SetActive(true);
            mystar2.SetActive(false);
            mystar3.SetActive(false);
        }
        else if (mywin == 2) {
            mystar1.SetActive(true);
            mystar2.SetActive(true);
            mystar3.SetActive(false);
        }
        else if (mywin == 3) {
            mystar3.SetActive(true);
        }

        if (foewin == 0) {
            foestar1.SetActive(false);
            foestar2.SetActive(false);
            foestar3.SetActive(false);
        }
        else if (foewin == 1) {
            foestar1.SetActive(true);
            foestar2.SetActive(false);
            foestar3.SetActive(false);
        }
        else if (foewin == 2) {
            foestar1.SetActive(true);
            foestar2.SetActive(true);
            foestar3.SetActive(false);
        }
        else if (foewin == 3) {
            foestar3.SetActive(true);
        }
    }
    //开始固定对战
    public void FixFight() {
        Debug.Log("点击固定对战");
        isFightTarget = true;
        fightType = 1;
        gettoken.difficulty = 1;
        StartCoroutine(Delay());
        gameManager.isrorate = false;
        Instantiate(targetprefab, targetposition.transform.position, targetprefab.transform.rotation);
        gameManager.FindAllTarget();
    }

    //开始移动对战
    public void MoveFight() {
        Debug.Log("点击移动对战");
        isFightTarget = true;
        fightType = 2;
        gettoken.difficulty = 2;
        StartCoroutine(Delay());
        gameManager.isrorate = false;

        // The int overload excludes the maximum, so i is 1 or 2, giving an even choice between the
        // up-down and left-right targets.
        int i = Random.Range(1, 3);
        if (i == 1) {
            Instantiate(targetUDprefab, targetposition.transform.position, targetUDprefab.transform.rotation);
        }
        else {
            Instantiate(targetLRprefab, targetposition.transform.position, targetLRprefab.transform.rotation);
        }
    }

    public void RotateFight() {
        Debug.Log("点击旋转对战");
        isFightTarget = true;
        fightType = 3;
        gettoken.difficulty = 3;
        StartCoroutine(Delay());
        gameManager.isrorate = true;
        Instantiate(targetRotateprefab, targetposition.transform.position, targetRotateprefab.transform.rotation);
    }
    //重新开始对战
    public void FightAgain() {
        toShowStatus.gameObject.SetActive(false);
        
        if (fightType == 1) {
            FixFight();
        }
        else if (fightType == 2) {
            MoveFight();
        }
        else if (fightType == 3) {
            RotateFight();
        }
    }
    //重新开始回合
    public void UpdateStart() {
        
        toShowStatus.gameObject.SetActive(true);
        toShowStatus.text = string.Format("第{0}回合", theround);
        StartCoroutine(HaveShowLunShu());
    }
    IEnumerator HaveShowLunShu() {
        
            yield return new WaitForSeconds(2f);
            toShowStatus.gameObject.SetActive(false);
            gameManager.shotButton.SetActive(true);
            // The reset comes after the delay, so last round's scores stay visible under the
            // label; RoundScore has already saved them.
            my_score = 0;
            my_shot = 0;
            foe_score = 0;
            foe_shot = 0;
            score_my.text = my_score.ToString();
            shot_my.text = string.Format("{0}/4", my_shot);
            score_foe.text = foe_score.ToString();
            shot_foe.text = string.Format("{0}/4", foe_shot);
            round.text = string.Format("第{0}回合", theround);
            countdown.gameObject.SetActive(true);
            countdowntime = 1.0f;
            thecountdown = 45;
            countdown.text = string.Format("时间:{0}s", thecountdown);
            Debug.Log(":::ismyok:::" + isMYOK.ToString() + ":::isfoeok:::" + isFoeOK.ToString() + ":::isinshot:::" + isinShot.ToString() + ":::thecountdown:::" + thecountdown + ":::iscountdown:::" + iscountdown.ToString());
            gameManager.Error(":::ismyok:::" + isMYOK.ToString() + ":::isfoeok:::" + isFoeOK.ToString() + ":::isinshot:::" + isinShot.ToString() + ":::thecountdown:::" + thecountdown + ":::iscountdown:::" + iscountdown.ToString());

    }
    //加分
    public void AddScoreMy(int addscore)
    {
        isHit = true;
        
        
        isinShot = false;
        my_score += addscore;
        score_my.text = my_score.ToString();
        
        // A score is reported to the server only in a match against another player.
        if (!isAiThisFight) {
            
            gettoken.lunshu = theround;
            gettoken.fenshu = addscore;
            gettoken.x = gameManager.arrow_myX;
            gettoken.y = gameManager.arrow_myY;
            gettoken.z = gameManager.arrow_myZ;
            gettoken.state = isAllShot;
            // The arrow's position from GameManager is sent with the score so the opponent can
            // replay the shot.
            gettoken.UpdatePvpUsetinfo();

            if (allshot == 12) {

                StartCoroutine(DelayOver());
            }
        }
        
    }
 
    /// <summary>
    /// Counts an arrow when it is fired, capped at four; the fourth arrow marks the player done and
    /// sets isClick.
    /// </summary>
    public void Shoot() {
        isinShot = true;
        if (my_shot < 4) {
            my_shot++;
            allshot++;
            shot_my.text = string.Format("{0}/4", my_shot);
            if (my_shot == 4) {

                isMYOK = true;
                playControl.isClick = true;

            }
        }
    }
    //对手射箭
    public void OpponentShot() {
        
    }

    //AI
    public void AI() {
        if (foe_shot < 4) { 
            AI_countdown = AI_countdown - Time.deltaTime;
            if (AI_countdown < 0f) {
                // The next AI shot comes 3 to 9 whole seconds later.
                AI_countdown = UnityEngine.Random.Range(3, 10);
                foe_shot++;
                currentAIArrow = Instantiate(AIArrowPrefab, AIShotPos.transform.position, AIArrowPrefab.transform.rotation).GetComponent<ButtleFoe>();
                foe_addscore = UnityEngine.Random.Range(2, 11);
                if (foe_addscore == 1) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(UnityEngine.Random.Range(65,73)).localPosition;

                }
                else if (foe_addscore == 2) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(UnityEngine.Random.Range(57,65)).localPosition;

                }
                else if (foe_addscore == 3) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(UnityEngine.Random.Range(49,57)).localPosition;

                }
                else if (foe_addscore == 4) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(UnityEngine.Random.Range(41,49)).localPosition;
                }
                else if (foe_addscore == 5) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(UnityEngine.Random.Range(33,41)).localPosition;
                }
                else if (foe_addscore == 6) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(UnityEngine.Random.Range(25,33)).localPosition;
                }
                else if (foe_addscore == 7) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(UnityEngine.Random.Range(17,25)).localPosition;
                }
                else if (foe_addscore == 8) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(UnityEngine.Random.Range(9,17)).localPosition;
                }
                else if (foe_addscore == 9) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(UnityEngine.Random.Range(1,9)).localPosition;
                }
                else if (foe_addscore == 10) {
                    currentAIArrow.AIhitpos = AIHitPos.transform.GetChild(0).localPosition;
                }
                shot_foe.text = string.Format("{0}/4", foe_shot);

            }
        }



    }

    /// <summary>
    /// Resets every match field, enters server matching with an empty room code and shows the
    /// matching screen. After 5 seconds, if ismatch is still true (MatchSuccess and CancelMatchg
    /// both clear it), the fight switches to an AI opponent.
    /// </summary>
    IEnumerator Delay() {
        ismatch = true;
        
        gettoken.roomcode = "";
        gettoken.EnterMatching();
        allshot = 0;
        isAllShot = false;
        isStartAI = false;
        isAiThisFight = false;
        hadshot_foe = 0;
        hadshot_foeinmy = 0;
        mywin = 0;
        foewin = 0;
        ShowStar();
        my_round1 = 0;
        my_round2 = 0;
        my_round3 = 0;
        foe_round1 = 0;
        foe_round2 = 0;
        foe_round3 = 0;
        
        gameManager.StartFightMatch();
        iscountmatch = true;
        matchcount = 5;
        count_match.gameObject.SetActive(false);
        count_match.text = string.Format("{0}s", matchcount);
        theround = 1;
        my_star = 0;
        foe_star = 0;
        playControl.FightWind();
        isMYOK = false;
        isFoeOK = false;
        isinShot = false;
        yield return new WaitForSeconds(5f);
        

        if (ismatch) {
            isStartAI = true;
            isAiThisFight = true;
            Debug.Log("开启人机" + isStartAI);
            gameManager.RoomCode("人机");
            MatchSuccess();
            // The AI's first arrow comes 6 to 12 seconds after the fallback.
            AI_countdown = UnityEngine.Random.Range(6, 13);
        }
    }

   //找到人机
    public void MatchSuccess() {
        ismatch = false;
        count_match.gameObject.SetActive(false);
        iscountmatch = false;
        gameManager.MatchSuccess();
    }
    /// <summary>
    /// Starts the 3-second pre-fight countdown and loads both avatars and names. Against the AI,
    /// the opponent shows the player's own avatar and a generated name.
    /// </summary>
    public void UpdateMatchSuccess() {
        isfight = true;
        issuccesscountdowm = true;
        soundmanager.Audio_CountDowm();
        successcountdown = 3;
        fightcountdown.text = successcountdown.ToString();
        successcount = 1f;
        fightcountdown.gameObject.SetActive(true);
        if (isStartAI) {
            StartCoroutine(FoeHead(gettoken.headimg));

            // The name is "15" followed by nine random digits, an eleven-character string of
            // digits.
            string ranid = "15" + UnityEngine.Random.Range(0, 10) + UnityEngine.Random.Range(0, 10) + UnityEngine.Random.Range(0, 10) + UnityEngine.Random.Range(0, 10) + UnityEngine.Random.Range(0, 10) + UnityEngine.Random.Range(0, 10) + UnityEngine.Random.Range(0, 10) + UnityEngine.Random.Range(0, 10) + UnityEngine.Random.Range(0, 10);
            foenickname.text = ranid;
        }
        else {
            StartCoroutine(FoeHead(gettoken.foeheadimg));
            foenickname.text = gettoken.foenickname;
        }
        StartCoroutine(MyHead(gettoken.headimg));
        mynickname.text = gettoken.nickname;
    }
    IEnumerator Startfight() {
        yield return new WaitForSeconds(2f);
        StartFight();
    }
    /// <summary>
    /// Opens the round: enables shooting, polling and the 45-second timer. It looks up AIHitPos,
    /// which AI() reads when placing arrows.
    /// </summary>
    public void StartFight() {
        
        iscanshot = true;
        gameManager.iscanshot = true;
        gameManager.shotButton.SetActive(true);
        isinfight = true;
        updateresult = 3f;
        iscountdown = true;
        countdown.gameObject.SetActive(true);
        countdowntime = 1.0f;
        thecountdown = 45;
        countdown.text = string.Format("时间:{0}s", thecountdown);
        playControl.isClick = false;
        gameManager.FindTarget();
        AIHitPos = GameObject.FindGameObjectWithTag("AIHitPos");
    }
    //自己头像
    IEnumerator MyHead(string url) {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone) {
            myhead.texture = www.texture;
            www.Dispose();
        }

    }
    //对手头像
    IEnumerator FoeHead(string url) {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone) {
            foehead.texture = www.texture;
            www.Dispose();
        }
        
    }

    //取消匹配
    public void CancelMatchg() {
        isFightTarget = false;
        
        gettoken.Cancelmatch();
       
        ismatch = false;
        
        gameManager.CancelMatch();
        gameManager.DestroyAll();
    }


    //找到真人
    public void DirectlySuccess() {
        
        StartCoroutine(Directltsuccess());
    }
    
    IEnumerator Directltsuccess() {
        yield return new WaitForSeconds(2f);
        gameManager.FightOver();
    }

    //风向
    public void UpdateWind() {

        if (playControl.winddir == 0) {
            fightwind.text = "无风力";
        }
        else if (playControl.winddir == 1) {
            fightwind.text = string.Format("向上{0}",playControl.windstr);
        }
        else if (playControl.winddir == 2) {
            fightwind.text = string.Format("右上{0}", playControl.windstr);
        }
        else if (playControl.winddir == 3) {
            fightwind.text = string.Format("向右{0}", playControl.windstr);
        }
        else if (playControl.winddir == 4) {
            fightwind.text = string.Format("右下{0}", playControl.windstr);
        }
        else if (playControl.winddir == 5) {
            fightwind.text = string.Format("向下{0}", playControl.windstr);
        }
        else if (playControl.winddir == 6) {
            fightwind.text = string.Format("左下{0}", playControl.windstr);
        }
        else if (playControl.winddir == 7) {
            fightwind.text = string.Format("向左{0}", playControl.windstr);
        }
        else if (playControl.winddir == 8) {
            fightwind.text = string.Format("左上{0}", playControl.windstr);
        }
    }

    //射箭
    public void FoeShoot() {
        Debug.Log("调用成功"+ foe_shot);
        if (foe_shot < 4) {


            isfoehit = false;
            Debug.Log("对手射箭数"+hadshot_foe+"回放箭数"+hadshot_foeinmy);
            gameManager.Error("对手射箭数" + hadshot_foe + "回放箭数" + hadshot_foeinmy);
        if (hadshot_foe != hadshot_foeinmy) {
                hadshot_foeinmy++;
                if (foe_addscore > 0) {
                    isfoehit = true;
                }

                currentAIArrow = Instantiate(AIArrowPrefab, AIShotPos.transform.position, AIArrowPrefab.transform.rotation).GetComponent<ButtleFoe>();
                currentAIArrow.AIhitpos = new Vector3(arrow_foeX, arrow_foeY, arrow_foeZ);
                foe_shot++;
                shot_foe.text = string.Format("{0}/4", foe_shot);
                
            }
            
            }
            
        
    }
    //对手加分
    public void FoeAddScore() {
        foe_score += foe_addscore;

        score_foe.text = foe_score.ToString();
        if (hadshot_foeinmy == 4) {
            isFoeOK = true;
            
            if (!isMYOK) {
                isWaitForNext = true;
            }

        }
        
            if (foe_shot == 4) {
            isFoeOK = true;
            isStartAI = false;
        }
    }

    /// <summary>
    /// Half a second after the twelfth arrow, sends one more report with isAllShot true and zero
    /// score and coordinates.
    /// </summary>
    IEnumerator DelayOver() {
        yield return new WaitForSeconds(.5f); 
        
        isAllShot = true;
        gettoken.lunshu = theround;
        gettoken.fenshu = 0;
        gettoken.x = 0;
        gettoken.y = 0;
        gettoken.z = 0;
        gettoken.state = isAllShot;
        gettoken.UpdatePvpUsetinfo();
    }
}
