/*
 * Drives a game to its end and checks the game-over screen: the score text, the total of height
 * times 100 points, the saved highscore, and how a nickname typed on the on-screen keyboard is
 * answered and posted to the online leaderboard. PlayToTheEnd is shared by the first two tests and
 * leaves the keyboard open, so each test types a name next and runs a frame or two for the reply.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : Play
{
    /// <summary>A played game: the mouse jumps up off the first cog, then waits for the smog to end it.</summary>
    static PlayerScript PlayToTheEnd()
    {
        // The log is cleared first so the keyboard line awaited below can only come from this
        // game.
        Engine.log.Clear();
        PlayerScript player = Game();
        Transform mouse = player.transform;
        Assert.True(Until(() => mouse.parent != null, 6));
        // Off at the right side of the cog, where its spin points up.
        Assert.True(Until(() => mouse.position.x > mouse.parent.position.x + 2, 1));
        Engine.Click(240, 160);
        Assert.True(Until(() => Engine.log.Contains("keyboard open: Nobody"), 60));
        return player;
    }

    [Fact]
    public void HighScoreIsNamedAndSentOnline()
    {
        int height = PlayToTheEnd().score;
        Assert.True(height > 0);
        Assert.Equal(height + " m.", Text("Score"));
        Assert.Equal("Total: " + height * 100 + " points!", Text("TotalScore"));
        Assert.Equal("That's a HIGHSCORE!", Text("Wisdom"));
        Assert.Equal(height * 100, PlayerPrefs.GetInt("Highscore"));
        Engine.Type("Ann");
        Engine.Run(0.04f);
        Assert.Equal("Well done!", Text("Wisdom"));
        // Showing the board writes its entries to the log, where the typed name and the points are
        // looked for.
        GeosophicSDK.ShowLeaderboard(0);
        Assert.Contains("  Ann " + height * 100, Engine.log);
    }

    [Fact]
    public void NicknameRepliesAreShown()
    {
        // Posting a score under this name first makes it taken, so typing it again gets the in-use
        // reply and the keyboard reopens with a suggested name.
        GeosophicSDK.PostScore("Bob", 1);
        PlayToTheEnd();
        Engine.Type("Bob");
        Engine.Run(0.04f);
        Assert.Equal("Nickname already in use!\nPlease choose a different one...", Text("Wisdom"));
        Assert.Contains("keyboard open: Bob1", Engine.log);

        // With the leaderboard SDK marked offline the next name can't be sent, which gives the
        // try-again-later reply.
        GeosophicSDK.offline = true;
        Engine.Type("Carl");
        Engine.Run(0.04f);
        Assert.Equal("Sorry, can't update nickname online now,\nwill try again later!", Text("Wisdom"));
    }

    [Fact]
    public void AnOrdinaryScoreIsSentOnlineOnlyWithOnlineScoresOn()
    {
        // The saved highscore is far above what one game reaches, so this score is ordinary; with
        // online scores off it must not be posted, even under a known name.
        PlayerPrefs.SetString("Playername", "Dan");
        PlayerPrefs.SetInt("Highscore", 1000000);
        PlayerPrefs.SetInt("onlineScores", 0);
        Game();
        Assert.True(Until(() => GameObject.Find("TotalScore"), 60));
        GeosophicSDK.ShowLeaderboard(0);
        Assert.DoesNotContain("  Dan 1000000", Engine.log);
    }
}
