using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// Register, the ways to log in, switching account, the guide.
public class LoginTests
{
    /// <summary>
    /// Types all four register fields on every call and then presses Register. An empty string is
    /// how a case leaves a field blank.
    /// </summary>
    static void Fill(Game game, string phone, string password, string again, string email)
    {
        game.Do("type GameManager.account_register " + phone);
        game.Do("type GameManager.password_register " + password);
        game.Do("type GameManager.passwordagain_register " + again);
        game.Do("type GameManager.email_register " + email);
        game.Do("ButtonManager.Register");
    }

    [Fact]
    public void RegisterGivesEachFieldsTipThenStoresTheAccountOnce()
    {
        using var game = new Game();
        // The cases run in order on one screen, and each case gets one more field right than the
        // one before. So each tip comes from the next check: empty phone, 7 digits, empty
        // password, 7 characters, empty confirm, mismatch, then empty email.
        var cases = new[]
        {
            ("", "", "", "", "手机号不能为空"),
            ("1380013", "", "", "", "请输入11位手机号"),
            ("13800138000", "", "", "", "密码不能为空"),
            ("13800138000", "1234567", "", "", "密码需要大于等于8位"),
            ("13800138000", "12345678", "", "", "确认密码不能为空"),
            ("13800138000", "12345678", "12345679", "", "两次密码不一致"),
            ("13800138000", "12345678", "12345678", "", "邮箱不能为空"),
        };
        foreach (var (phone, password, again, email, tip) in cases)
        {
            Fill(game, phone, password, again, email);
            Assert.Equal(tip, game.Tip);
        }
        // A valid registration moves to the login screen and fills in the phone number there.
        game.Do("ButtonManager.ToLogin");
        game.Do("ButtonManager.ToRegister");
        Fill(game, "13800138000", "12345678", "12345678", "a@b.cn");
        Assert.Contains("canvas_login", game.Screens());
        Assert.Equal("13800138000", game.Gm.account_login.text);

        // Registering the same number a second time is refused with a tip, so the account is
        // stored only once.
        Fill(game, "13800138000", "12345678", "12345678", "a@b.cn");
        Assert.Equal("该手机号已注册", game.Tip);
    }

    /// <summary>
    /// Returns a fresh game with 13900139000 / secret123 registered, left on the login screen with
    /// the phone filled in.
    /// </summary>
    static Game Registered()
    {
        var game = new Game();
        game.Do("ButtonManager.ToLogin");
        game.Do("ButtonManager.ToRegister");
        Fill(game, "13900139000", "secret123", "secret123", "p@q.cn");
        return game;
    }

    [Fact]
    public void LoginChecksTheFieldsThenLoadsPropsLevelsAndRank()
    {
        using var game = Registered();
        // An empty phone, a 3-digit phone and an empty password each give their own tip. A wrong
        // password then gets the server's refusal, and the login screen stays.
        foreach (var (phone, password, tip) in new[] { ("", "x", "手机号不能为空"), ("139", "x", "您输入的手机号格式不正确"), ("13900139000", "", "密码不能为空") })
        {
            game.Do("type GameManager.account_login " + phone);
            game.Do("type GameManager.password_login " + password);
            game.Do("ButtonManager.Login");
            Assert.Equal(tip, game.Tip);
        }
        game.Do("type GameManager.password_login wrong-one");
        game.Do("ButtonManager.Login");
        Assert.Equal("账号或密码错误", game.Tip);
        Assert.Contains("canvas_login", game.Screens());

        // The server can't be reached: the tip asks for the network, and a retry without retyping logs in.
        string url = game.Token.theURL;
        // The login URL is pointed at localhost port 1, where nothing is expected to listen, so
        // the request fails. The load screen must not stay up.
        game.Token.theURL = "http://localhost:1";
        game.Do("type GameManager.password_login secret123");
        game.Do("ButtonManager.Login");
        Assert.Equal("请连接网络", game.Tip);
        Assert.DoesNotContain("canvas_load", game.Screens());
        game.Token.theURL = url;
        // GetToken.Login retries with the fields as typed, after the URL is put back.
        game.Do("GetToken.Login");
        game.Wait(0.1f);
        Assert.Contains("canvas_home", game.Screens());
        // A new account starts with one of each of the five props and shows rank 1.
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { game.Gm.prop1nub, game.Gm.prop2nub, game.Gm.prop3nub, game.Gm.prop4nub, game.Gm.prop5nub });
        Assert.Equal("当前排名：1", Engine.Scripts().OfType<RankManager>().Single().myrank.text);
    }

    [Fact]
    public void LoginShowsTheLevelsClearedOnTheServer()
    {
        using var game = Registered();
        // The saved password is checked not to be the plain text, both before and after login.
        Assert.NotEqual("secret123", PlayerPrefs.GetString("password", ""));
        game.Do("ButtonManager.Login");
        game.Wait(0.1f);
        Assert.NotEqual("secret123", PlayerPrefs.GetString("password", ""));
        // Uploads level 1 as cleared with 2 stars and value 21 through GetToken's update fields.
        // After a relaunch, OpenLogin logs the saved account in again and reads that progress
        // back.
        game.Token.updategk = 1;
        game.Token.updatestarlv = 2;
        game.Token.updategkvalue = 21;
        game.Do("GetToken.UpdateGuanka");

        game.Start();
        game.Do("GetToken.OpenLogin");
        game.Wait(0.1f);
        Assert.Contains("canvas_home", game.Screens());
        Assert.Equal(1, game.Token.currentoverlv);
        Assert.Equal(2, game.Token.starlv[0]);
        Assert.Equal(2, game.Gm.bestlv);
    }

    [Fact]
    public void OpenLoginWithoutASavedAccountShowsTheLoginScreen()
    {
        using var game = new Game();
        // With no saved account, OpenLogin falls back to the login screen.
        game.Do("GetToken.OpenLogin");
        Assert.Contains("canvas_login", game.Screens());
    }

    [Fact]
    public void DeviceLoginNeedsTheAgreementSwitchOnAndLoadsTheDevicesLevels()
    {
        using var game = new Game();
        // ToggleChange.OnClick flips the agreement switch. It is off here, so the device login
        // only gives a tip, and it is turned back on before LoginWithLevels.
        game.Do("ToggleChange.OnClick");
        game.Do("ButtonManager.OpenLogin");
        Assert.Equal("同意用户协议后才能登录", game.Tip);
        game.Do("ToggleChange.OnClick");
        game.LoginWithLevels(1);
        Assert.Contains("canvas_home", game.Screens());
        Assert.Equal("玩家1", game.Token.nickname);
        Assert.Equal(1, game.Token.currentoverlv);
    }

    [Fact]
    public void WeChatAdultIdIsRecordedThenLogsInStraightAway()
    {
        // The test treats this ID number as an adult's. The 1.5 s wait covers the WeChat login
        // before the home screen.
        using var game = new Game(weChat: "li", idNumber: "110101199001011234");
        game.Do("GetToken.WXLogin");
        game.Wait(1.5f);
        Assert.Contains("canvas_home", game.Screens());
        Assert.Equal("li", game.Token.nickname);

        // A relaunch with no ID number still logs straight in without canvas_fcm, because the
        // adult ID was recorded the first time.
        Phone.IdNumber = "";
        game.Start();
        game.Do("GetToken.WXLogin");
        game.Wait(0.1f);
        Assert.Contains("canvas_home", game.Screens());
        Assert.DoesNotContain("canvas_fcm", game.Screens());
    }

    [Fact]
    public void WeChatMinorIsStoppedAndThePopupClosesOrQuitsAsTheTypesSay()
    {
        // The test treats this ID number as a minor's, so canvas_fcm shows in place of the home
        // screen.
        using var game = new Game(weChat: "kid", idNumber: "110101201501011234");
        game.Do("GetToken.WXLogin");
        game.Wait(1.5f);
        Assert.Contains("canvas_fcm", game.Screens());
        Assert.DoesNotContain("canvas_home", game.Screens());
        Assert.Equal("防沉迷提示", game.Gm.canvas_fcm.transform.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        // With login type 1, FCM_Close only closes the popup.
        game.Do("ButtonManager.FCM_Close");
        Assert.DoesNotContain("canvas_fcm", game.Screens());
        Assert.False(Engine.QuitRequested);

        // With login type 0 and no ID number, the popup also only closes. Once a minor's ID is set
        // in that mode, FCM_Close requests quit.
        Phone.LoginType = 0;
        Phone.IdNumber = "";
        game.Do("GetToken.WXLogin");
        game.Wait(1.5f);
        Assert.Contains("canvas_fcm", game.Screens());
        game.Do("ButtonManager.FCM_Close");
        Assert.DoesNotContain("canvas_fcm", game.Screens());

        Phone.IdNumber = "110101201501011234";
        game.Do("GetToken.WXLogin");
        game.Wait(1.5f);
        game.Do("ButtonManager.FCM_Close");
        Assert.True(Engine.QuitRequested);
        Assert.DoesNotContain("canvas_home", game.Screens());
    }

    [Fact]
    public void WithoutWeChatTheTipAsksToInstallIt()
    {
        using var game = new Game();
        // Game's default WeChat setting "none" stands for a phone without WeChat.
        game.Do("GetToken.WXLogin");
        Assert.Equal("请安装微信", game.Tip);
    }

    [Fact]
    public void VisitorModeLogsInAsThisDevicesVisitor()
    {
        // Login type 0 is the visitor mode. Once the splash has passed, the device logs in by
        // itself with a visitor nickname.
        using var game = new Game(loginType: 0);
        game.PastSplash();
        Assert.Contains("canvas_home", game.Screens());
        Assert.StartsWith("游客", game.Token.nickname);
    }

    [Fact]
    public void SwitchAccountClearsTheSavedAccount()
    {
        using var game = Registered();
        // QuitLogin from the set-up screen leaves canvas_enter as the only screen and clears the
        // saved phone.
        game.Do("ButtonManager.Login");
        game.Do("ButtonManager.ToSetUp");
        game.Do("ButtonManager.QuitLogin");
        Assert.Equal(new[] { "canvas_enter" }, game.Screens());
        Assert.Equal("", PlayerPrefs.GetString("userphone", ""));
    }

    [Fact]
    public void GuideDoneIsRecordedOnTheServer()
    {
        using var game = new Game();
        // A new device user's guide flag starts at 0. UpdateXinShou stores 1 locally, and after a
        // relaunch the login reads 1 back.
        game.Do("ButtonManager.OpenLogin");
        game.Wait(0.1f);
        Assert.Equal(0, game.Token.isxinshou);
        game.Do("GetToken.UpdateXinShou");
        Assert.Equal(1, PlayerPrefs.GetInt("isxinshou", 0));
        game.Start();
        game.Do("ButtonManager.OpenLogin");
        game.Wait(0.1f);
        Assert.Equal(1, game.Token.isxinshou);
    }
}
