using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 管理按钮是干什么的
/// </summary>
public class ButtonManager : MonoBehaviour
{
    /// <summary>
    /// Holds the UI button handlers; each one forwards to the manager components found by tag in
    /// Start.
    /// </summary>
    private PlayControl playcontrol;
    private MoveCamera moveCamera;
    private GameManager gameManager;
    private Fight fight;
    private void Start()
    {
        // These lookups run in Start, so a button pressed before Start has run will hit null
        // fields.
        playcontrol = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        moveCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MoveCamera>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();
    }
    /// <summary>
    /// 打开登录
    /// </summary>
    public void OpenLogin()
    {
        gameManager.OpenLogin();
    }
    /// <summary>
    /// 退出登录
    /// </summary>
    public void QuitLogin()
    {

        gameManager.ToQuitLogin();
    }
    /// <summary>
    /// 登录账户
    /// </summary>
    public void Login()
    {
        gameManager.Login();

    }
    /// <summary>
    /// 注册账户
    /// </summary>
    public void Register()
    {
        gameManager.Register();

    }
    /// <summary>
    /// 转到登录界面
    /// </summary>
    public void ToLogin()
    {
        gameManager.ToLogin();
    }
    /// <summary>
    /// 转到注册界面
    /// </summary>
    public void ToRegister()
    {
        gameManager.ToRegister();
    }
    /// <summary>
    /// 双面镜
    /// </summary>
    public void TowMirror()
    {
        moveCamera.TowMirror();
    }
    /// <summary>
    /// 四面镜
    /// </summary>
    public void FourMirror()
    {
        moveCamera.FourMirror();
    }
    /// <summary>
    /// 八面镜
    /// </summary>
    public void EightMirror()
    {
        moveCamera.EightMirror();
    }
    /// <summary>
    /// 风速减慢
    /// </summary>
    public void WindSlow()
    {
        playcontrol.WindSlow();
    }
    /// <summary>
    /// 使用分数buff
    /// </summary>
    public void UseScoreBuff()
    {
        gameManager.UseScoreBuff();
    }
    /// <summary>
    /// 再玩一次
    /// </summary>
    public void PlayAgain()
    {
        gameManager.PlayAgain();
    }
    /// <summary>
    /// 下一关
    /// </summary>
    public void PlayNext()
    {
        gameManager.PlayNext();
    }
    /// <summary>
    /// 晋级
    /// </summary>
    public void PlayUp()
    {
        gameManager.PlayUp();
    }
    /// <summary>
    /// 回到选关界面
    /// </summary>
    public void BackLevel()
    {
        gameManager.BackLevel();
    }
    /// <summary>
    /// 打开排行榜
    /// </summary>
    public void ToRank()
    {
        gameManager.ToRank();
    }
    /// <summary>
    /// 关闭排行榜
    /// </summary>
    public void CloseRank()
    {
        gameManager.CloseRank();
    }

    /// <summary>
    /// 通过关卡回到主页
    /// </summary>
    public void LevelToHome()
    {
        gameManager.BackToHome();
    }
    /// <summary>
    /// 回到主页
    /// </summary>
    public void BackHome()
    {
        gameManager.BackHome();

    }
    /// <summary>
    /// 进入选关
    /// </summary>
    public void ToChooseLevel()
    {
        gameManager.ToChooseLevel();
    }

    /// <summary>
    /// 固定对战飞镖模式
    /// </summary>
    public void FixFight()
    {
        // The fight controller is told first and then the game manager; both keep state for the
        // fixed-dart mode.
        fight.FixFight();
        gameManager.FixFight();
    }
    /// <summary>
    /// 移动飞镖版本（对战
    /// </summary>
    public void MoveFight()
    {
        fight.MoveFight();
    }
    /// <summary>
    /// 转盘飞镖版本（对战
    /// </summary>
    public void RotateFight()
    {
        fight.RotateFight();
    }

    /// <summary>
    /// 再来一次对战
    /// </summary>
    public void FightAgain()
    {
        fight.FightAgain();
    }

    /// <summary>
    /// 取消匹配
    /// </summary>
    public void CancelMatch()
    {
        // Forwards to Fight.CancelMatchg, with that spelling.
        fight.CancelMatchg();
    }

    /// <summary>
    /// 跳转到设置界面
    /// </summary>
    public void ToSetUp()
    {
        gameManager.ToSetUp();
    }
    /// <summary>
    /// 关闭身份验证
    /// </summary>
    public void FCM_Close()
    {
        gameManager.FCM_Close();
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void Refuse()
    {
        // Application.Quit has no effect in the editor and on some platforms.
        Application.Quit();
    }
    /// <summary>
    /// 我知道了
    /// </summary>
    public void Iknow()
    {
        gameManager.Iknow();
    }
    /// <summary>
    /// 跳转到关于界面
    /// </summary>
    public void ToAboutUs()
    {
        gameManager.ToAboutUs();
    }
    /// <summary>
    /// 跳转到隐私协议界面
    /// </summary>
    public void ToPrivacyclause()
    {
        gameManager.ToPrivacyclause();
    }

    /// <summary>
    /// 关闭隐私协议界面
    /// </summary>
    public void ClosePrivacy()
    {
        gameManager.ClosePrivacy();
    }

    /// <summary>
    /// 跳转到用户协议界面
    /// </summary>
    public void ToUserAgreement()
    {
        gameManager.ToUserAgreement();
    }
    /// <summary>
    /// 关闭用户协议界面
    /// </summary>
    public void CloseUserAgreement()
    {
        gameManager.CloseUserAgreement();
    }

    //以下是从协议界面打开
    public void ToPrivacyclause_open()
    {
        gameManager.ToPrivacyclause_open();
    }

    public void ToUserAgreement_open()
    {
        gameManager.ToUserAgreement_open();
    }
    /// <summary>
    /// The debug and paging handlers forward straight to the game manager.
    /// </summary>
    public void OpenDebug()
    {
        gameManager.OpenDebug();
    }
    public void CloseDebug()
    {
        gameManager.CloseDebug();
    }

    public void PageUp()
    {
        gameManager.PageUp();
    }
    public void PageDown()
    {
        gameManager.PageDown();
    }

    /// <summary>
    /// 退出当前正在进行的游戏
    /// </summary>
    public void ExitNowGame()
    {
        gameManager.ExitNowGame();
    }
    /// <summary>
    /// 确定退出当前游戏
    /// </summary>
    public void IsExitGame()
    {
        gameManager.IsExitGame();
    }
    /// <summary>
    /// 取消退出当前游戏
    /// </summary>
    public void NotExitGame()
    {
        gameManager.NotExitGame();
    }
}
