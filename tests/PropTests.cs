using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// Props in a level, the reward video for a prop, the banner.
public class PropTests
{
    /// <summary>
    /// Queries the server as this phone's device user, the same identity LoginWithLevels logs in
    /// with. Returns each prop's amount in mlist order.
    /// </summary>
    static int[] ServerProps(Game game) =>
        new Client(game.Server, Phone.AndroidId).Get("/api/sjscore/getUserbasic")["data"]["mlist"].Select(p => (int)p["amount"]).ToArray();

    [Fact]
    public void EachPropSpendsOneOnScreenAndOnTheServerAndNothingWithNoneLeft()
    {
        using var game = new Game();
        game.StartLevel(21);
        var camera = game.Aim.GetComponent<Camera>();
        var play = game.Scene.Get<PlayControl>();
        float wind = play.windstr;
        // Each mirror prop narrows the camera's field of view. Level 21 is used so that WindSlow
        // has wind to cut, by 0.3 but not below 0.
        foreach (var (prop, zoom) in new[] { ("TowMirror", 50), ("FourMirror", 40), ("EightMirror", 20) })
        {
            game.Do("ButtonManager." + prop);
            Assert.Equal(zoom, camera.fieldOfView);
        }
        game.Do("ButtonManager.WindSlow");
        Assert.Equal(System.Math.Max(0, wind - 0.3f), play.windstr, 3);
        game.Do("ButtonManager.UseScoreBuff");
        Assert.True(game.Gm.scorebuff.activeSelf);
        // Each prop started at one, so after one use of each, all five read 0 on screen and on the
        // server.
        Assert.Equal(new[] { "0", "0", "0", "0", "0" }, new[] { game.Gm.prop1, game.Gm.prop2, game.Gm.prop3, game.Gm.prop4, game.Gm.prop5 }.Select(t => t.text));
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, ServerProps(game));

        // The score buff is spent on the next shot: a shot 1.5 off centre still scores 10, and the
        // buff goes away.
        game.ShootAt(() => game.Target.transform.position + new Vector3(1.5f, 0, 0));
        Assert.Equal("10/", game.Gm.text_score.text.Substring(0, 3));
        Assert.False(game.Gm.scorebuff.activeSelf);

        // With none left, each prop only sets propptype 5 to 9 for a reward video. The view stays
        // at 60, no buff shows, and the server amounts do not change.
        foreach (var (prop, type) in new[] { ("TowMirror", 5), ("FourMirror", 6), ("EightMirror", 7), ("WindSlow", 8), ("UseScoreBuff", 9) })
        {
            game.Do("ButtonManager." + prop);
            Assert.Equal(type, game.Token.propptype);
        }
        Assert.Equal(60, camera.fieldOfView);
        Assert.False(game.Gm.scorebuff.activeSelf);
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, ServerProps(game));
    }

    [Fact]
    public void TheBannerShowsThroughTheActivityAndItsExposureIsRecorded()
    {
        using var game = new Game();
        // Logs in with no levels cleared so that the banner runs for the device user.
        game.LoginWithLevels();
        game.Do("BannerExample.LoadAndShowBanner");
        game.Wait(0.1f);
        Assert.Single(Phone.Activity.ContentViews);
        // The exposure report is expected as a Debug line with code 200 that carries a uuid.
        Assert.Contains(Debug.Lines, l => l.StartsWith("记录广告{\"code\":200") && l.Contains("uuid"));
        game.Do("BannerExample.CloseBannerAdView");
        Assert.Empty(Phone.Activity.ContentViews);
    }

    [Fact]
    public void TheRewardVideoGivesThePropWithNoneLeftAndItsCloseIsRecorded()
    {
        using var game = new Game();
        game.StartLevel(1);
        game.Do("BannerExample.LoadAndShowBanner");
        // The first TowMirror spends the only one. The second picks prop type 5, so the video,
        // given 2.5 s, brings prop 1 back to 1 on screen and on the server.
        game.Do("ButtonManager.TowMirror");
        game.Do("ButtonManager.TowMirror");
        game.Do("RewardVideo.ShowRewardVideoAd");
        game.Wait(2.5f);
        Assert.Equal("1", game.Gm.prop1.text);
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, ServerProps(game));
        Assert.Contains(Debug.Lines, l => l.StartsWith("关闭广告{\"code\":200"));
    }
}
