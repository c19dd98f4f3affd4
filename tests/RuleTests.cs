/*
 * Checks game rules end to end: which gears the director picks at a height, where new gears go
 * around a forbidden height, how stats charge deaths, how the score and saying are shown, how fast
 * the smog climbs, and how jumps and boosts depend on freed prisoners. Helpers plant a Probe
 * player at a height, find the newest gear under Cogs, and spawn crawlers at the mouse to stand
 * for freed prisoners. Each test starts a game and drives simulated frames and clicks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    /// <summary>The names of many gears the director chooses for a player at a height.</summary>
    static List<string> Choose(DirectorScript director, float height, int count)
    {
        // Each call makes a fresh Probe and points the director at it; only its height matters.
        director.player = new GameObject("Probe").transform;
        director.player.position = new Vector3(0, height, 0);
        return Enumerable.Range(0, count).Select(i => director.ChooseGear().name).ToList();
    }

    static Transform LastGear()
    {
        Transform cogs = GameObject.Find("Cogs").transform;
        // The last object in engine order parented to Cogs is taken as the newest gear.
        return Engine.Objects.Last(g => g.transform.parent == cogs).transform;
    }

    [Fact]
    public void DirectorChoosesGearsByWeightAsHeightUnlocksThem()
    {
        Game();
        DirectorScript director = Find<DirectorScript>("Director");
        // At height 0 only the plain Cog is ever chosen.
        Assert.All(Choose(director, 0, 20), g => Assert.Equal("Cog", g));

        List<string> low = Choose(director, 40, 3000);
        // By height 40, five kinds are unlocked.
        Assert.Equal(new[] { "Cog", "ExplodingCog", "FallingCog", "HalfCog", "IceCog" }, low.Distinct().OrderBy(g => g));
        // Weights 10 of 23 for the plain cog; specials repeat a quarter of the time: about 37 %.
        Assert.InRange(low.Count(g => g == "Cog") / 3000f, 0.33f, 0.40f);

        // With the forbidden height far above, nine kinds appear at 200 and the three listed kinds
        // never do.
        director.SetForbiddenHeight(1000, 1);
        List<string> below = Choose(director, 200, 3000);
        Assert.Equal(9, below.Distinct().Count());
        Assert.Empty(below.Intersect(new[] { "RocketCog", "TeleportCog", "CatapultCogDummy" }));

        // With the forbidden height below the player, all twelve kinds appear, but none of the
        // three listed kinds comes twice in a row.
        director.SetForbiddenHeight(-100, 1);
        List<string> high = Choose(director, 200, 3000);
        Assert.Equal(12, high.Distinct().Count());
        for (int i = 1; i < high.Count; i++)
        {
            Assert.False(high[i] == high[i - 1] && new[] { "RocketCog", "TeleportCog", "CatapultCogDummy" }.Contains(high[i]));
        }
    }

    [Fact]
    public void NewGearsArePushedClearOfAForbiddenHeight()
    {
        Game();
        DirectorScript director = Find<DirectorScript>("Director");
        Transform first = LastGear();
        // The top is the upper face of the newest gear: its centre plus half its height.
        float top = first.position.y + first.localScale.y / 2;
        director.SetForbiddenHeight(top + 2.5f, 1);
        director.PlaceNewGear();
        Transform pushed = LastGear();
        Assert.NotEqual(first, pushed);
        // The pushed gear's centre sits one full height above the forbidden height, so its bottom
        // lies half a height above it.
        Assert.Equal(top + 2.5f + pushed.localScale.y, pushed.position.y, 3);
        director.PlaceNewGear();
        Transform next = LastGear();
        // The next gear stacks straight on top: the centres are apart by the sum of the two half
        // heights.
        Assert.Equal(pushed.position.y + (pushed.localScale.y + next.localScale.y) / 2, next.position.y, 3);
    }

    [Fact]
    public void DeathsAreChargedToTheLastSpecialGear()
    {
        Game();
        StatsManager stats = Find<StatsManager>("StatsManager");
        // The grab before each Games call names what that death is charged to, and the climb from
        // 10 to 30 adds 20. The ice grab followed by a plain GrabbedCog is charged to nothing, so
        // ice stays at 1.
        stats.Games();
        stats.BombCogGrabbed();
        stats.Games();
        stats.IceCogGrabbed();
        stats.Games();
        stats.FallingCogGrabbed();
        stats.Games();
        stats.StartWallClimb(10);
        stats.EndWallClimb(30);
        stats.Games();
        stats.IceCogGrabbed();
        stats.GrabbedCog();
        stats.Games();
        Assert.Equal(new[] { 6, 1, 1, 1, 1 }, new[] { stats.total_games, stats.total_deathsAfterBomb, stats.total_deathsAfterIce, stats.total_deathsAfterFall, stats.total_deathsAfterWall });
        Assert.Equal(20, stats.total_wallclimb);
        // Heights 49 then 50 give one epic fail and a maximum of 50.
        stats.Height(49);
        stats.Height(50);
        Assert.Equal(1, stats.total_epicfails);
        Assert.Equal(50, stats.max_reached_height);
    }

    [Fact]
    public void ScoreIsHeightTimesPrisonersAndALowerOneKeepsTheSaying()
    {
        // The saved high score of 100000 is above every score set here, so it must survive.
        PlayerPrefs.SetInt("Highscore", 100000);
        GameObject screen = Game().gameOver;
        screen.SetActive(true);
        GameOver over = screen.GetComponent<GameOver>();
        // With 3 prisoners the total is 12600; with none it is 4200, a third of that, so zero
        // prisoners leave the multiplier out.
        over.SetScore(42, 3, 10);
        Assert.Equal("42 m. x 3 prisoners", Text("Score"));
        Assert.Equal("Total: 12600 points!", Text("TotalScore"));
        string saying = Text("Wisdom");
        over.SetScore(42, 0, 10);
        Assert.Equal("42 m.", Text("Score"));
        Assert.Equal("Total: 4200 points!", Text("TotalScore"));
        // A name is saved and the score resubmitted; the saying must stay and no keyboard is
        // opened.
        Engine.Run(2);
        PlayerPrefs.SetString("Playername", "Ann");
        over.SetScore(42, 0, 10);
        Engine.Run(2);
        Assert.Equal(saying, Text("Wisdom"));
        Assert.Equal(100000, PlayerPrefs.GetInt("Highscore"));
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("keyboard open"));
        GeosophicSDK.ShowLeaderboard(0);
        // Sent once, with the name: the saved high score.
        Assert.Equal(new[] { "  Ann 100000" }, Engine.log.Where(l => l.StartsWith("  ")));
    }

    [Fact]
    public void SmogRisesFasterWithHeightAndCatchesUp()
    {
        Game();
        SmogScript smog = Find<SmogScript>("Smog");
        Engine.Run(0.04f);
        // From -30 up to 20 (max_distance) below the mouse at -6.
        Assert.Equal(-26, smog.transform.position.y, 3);
        float y = smog.transform.position.y;
        Engine.Frame();
        // One frame moves the smog by 0.02 times a speed of 2 plus y/1000.
        Assert.Equal(y + 0.02f * (2 + y / 1000), smog.transform.position.y, 4);

        Transform probe = new GameObject("Probe").transform;
        smog.player = probe;
        probe.position = new Vector3(0, 3020, 0);
        Engine.Run(0.04f);
        // It catches up to 20 below the probe at 3020, reaching 3000, where the speed is 2 +
        // 3000/1000 = 5. At 10020 the same formula would give 12, yet 8 is asserted.
        Assert.Equal(3000, smog.transform.position.y, 2);
        Assert.Equal(5, smog.rise_speed, 3);
        probe.position = new Vector3(0, 10020, 0);
        Engine.Run(0.04f);
        Assert.Equal(8, smog.rise_speed);
    }

    static void Free(Transform mouse, int prisoners)
    {
        for (int i = 0; i < prisoners; i++)
        {
            // Each crawler clone placed on the mouse counts as a freed prisoner once frames run.
            GameObject.Instantiate(Find<DirectorScript>("Director").crawler_prefab, mouse.position, Quaternion.identity).name = "Crawler";
        }
        Engine.Run(0.06f);
    }

    [Fact]
    public void OneDoubleJumpPerLandingAndABoostPerThreePrisoners()
    {
        PlayerScript player = Game();
        Transform mouse = player.transform;
        Rigidbody body = player.rigidbody;
        // Waits until the mouse is parented, standing on a gear, before the first click jumps.
        Assert.True(Until(() => mouse.parent != null, 6));
        Engine.Click(240, 160);
        Vector3 v = body.velocity;
        Engine.Click(240, 160);
        // A second click in the air keeps 90 % of the horizontal speed and sets the vertical speed
        // to DOUBLE_JUMP_VELOCITY.
        Assert.Equal(new Vector3(v.x * 0.9f, player.DOUBLE_JUMP_VELOCITY, 0), body.velocity);

        Free(mouse, 2);
        Assert.Equal("x 2", Text("PrisonersCounter"));
        v = body.velocity;
        Engine.Click(240, 160);
        // A further air click does not jump again; the vertical speed just falls by 0.6.
        Assert.Equal(v.y - 0.6f, body.velocity.y, 3);

        Free(mouse, 1);
        // The third freed prisoner turns into one boost.
        Assert.Equal("x 1", Text("BoostCounter"));
        float side = mouse.position.x;
        Engine.Click(240, 160);
        // The boost sends the mouse 40 up and 40 toward the side opposite its x, and uses the
        // boost up.
        Assert.Equal(new Vector3(side > 0 ? -40 : 40, 40, 0), body.velocity);
        Assert.Equal("x 0", Text("BoostCounter"));
    }
}
