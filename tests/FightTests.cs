using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// Duels against the computer and another player, cancelling, again, running out of time, the app
// sent to the background, and the rank list.
public class FightTests
{
    /// <summary>
    /// Leaves the game just after the named duel button is pressed; each caller disposes it with
    /// using.
    /// </summary>
    static Game Matching(string duel)
    {
        var game = new Game();
        game.LoginWithLevels();
        game.Do("ButtonManager." + duel);
        return game;
    }

    // The ring of CountScore a point at this distance from the centre lies in.
    static int Points(float distance) => 10 - Host.Scene.Rings.TakeWhile(r => distance >= r).Count();

    [Theory]
    [InlineData("FixFight")]
    [InlineData("MoveFight")]
    [InlineData("RotateFight")]
    public void DuelAgainstTheComputerIsWonAndGivesThePrize(string duel)
    {
        using var game = Matching(duel);
        Assert.Contains("canvas_match", game.Screens());
        game.Wait(5);
        Assert.Contains("canvas_matchsuccess", game.Screens());
        Assert.Matches("^15[0-9]{9}$", game.Fight.foenickname.text);
        Assert.Equal(game.Token.nickname, game.Fight.mynickname.text);
        game.Wait(5.1f);
        Assert.Contains("canvas_fight", game.Screens());
        Assert.Equal("第1回合", game.Fight.round.text);

        game.PlayDuel();
        game.Wait(0.1f);
        Assert.Contains("canvas_fightover", game.Screens());
        Assert.Equal(new[] { "40", "40", "40" }, new[] { game.Fight.round1_my, game.Fight.round2_my, game.Fight.round3_my }.Select(t => t.text));
        Assert.True(game.Fight.mystar1.activeSelf && game.Fight.mystar2.activeSelf && !game.Fight.foestar1.activeSelf);
        Assert.True(game.Fight.youwin.activeSelf && !game.Fight.youlose.activeSelf);
        int prize = game.Token.propptype;
        Assert.InRange(prize, 5, 9);
        Assert.True(game.Fight.reward.activeSelf);
        var rewards = new[] { game.Fight.reward1, game.Fight.reward2, game.Fight.reward3, game.Fight.reward4, game.Fight.reward5 };
        // Only the slot for the prize type is lit: reward1 stands for type 5 and reward5 for type
        // 9, so a prize of 7 expects false, false, true, false, false.
        Assert.Equal(Enumerable.Range(5, 5).Select(t => t == prize), rewards.Select(r => r.activeSelf));
        // Each prop starts at 1 on the server and Prize adds one to the type won, so its count
        // reads 2.
        Assert.Equal("2", new[] { game.Gm.prop1, game.Gm.prop2, game.Gm.prop3, game.Gm.prop4, game.Gm.prop5 }[prize - 5].text);
    }

    [Fact]
    public void ARoundOutOfTimeSendsTheMissingArrowsAsNothingAndTheComputersArrowsScoreWhereTheyLand()
    {
        using var game = Matching("FixFight");
        game.Wait(10 + 44);
        var arrows = Engine.Scripts().OfType<ButtleFoe>().ToList();
        Assert.Equal(4, arrows.Count);
        // Each arrow scores by its distance from the centre in the x-y plane; the var pattern
        // always matches and only names the vector, so the 0 branch is never taken.
        int landed = arrows.Sum(a => Points(new Vector2(a.transform.localPosition.x, a.transform.localPosition.y) is var p ? Mathf.Sqrt(p.x * p.x + p.y * p.y) : 0));
        Assert.Equal(landed.ToString(), game.Fight.score_foe.text);
        // Nothing is sent while the round still runs; the four lines with code 200 that follow are
        // the missing arrows, sent once it ends.
        Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("提交对战进度"));

        game.Wait(4);
        Assert.Equal(4, Debug.Lines.Count(l => l.StartsWith("提交对战进度{\"code\":200")));
        game.Wait(10);
        Assert.Equal("第2回合", game.Fight.round.text);
        Assert.Equal("0", game.Fight.score_my.text);
        // The foe's first star is lit exactly when the computer's arrows scored above the player's
        // zero.
        Assert.Equal(landed > 0, game.Fight.foestar1.activeSelf);
        game.Wait(10);
        Assert.Equal("第2回合", game.Fight.round.text);
        Assert.Equal(4, Debug.Lines.Count(l => l.StartsWith("提交对战进度")));
    }

    [Fact]
    public void AfterARoundRunsOutTheNextStillWaitsForTheOtherPlayersArrows()
    {
        using var game = Matching("FixFight");
        var other = new Client(game.Server, "other-phone");
        // Whichever side asks second joins the other's room, since the server hands a newcomer any
        // guest-less room of the same difficulty whose owner asked within the last three seconds.
        string room = (string)other.Post("/api/sjscore/entermatching", ("roomcode", ""), ("difficulty", "1"))["data"]["roomcode"];
        void Arrows(int round)
        {
            for (int i = 0; i < 4; i++)
                other.Post("/api/sjscore/updatePvpUsetInfo", ("roomcode", room), ("lunshu", round.ToString()), ("difficulty", "1"),
                    ("fenshu", "5"), ("x", "0.27"), ("y", "0"), ("z", "-70"), ("state", "False"));
        }
        game.Wait(7.5f);
        Assert.True(game.Fight.isinfight);
        Arrows(1);
        game.Wait(60);
        Assert.Equal("第2回合", game.Fight.round.text);
        for (int i = 0; i < 4; i++) game.ShootAt(() => game.Target.transform.position);
        game.Wait(10);
        // Round 2 stays open after the player's four arrows because the other player has not yet
        // shot in it.
        Assert.Equal("第2回合", game.Fight.round.text);
        Arrows(2);
        game.Wait(25);
        Assert.Equal("第3回合", game.Fight.round.text);
    }

    [Fact]
    public void DuelAgainstAnotherPlayerReplaysTheirArrowsAndTakesTheServersResult()
    {
        using var game = Matching("FixFight");
        game.Wait(12);
        game.Do("ButtonManager.ExitNowGame");
        game.Do("ButtonManager.IsExitGame");
        Assert.Contains("canvas_home", game.Screens());

        game.Do("ButtonManager.FixFight");
        var other = new Client(game.Server, "other-phone");
        var joined = other.Post("/api/sjscore/entermatching", ("roomcode", ""), ("difficulty", "1"))["data"];
        // Status 1 means an opponent was found; the server answers 2 while the room has no
        // opponent.
        Assert.Equal(1, (int)joined["status"]);
        string room = (string)joined["roomcode"];
        game.Wait(1.5f);
        Assert.Contains("canvas_matchsuccess", game.Screens());
        // The server names a new user 玩家 plus the count of users before it plus one, so the second
        // user created is 玩家2.
        Assert.Equal("玩家2", game.Fight.foenickname.text);

        // The other player shoots every four seconds of each round: three fives and a miss; then it
        // reports all shot.
        int sent = 0, replayed = 0;
        float next = 0;
        game.Tick = () =>
        {
            replayed = Math.Max(replayed, Engine.Scripts().OfType<ButtleFoe>().Count());
            // The character after the first is the round digit: "第2回合"[1] is '2', giving 2; before
            // the fight the text is empty and the round is 0.
            int round = game.Fight.round.text == "" ? 0 : game.Fight.round.text[1] - '0';
            // Posts are capped at four per round reached, plus one in round 3: at most 8 by the
            // end of round 2 and 13 in all, the last being the done report.
            if (!game.Fight.isinfight || Engine.Now < next || sent >= 4 * round + (round == 3 ? 1 : 0)) return;
            // Every fourth post (sent 3, 7 and 11) misses with 0, so each round totals three
            // fives, 15; post 12 is the round-3 report with state True.
            bool last = sent == 12, miss = sent % 4 == 3;
            other.Post("/api/sjscore/updatePvpUsetInfo", ("roomcode", room), ("lunshu", round.ToString()), ("difficulty", "1"),
                ("fenshu", last || miss ? "0" : "5"), ("x", last ? "0" : miss ? "1.5" : "0.27"), ("y", "0"), ("z", last ? "0" : miss ? "1000" : "-70"), ("state", last ? "True" : "False"));
            sent++;
            next = Engine.Now + 4;
        };
        game.PlayDuel();
        game.Wait(0.1f);
        Assert.Equal(4, replayed);
        Assert.Equal(new[] { "15", "15", "15" }, new[] { game.Fight.round1_foe, game.Fight.round2_foe, game.Fight.round3_foe }.Select(t => t.text));
        for (int round = 1; round <= 3; round++)
        {
            var mine = other.Get("/api/sjscore/getPvpResult", ("roomcode", room), ("difficulty", "1"), ("lunshu", round.ToString()))["data"];
            // From the other player's side the result is 2, a loss, and the game's arrows in each
            // round add up to 40.
            Assert.Equal(2, (int)mine["status"]);
            Assert.Equal(40, mine["mlist"].Sum(a => (int)a["fenshu"]));
        }
        Assert.True(game.Fight.youwin.activeSelf && !game.Fight.youlose.activeSelf);
        Assert.True(game.Fight.reward.activeSelf);
        var rewards = new[] { game.Fight.reward1, game.Fight.reward2, game.Fight.reward3, game.Fight.reward4, game.Fight.reward5 };
        int prize = Array.FindIndex(rewards, r => r.activeSelf);
        Assert.Equal("2", new[] { game.Gm.prop1, game.Gm.prop2, game.Gm.prop3, game.Gm.prop4, game.Gm.prop5 }[prize].text);
        Assert.Single(rewards, r => r.activeSelf);
    }

    [Fact]
    public void CancelMatchingClosesItRemovesTheTargetAndDropsTheRoom()
    {
        using var game = Matching("RotateFight");
        game.Do("ButtonManager.CancelMatch");
        Assert.DoesNotContain("canvas_match", game.Screens());
        Assert.Null(game.Target);
        var other = new Client(game.Server, "other-phone");
        // After cancelling, the room is gone, so another phone at difficulty 3 opens a new room
        // and waits, with status 2.
        Assert.Equal(2, (int)other.Post("/api/sjscore/entermatching", ("roomcode", ""), ("difficulty", "3"))["data"]["status"]);
        game.Wait(6);
        Assert.DoesNotContain("canvas_matchsuccess", game.Screens());
    }

    [Fact]
    public void AfterADuelRunsOutFightAgainStartsANewOneOfTheSameKind()
    {
        using var game = Matching("RotateFight");
        game.Wait(200);
        Assert.Contains("canvas_fightover", game.Screens());
        Assert.False(game.Fight.youwin.activeSelf);
        game.Do("ButtonManager.FightAgain");
        Assert.Contains("canvas_match", game.Screens());
        Assert.IsType<TargetRotate>(game.Target.GetComponent<MonoBehaviour>());
        game.Wait(10.1f);
        Assert.Contains("canvas_fight", game.Screens());
        Assert.Equal("第1回合", game.Fight.round.text);
        Assert.Equal("0/4", game.Fight.shot_my.text);
        Assert.Equal("0/4", game.Fight.shot_foe.text);
    }

    [Fact]
    public void SendingTheAppToTheBackgroundAbandonsTheDuel()
    {
        using var game = Matching("FixFight");
        game.Wait(10.5f);
        Assert.True(game.Fight.isinfight);
        game.Do("pause");
        game.Do("resume");
        Assert.Contains("canvas_home", game.Screens());
        Assert.DoesNotContain("canvas_fight", game.Screens());
        Assert.False(game.Fight.isinfight);
        Assert.Null(game.Target);
    }

    [Fact]
    public void RankListShowsTheServersOrderHidesUnusedRowsAndOwnPlace()
    {
        using var game = new Game();
        // Three other phones clear 1, 3 and 2 levels at 3 stars each; the server ranks by level
        // count, then by star sum, so p2's user, 玩家2, comes first with 9 stars.
        foreach (var (phone, levels) in new[] { ("p1", 1), ("p2", 3), ("p3", 2) })
        {
            var player = new Client(game.Server, phone);
            for (int gk = 1; gk <= levels; gk++)
                player.Post("/api/sjscore/updateguanka", ("gk", gk.ToString()), ("starlv", "3"), ("gkvalue", "30"));
        }
        game.LoginWithLevels();
        game.Do("ButtonManager.ToRank");
        var rank = game.Scene.Get<RankManager>();
        Assert.Equal(new[] { "玩家2", "玩家3", "玩家1", "玩家4" }, rank.username.Take(4).Select(t => t.text));
        Assert.Equal("通关数：3", rank.through[0].text);
        Assert.Equal("9", rank.starnub[0].text);
        Assert.Equal(new[] { true, true, true, true, false, false, false, false, false, false },
            Enumerable.Range(0, 10).Select(i => rank.rank.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal("当前排名：4", rank.myrank.text);
        game.Do("ButtonManager.CloseRank");
        Assert.DoesNotContain("canvas_rank", game.Screens());
    }
}
