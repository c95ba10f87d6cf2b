/*
 * Tests drive a simulated game through its first start-up. Each test builds a fresh Game, moves
 * time on with Wait or PastSplash, and fires button handlers by name through Do. It then checks
 * the open canvases, the tip text, the debug log lines and engine flags.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// Start, first-run agreements, settings screens, no network, quit.
public class StartTests
{
    [Fact]
    public void StartShowsEnterThenSplashThenTheAgreementOnAFirstRun()
    {
        using var game = new Game();
        // With the default arguments, the token URL must come from the simulated server, and the
        // player is not a visitor.
        Assert.Equal(game.Server.Url, game.Token.theURL);
        Assert.False(game.Gm.isvisitor);
        Assert.Equal(new[] { "canvas_enter" }, game.Screens());
        // At 1.6 seconds the splash ad has shown but the privacy screen has not. It opens only
        // after 3.4 more seconds, 5.0 in total.
        game.Wait(1.6f);
        Assert.Equal("draw3", game.Scene.Get<PlayControl>().readtoshot.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Contains("[ad] splash shown: " + Constants.splashPosId, Debug.Lines);
        Assert.DoesNotContain("canvas_privacyclause_open", game.Screens());
        game.Wait(3.4f);
        Assert.Contains("canvas_privacyclause_open", game.Screens());
    }

    [Fact]
    public void VisitorModeComesFromTheActivity()
    {
        // Passing loginType 0 is what turns visitor mode on, against the default checked in the
        // first test.
        using var game = new Game(loginType: 0);
        Assert.True(game.Gm.isvisitor);
    }

    [Fact]
    public void AgreementsNeedTheTickAndAreAskedOnce()
    {
        using var game = new Game();
        game.PastSplash();
        // Iknow with the toggle unticked only sets the tip. Each tick and Iknow pair then moves
        // one screen on: privacy, user agreement, enter.
        game.Do("ButtonManager.Iknow");
        Assert.Equal("同意协议才可继续使用", game.Tip);
        game.Do("TheToggle.Onclick");
        game.Do("ButtonManager.Iknow");
        Assert.Contains("canvas_useragreement_open", game.Screens());
        game.Do("TheToggle.Onclick");
        game.Do("ButtonManager.Iknow");
        Assert.Equal(new[] { "canvas_enter" }, game.Screens());

        // A second Start on the same game skips the agreement, so the answer is kept across
        // starts.
        game.Start();
        game.PastSplash();
        Assert.DoesNotContain("canvas_privacyclause_open", game.Screens());
        Assert.Equal("请安装微信", game.Tip);
    }

    [Fact]
    public void SettingsScreensSwitchAndClosingAnAgreementNeedsTheTick()
    {
        using var game = new Game();
        game.Do("ButtonManager.ToSetUp");
        Assert.Contains("canvas_setup", game.Screens());
        game.Do("ButtonManager.ToAboutUs");
        Assert.Contains("canvas_aboutus", game.Screens());
        game.Do("ButtonManager.ToSetUp");
        game.Do("ButtonManager.ToPrivacyclause");
        // Closing an agreement shows a tip and stays open until the toggle is clicked, then
        // returns to setup.
        game.Do("ButtonManager.ClosePrivacy");
        Assert.Equal("同意协议后才能继续使用", game.Tip);
        game.Do("TheToggle.Onclick");
        game.Do("ButtonManager.ClosePrivacy");
        Assert.Contains("canvas_setup", game.Screens());
        game.Do("ButtonManager.ToUserAgreement");
        game.Do("TheToggle.Onclick");
        game.Do("ButtonManager.CloseUserAgreement");
        Assert.Contains("canvas_setup", game.Screens());
        game.Do("ButtonManager.LevelToHome");
        Assert.Contains("canvas_home", game.Screens());
        Assert.DoesNotContain("canvas_setup", game.Screens());
    }

    [Fact]
    public void WithoutNetworkTheTipAsksForIt()
    {
        using var game = new Game();
        // Network is turned off after the game is built, and waiting 1.5 seconds is enough for the
        // check to set the tip.
        Phone.Network = false;
        game.Wait(1.5f);
        Assert.Equal("请连接网络", game.Tip);
    }

    [Fact]
    public void RefuseQuitsTheGame()
    {
        using var game = new Game();
        game.Do("ButtonManager.Refuse");
        Assert.True(Engine.QuitRequested);
    }
}
