using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level select, playing a level, moving targets, the level buttons and props.
public class LevelTests
{
    /// <summary>
    /// Reports whether the given child of a level button is active. The assertions below expect
    /// child stars−1 to show on a cleared level and child 4 to show on a locked one.
    /// </summary>
    static bool On(GameObject button, int child) => button.transform.GetChild(child).gameObject.activeSelf;

    [Fact]
    public void LevelSelectShowsTheServersStarsOpensTheNextAndPagesWithinOneToSix()
    {
        using var game = new Game();
        // Level 1 is cleared with 2 stars and level 2 with 3. That makes level 3 the next open
        // level and level 4 the first locked one.
        game.LoginWithLevels(2, 3);
        game.Do("ButtonManager.ToChooseLevel");
        var buttons = game.Scene.Get<LevelManager>().button_level;
        // Level 1's 2 stars should light child 1, with neither child 0 nor the lock child 4
        // showing. Level 2's 3 stars map to child 2.
        Assert.True(On(buttons[0], 1) && !On(buttons[0], 0) && !On(buttons[0], 4));
        Assert.True(On(buttons[1], 2) && !On(buttons[1], 4));
        // Level 3 is open but not yet cleared, so it shows neither a star child nor the lock.
        Assert.True(!On(buttons[2], 0) && !On(buttons[2], 4));
        Assert.True(On(buttons[3], 4));
        // Six presses from page 1 must stop at page 6, so the last press checks the upper bound.
        // Pages hold 28 levels, so page 6 starts at 5 × 28 + 1 = 141, which is locked.
        for (int i = 0; i < 6; i++) game.Do("ButtonManager.PageDown");
        Assert.Equal(6, game.Gm.nowlevelpage);
        Assert.Equal("141", buttons[0].transform.GetChild(3).GetComponent<Text>().text);
        Assert.True(On(buttons[0], 4));
        // Six PageUp presses from page 6 likewise stop at page 1.
        for (int i = 0; i < 6; i++) game.Do("ButtonManager.PageUp");
        Assert.Equal(1, game.Gm.nowlevelpage);
        game.Do("ButtonManager.LevelToHome");
        Assert.Contains("canvas_home", game.Screens());
    }

    [Fact]
    public void ALockedLevelIsRefusedAndAnOpenOneStartsWithItsTarget()
    {
        using var game = new Game();
        game.LoginWithLevels(1);
        game.Do("ButtonManager.ToChooseLevel");
        // With only level 1 cleared, level 3 is past the open one and gets a tip instead of
        // starting. Level 2 does start.
        game.Do("button_level3/LevelButtonEvent.OnClick");
        Assert.Equal("关卡尚未解锁", game.Tip);
        game.Do("button_level2/LevelButtonEvent.OnClick");
        Assert.Contains("canvas_game", game.Screens());
        Assert.Equal("第2关", game.Gm.text_level.text);
        // The info text starts at 0/3 before any of the three arrows is shot. The level has no
        // wind and one of prop 1, and its Target component sits at the scene's first slot.
        Assert.Equal("0/3", game.Gm.text_levelInfor.text);
        Assert.Equal("无风力", game.Gm.text_wind.text);
        Assert.Equal("1", game.Gm.prop1.text);
        Assert.NotNull(game.Target.GetComponent<Target>());
        Assert.Equal(Host.Scene.Slots[0], game.Target.transform.position);
    }

    /// <summary>
    /// Returns a fresh game already inside level 1. The caller owns it and disposes it with using.
    /// </summary>
    static Game AtLevelOne()
    {
        var game = new Game();
        game.StartLevel(1);
        return game;
    }

    [Fact]
    public void CentredShotsScoreTenAndClearTheLevelWithThreeStarsOnTheServer()
    {
        using var game = AtLevelOne();
        game.ShootAt(() => game.Target.transform.position);
        // A centred hit scores 10. The right-hand number moves from 15 to 20 once 15 is reached
        // (see the next test), so it reads as the next star mark.
        Assert.Equal("10/15", game.Gm.text_score.text);
        Assert.False(game.Gm.star1.activeSelf);
        game.ShootAt(() => game.Target.transform.position);
        // At 20 points the second star shows but not the third.
        Assert.True(game.Gm.star2.activeSelf && !game.Gm.star3.activeSelf);
        game.ShootAt(() => game.Target.transform.position);
        Assert.Contains("canvas_gamesuccess", game.Screens());
        Assert.True(Enumerable.Range(1, 3).All(i => game.Gm.canvas_gamesuccess.transform.GetChild(i).gameObject.activeSelf));
        // The clear reaches GetToken from the server: level 1 counts as cleared with 3 stars, and
        // bestlv moves on to 2.
        Assert.Equal(1, game.Token.currentoverlv);
        Assert.Equal(3, game.Token.starlv[0]);
        Assert.Equal(2, game.Gm.bestlv);
    }

    [Fact]
    public void ScoreEqualToTheOneStarMarkPassesAndOffTheBoardScoresNothing()
    {
        using var game = AtLevelOne();
        game.ShootAt(() => game.Target.transform.position);
        // A shot 0.27 off centre adds 5 for exactly 15, the one-star mark. The shot 1.5 off adds
        // nothing, and the level still passes with one star only.
        game.ShootAt(() => game.Target.transform.position + new Vector3(0.27f, 0, 0));
        Assert.Equal("15/20", game.Gm.text_score.text);
        game.ShootAt(() => game.Target.transform.position + new Vector3(1.5f, 0, 0));
        Assert.Contains("canvas_gamesuccess", game.Screens());
        Assert.True(game.Gm.canvas_gamesuccess.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(game.Gm.canvas_gamesuccess.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(1, game.Token.starlv[0]);
    }

    [Fact]
    public void MissingEveryArrowEndsInGameOver()
    {
        using var game = AtLevelOne();
        // A point 2 units to the side misses the board. Three such shots end in canvas_gaemover,
        // and nothing is counted as cleared.
        for (int i = 0; i < 3; i++) game.ShootAt(() => game.Target.transform.position + new Vector3(2, 0, 0));
        Assert.Contains("canvas_gaemover", game.Screens());
        Assert.Equal(0, game.Token.currentoverlv);
    }

    [Fact]
    public void TheWindCarriesTheArrow()
    {
        using var game = new Game();
        // The tests use level 21 as a level with wind, and windstr must lie between 0.1 and 1.
        game.StartLevel(21);
        var play = game.Scene.Get<PlayControl>();
        Assert.InRange(play.windstr, 0.1f, 1f);
        Assert.NotEqual("无风力", game.Gm.text_wind.text);
        // winddir indexes the same nine-entry table that PlayDuel uses: 0 for none, then up,
        // up-right, right and on clockwise. The shot aims at the centre without allowing for wind,
        // so arrow_myX/Y is the drift, which must point within about 18° of the wind (cos > 0.95).
        int dir = play.winddir;
        game.ShootAt(() => game.Target.transform.position);
        Vector3 drift = new Vector3(game.Gm.arrow_myX, game.Gm.arrow_myY, 0);
        Vector3 expected = new[] { Vector3.zero, new Vector3(0, 1), new Vector3(1, 1), new Vector3(1, 0), new Vector3(1, -1),
            new Vector3(0, -1), new Vector3(-1, -1), new Vector3(-1, 0), new Vector3(-1, 1) }[dir];
        Assert.True(drift.magnitude > 0.01f);
        Assert.True(Vector3.Dot(drift.normalized, expected.normalized) > 0.95f);
    }

    [Theory]
    [InlineData(11, typeof(TargetRotate))]
    [InlineData(13, typeof(TargetUD))]
    [InlineData(14, typeof(TargetLR))]
    public void MovingTargetsMoveAndCanBeHit(int level, System.Type kind)
    {
        using var game = new Game();
        game.StartLevel(level);
        var target = game.Target;
        Assert.IsType(kind, target.GetComponent<MonoBehaviour>());
        var (position, rotation) = (target.transform.position, target.transform.rotation);
        game.Wait(0.5f);
        // Comparing both the position and the rotated right axis covers sliding targets as well as
        // turning ones.
        Assert.True(target.transform.position != position || target.transform.rotation * Vector3.right != rotation * Vector3.right);
        // The lambda reads the target afresh every frame, so ShootAt can lead the moving target
        // and time the shot after a turn. A centred 10 is still expected.
        game.ShootAt(() => target.transform.position);
        Assert.StartsWith("10/", game.Gm.text_score.text);
    }

    [Fact]
    public void NextAgainPreviousAndBackStartTheChosenLevelAfresh()
    {
        using var game = AtLevelOne();
        // Three centred shots clear level 1. PlayNext must then open level 2 with its counters
        // reset and the success screen gone.
        for (int i = 0; i < 3; i++) game.ShootAt(() => game.Target.transform.position);
        game.Do("ButtonManager.PlayNext");
        Assert.Equal("第2关", game.Gm.text_level.text);
        Assert.Equal("0/3", game.Gm.text_levelInfor.text);
        Assert.DoesNotContain("canvas_gamesuccess", game.Screens());
        for (int i = 0; i < 3; i++) game.ShootAt(() => game.Target.transform.position + new Vector3(2, 0, 0));
        // After three misses on level 2, PlayAgain restarts the same level with the arrows and
        // score cleared.
        game.Do("ButtonManager.PlayAgain");
        Assert.Equal("第2关", game.Gm.text_level.text);
        Assert.Equal("0/3", game.Gm.text_levelInfor.text);
        Assert.Equal("0/15", game.Gm.text_score.text);
        // PlayUp goes back one level. From level 1 a second PlayUp stays on level 1, yet still
        // restarts it and hides game over.
        game.Do("ButtonManager.PlayUp");
        Assert.Equal("第1关", game.Gm.text_level.text);
        for (int i = 0; i < 3; i++) game.ShootAt(() => game.Target.transform.position + new Vector3(2, 0, 0));
        game.Do("ButtonManager.PlayUp");
        Assert.Equal("第1关", game.Gm.text_level.text);
        Assert.Equal("0/3", game.Gm.text_levelInfor.text);
        Assert.DoesNotContain("canvas_gaemover", game.Screens());
        // BackLevel shows the level select without the game canvas. The target is checked only
        // after a short wait.
        game.Do("ButtonManager.BackLevel");
        Assert.Contains("canvas_level", game.Screens());
        Assert.DoesNotContain("canvas_game", game.Screens());
        game.Wait(0.1f);
        Assert.Null(game.Target);
    }

    [Fact]
    public void PastTheLastLevelTheTipSaysSo()
    {
        using var game = new Game();
        // Level 150 is the last one: PlayNext gives a tip, and lv stays at 150.
        game.StartLevel(150);
        Assert.Equal("第150关", game.Gm.text_level.text);
        game.Do("ButtonManager.PlayNext");
        Assert.Equal("已达到当前最高关卡", game.Tip);
        Assert.Equal(150, game.Gm.lv);
    }

    [Fact]
    public void LeavingAGameAsksFirst()
    {
        using var game = AtLevelOne();
        // ExitNowGame only opens a confirm screen. NotExitGame keeps the game, while IsExitGame
        // leaves canvas_level as the only screen and removes the target.
        game.Do("ButtonManager.ExitNowGame");
        Assert.Contains("canvas_isEixt", game.Screens());
        game.Do("ButtonManager.NotExitGame");
        Assert.DoesNotContain("canvas_isEixt", game.Screens());
        Assert.Contains("canvas_game", game.Screens());
        game.Do("ButtonManager.ExitNowGame");
        game.Do("ButtonManager.IsExitGame");
        Assert.Equal(new[] { "canvas_level" }, game.Screens());
        Assert.Null(game.Target);
    }
}
