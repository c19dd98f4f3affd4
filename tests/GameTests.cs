/*
 * Plays whole games through a simple bot and checks the level's systems: gears and walls built
 * ahead of the mouse, the rising smog, the camera, prisoners, the tutorial, audio, achievements
 * and the saved statistics. Step picks one frame's input from the mouse's state and either taps or
 * just advances a frame. PlayOut loops Step until the game-over menu appears or 60 s of level time
 * pass, counting what it saw, and can run a callback after each step for per-frame checks. Seeded
 * fixes the random seed so the generated level, and so its height and prisoner count, repeat.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    /// <summary>A good player's frame: taps to leave a gear heading up, and again when falling; says which.</summary>
    static string Step(PlayerScript mouse)
    {
        Transform gear = mouse.transform.parent;
        string tap = null;
        // A jump leaves along the tangent of the gear's spin at the mouse, the cross of the vector
        // to the gear centre with the angular velocity; y above 0.8 means mostly upward. Example:
        // mouse right of the gear gives (-1,0,0), spin (0,0,1), cross (0,1,0), so y is 1 and the
        // bot taps.
        if (mouse.state == PlayerScript.GRABBING_COG && gear != null
            && Vector3.Cross(gear.position - mouse.transform.position, gear.rigidbody.angularVelocity).normalized.y > 0.8f) tap = "Jump";
        else if (mouse.state == PlayerScript.JUMPING && mouse.rigidbody.velocity.y < -5 && !mouse.IsTired()) tap = "DoubleJump";
        // The tap point is away from the pause corner at (10,10).
        if (tap == null) Engine.Frame(); else Engine.Click(100, 200);
        return tap;
    }

    /// <summary>Plays on until the game-over menu shows; counts the taps, landings on gears and wall climbs seen.</summary>
    static Dictionary<string, int> PlayOut(PlayerScript mouse, System.Action each = null)
    {
        var seen = new Dictionary<string, int> { ["Jump"] = 0, ["DoubleJump"] = 0, ["LandedOnCog"] = 0, ["WallClimbed"] = 0 };
        // The 60 s cap ends the loop even if the menu never appears.
        while (!GameObject.Find("GameOverMenu") && Time.timeSinceLevelLoad < 60)
        {
            int was = mouse.state;
            string tap = Step(mouse);
            if (tap != null) seen[tap]++;
            // States are compared with the value before the step, so a landing or a climb is
            // counted once, on the frame it begins.
            if (mouse.state != was && mouse.state == PlayerScript.GRABBING_COG) seen["LandedOnCog"]++;
            if (mouse.state != was && mouse.state == PlayerScript.CLIMBING) seen["WallClimbed"]++;
            if (each != null) each();
        }
        return seen;
    }

    /// <summary>The game of seed 6: about 89 m, one prisoner freed, wall types changing on the way.</summary>
    static PlayerScript Seeded()
    {
        Random.InitState(6);
        return Game();
    }

    static GameObject[] Under(string name)
    {
        Transform t = GameObject.Find(name).transform;
        return Engine.Objects.Where(g => g.transform.parent == t).ToArray();
    }

    static List<string> Clips(string name) { return Find<AudioSource>(name).oneShots.Select(c => c.name).ToList(); }

    /// <summary>
    /// The counter reads like "12 m.", so the number before the first space is the height.
    /// </summary>
    static int Height() { return int.Parse(Text("HeightCounter").Split(' ')[0]); }

    /// <summary>
    /// Each component is compared to 3 decimal places, which leaves room for float drift in the
    /// camera's easing.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    [Fact]
    public void APlayedGameClimbsOverGearsPausesAndEndsInTheSmog()
    {
        PlayerScript mouse = Seeded();
        Transform first = GameObject.Find("Cogs").transform.Find("Cog");
        // Together the two waits place the first landing, on the first cog, between 3.4 s and 3.7
        // s after the start.
        Assert.False(Until(() => mouse.transform.parent != null, 3.4f));
        Assert.True(Until(() => mouse.transform.parent == first, 0.3f));
        Assert.Equal(PlayerScript.GRABBING_COG, mouse.state);

        // The pause corner stops time, a tap elsewhere does nothing, the corner resumes.
        Engine.Click(10, 10);
        Vector3 at = mouse.transform.position;
        // This tap is outside the corner and must neither resume nor jump while paused.
        Engine.Click(100, 200);
        Engine.Run(1);
        Assert.Equal(0, Time.timeScale);
        // The positions are compared as text, so they must match at the printed precision.
        Assert.Equal(at.ToString(), mouse.transform.position.ToString());
        Assert.Same(first, mouse.transform.parent);
        Engine.Click(10, 10);
        Assert.Equal(1, Time.timeScale);

        var heights = new List<int>();
        var gears = new HashSet<Transform>();
        PlayOut(mouse, () =>
        {
            heights.Add(Height());
            if (mouse.transform.parent) gears.Add(mouse.transform.parent);
        });
        // The height counter must never go down: the recorded list equals its sorted copy.
        Assert.Equal(heights.OrderBy(h => h), heights);
        Assert.InRange(heights.Last(), 50, 149);
        Assert.True(gears.Count > 5);
        Assert.True(mouse.IsDead());
        // A dead mouse ends at exactly the smog's height.
        Assert.Equal(GameObject.Find("Smog").transform.position.y, mouse.transform.position.y);
        Assert.Equal("x 1", Text("PrisonersCounter"));
        Assert.Equal(heights.Last() + " m. x 1 prisoners", Text("Score"));
        Assert.Equal("Total: " + heights.Last() * 100 + " points!", Text("TotalScore"));
        Assert.NotEqual("", Text("Wisdom"));
    }

    [Fact]
    public void WallsAndGearsAreBuiltAheadAndWallsFarBelowTheSmogGo()
    {
        PlayerScript mouse = Seeded();
        Transform smog = GameObject.Find("Smog").transform;
        GameObject[] first = Under("Walls");
        var built = new HashSet<string>();
        var decals = new HashSet<Transform>();
        PlayOut(mouse, () =>
        {
            float y = mouse.transform.position.y;
            // The first second is skipped so the director has built ahead before the checks start.
            if (Time.timeSinceLevelLoad < 1) return;
            GameObject[] walls = Under("Walls"), gears = Under("Cogs");
            // The top edge of the highest wall, its centre plus half its rendered height, must be
            // at least 30 above the mouse, and some gear more than 15 above it.
            Assert.True(walls.Max(w => w.transform.position.y + w.renderer.bounds.extents.y) >= y + 30);
            Assert.True(gears.Max(g => g.transform.position.y) > y + 15);
            Assert.All(walls.Concat(gears), g => Assert.Contains(g.name, new[] { "Wall", "Cog" }));
            // Each key is the object name and its texture name, so the checks below tell tunnel
            // pieces from transition pieces by prefix.
            foreach (GameObject w in walls) built.Add(w.name + " " + w.renderer.material.mainTexture.name);
            foreach (GameObject d in Engine.Objects.Where(d => d.GetComponent<DecalScript>())) decals.Add(d.transform);
        });
        // Tunnel walls of more than one kind, joined by transition pieces, with decals on the back wall.
        Assert.Contains(built, b => b.StartsWith("Wall Transition"));
        Assert.True(built.Count(b => b.StartsWith("Wall Wall")) > 2);
        Assert.NotEmpty(decals);
        Assert.All(decals, d =>
        {
            Assert.Equal(40, d.parent.position.z);
            // Decals sit on a back wall at z 40 and are turned by -80 when at or right of x 0,
            // else by 80.
            Assert.Equal(d.position.x >= 0 ? -80 : 80, d.rotation.eulerAngles.y);
        });

        // The smog height is taken now; 4.1 s later every wall of the first frame is gone, none
        // left is more than 50 below that height, and some still sit under the smog.
        float height = smog.position.y;
        Engine.Run(4.1f);
        Assert.All(first, w => Assert.False(w));
        GameObject[] left = Under("Walls");
        Assert.All(left, w => Assert.True(w.transform.position.y >= height - 50));
        Assert.Contains(left, w => w.transform.position.y < smog.position.y);
    }

    [Fact]
    public void ClimbingPastTheLiteLimitStopsTheMusicFadesTimeOutAndLoadsBuyLite()
    {
        PlayerScript mouse = Game();
        // The limit is lowered to 3 so an ordinary climb crosses it within seconds.
        Find<LiteCheck>("LiteCheck").height_limit = 3;
        AudioSource music = Find<AudioSource>("MusicManager");
        while (mouse.transform.position.y <= 3 && Time.time < 10) Step(mouse);
        Assert.True(Time.time > 2 && Time.time < 10);
        Assert.False(music.isPlaying);
        Assert.Equal("cog_breaks_clip", Clips("FXManager").Last());

        float low = 1;
        // One more frame starts the fade: time slows and the black panel covers the full 480x320
        // screen.
        Engine.Frame();
        Assert.True(Time.timeScale < 1);
        Assert.True(Drawn("DrawTexture [blackpanel] (0,0 480x320) alpha"));
        // The lowest time scale seen on the way is kept, to show the fade nearly stops time before
        // BuyLite loads with time back at 1.
        Assert.True(Until(() => { low = Mathf.Min(low, Time.timeScale); return Application.loadedLevelName == "BuyLite"; }, 6));
        Assert.True(low < 0.01f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SmogCatchesUpGrowsLouderAsItNearsSwallowsWhatItReachesAndEscapeQuits()
    {
        PlayerScript mouse = Game();
        Transform smog = GameObject.Find("Smog").transform;
        AudioSource sound = Find<AudioSource>("Smog");
        GameObject gear = GameObject.Find("Cogs").transform.Find("Cog").gameObject;
        // Worked numbers: the smog is at -26 after 0.04 s and about -24 a second later, so it
        // rises near 2 per second at first, still silent.
        Engine.Run(0.04f);
        Assert.Equal(-26, smog.position.y, 3);
        Engine.Run(1);
        Assert.Equal(-24, smog.position.y, 1);
        Assert.Equal(0, sound.volume);

        Assert.True(Until(() => smog.position.y > -10, 10));
        // Volume grows as the smog nears: sampled above -10 and again above -5, it must rise by at
        // least 0.05 and end between 0.25 and 0.3.
        float near = sound.volume;
        Assert.True(Until(() => smog.position.y > -5, 3));
        Assert.InRange(near, 0.1f, sound.volume - 0.05f);
        Assert.InRange(sound.volume, 0.25f, 0.3f);

        // The mouse sinks first; its gear goes once the smog's box reaches it.
        Assert.True(Until(() => mouse.IsDead(), 3));
        Assert.True(Until(() => smog.position.y > 5, 10));
        Assert.True(gear);
        Assert.True(Until(() => !gear, 1));

        // Escape quits, which the engine shows by its quit flag and a log line.
        Engine.Key(KeyCode.Escape);
        Assert.True(Engine.quit);
        Assert.Contains("quit", Engine.log);
    }

    [Fact]
    public void CameraFollowsTheMouseOrItsGearEasesAndBacksOffWithSpeed()
    {
        PlayerScript mouse = Game();
        Transform cam = GameObject.Find("Main Camera").transform, mask = GameObject.Find("ShadowMask").transform;
        CameraFollowScript follow = Find<CameraFollowScript>("Main Camera");
        // The camera sits 2 above its target at z minus its current distance; the shadow mask
        // keeps the camera's y at x 0, z 1.
        System.Action<Vector3> at = p =>
        {
            Near(new Vector3(p.x, p.y + 2, -follow.current_dist), cam.position);
            Near(new Vector3(0, cam.position.y, 1), mask.position);
        };
        // Until 0.9 s the camera holds (0,0,-10); by 2 s it is on the mouse with the distance
        // eased to just under 11.
        Engine.Run(0.9f);
        Near(new Vector3(0, 0, -10), cam.position);
        Engine.Run(1.1f);
        at(mouse.transform.position);
        Assert.InRange(follow.current_dist, 10.9f, 11);

        // Onto the gear the mouse holds, easing there.
        Assert.True(Until(() => mouse.transform.parent != null, 2));
        // Partway through the ease the camera y lies between -3.9 and -0.1; 0.5 s more brings it
        // onto the gear.
        Engine.Run(0.2f);
        Assert.InRange(cam.position.y, -3.9f, -0.1f);
        Engine.Run(0.5f);
        at(mouse.transform.parent.position);

        // Leaving the gear fast and jumping again back it off; at the top of the jump it closes in.
        float slow = follow.current_dist;
        while (mouse.state == PlayerScript.GRABBING_COG) Step(mouse);
        Engine.Run(0.12f);
        Assert.True(follow.current_dist > slow + 0.5f);
        Engine.Run(0.43f);
        at(mouse.transform.position);
        float calm = follow.current_dist;
        // This tap is the double jump; its speed backs the camera off again by more than 0.5.
        Engine.Click(100, 200);
        Engine.Run(0.2f);
        Assert.True(follow.current_dist > calm + 0.5f);
        at(mouse.transform.position);
    }

    [Fact]
    public void PrisonersClimbAreFreedOnTouchAndGoUnderTheSmog()
    {
        PlayerScript mouse = Game();
        Assert.True(Until(() => mouse.transform.parent != null, 4));
        GameObject prefab = Find<DirectorScript>("Director").crawler_prefab;
        float smog = GameObject.Find("Smog").transform.position.y;
        // Three prisoners from the director's prefab: one at x 11.5 that should climb, one 2 below
        // the smog that should sink away, and one on the mouse that is freed at once.
        Transform climber = ((GameObject)Object.Instantiate(prefab, new Vector3(11.5f, 0, 0), Quaternion.identity)).transform.Find("Crawler");
        var sinking = (GameObject)Object.Instantiate(prefab, new Vector3(-11.5f, smog - 2, 0), Quaternion.identity);
        var touched = (GameObject)Object.Instantiate(prefab, mouse.transform.position, Quaternion.identity);
        // A touch frees it within 0.1 s: the counter, the stats total, the free sound and an
        // explosion object all show it.
        Assert.True(Until(() => !touched, 0.1f));
        Assert.Equal("x 1", Text("PrisonersCounter"));
        Assert.Equal(1, StatsManager.instance.total_prisonersFreed);
        Assert.Contains("free_clip", Clips("FXManager"));
        Assert.NotNull(GameObject.Find("FreeExplosion(Clone)"));

        // After 2.1 s the one under the smog is gone without being counted, and the climber has
        // risen above y 1.
        Engine.Run(2.1f);
        Assert.False(sinking);
        Assert.True(climber);
        Assert.True(climber.position.y > 1);
        Assert.Equal("x 1", Text("PrisonersCounter"));
    }

    [Fact]
    public void TutorialPlaysSlowWithTheSmogHeldUntilWellDoneThenAGameLoads()
    {
        // Game(1) starts the tutorial; its first frame sets time to 0.6, holds the smog and leaves
        // out the in-game GUI.
        PlayerScript mouse = Game(1);
        Transform smog = GameObject.Find("Smog").transform;
        Engine.Frame();
        Assert.Equal(0.6f, Time.timeScale);
        Assert.False(Find<SmogScript>("Smog").enabled);
        Assert.Null(GameObject.Find("InGameGUI"));
        Assert.Equal("Climb, Oddy! Climb away!", Text("Message"));

        var hints = new HashSet<string>();
        // Messages are gathered while Step plays, with a 60 s cap; the smog must stay at -30
        // throughout.
        while (Text("Message") != "Well done!" && Time.timeSinceLevelLoad < 60)
        {
            Step(mouse);
            hints.Add(Text("Message"));
            Assert.Equal(-30, smog.position.y);
        }
        Assert.Contains("Tap to jump in the direction you are facing", hints);
        Assert.Contains("Tap to jump in midair", hints);
        Assert.Contains("Oddy will climb walls by himself", hints);
        Assert.True(mouse.transform.position.y > 100);
        Assert.Equal(1, Time.timeScale);

        // The game loads again about 2 s after the well-done message, the second "level game" in
        // the log: not within 1.9 s but within 0.2 s more, with the tutorial flag then saved as 0.
        Assert.False(Until(() => Engine.log.Count(l => l == "level game") == 2, 1.9f));
        Assert.True(Until(() => Engine.log.Count(l => l == "level game") == 2, 0.2f));
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial", 1));
        Engine.Frame();
        Assert.Null(GameObject.Find("Tutorial"));
        Assert.True(Find<SmogScript>("Smog").enabled);
        Assert.NotNull(GameObject.Find("InGameGUI"));
    }

    [Fact]
    public void EffectsPlayByNameAndMusicStartsAfter1Point8sAtTheSavedVolume()
    {
        // The saved volumes reach the effect and music sources; the music starts between 1.76 s
        // and 1.82 s.
        PlayerPrefs.SetFloat("musicVolume", 0.4f);
        PlayerPrefs.SetFloat("fxVolume", 0.7f);
        PlayerScript mouse = Game();
        AudioSource music = Find<AudioSource>("MusicManager");
        Assert.Equal(0.7f, Find<AudioSource>("FXManager").volume);
        Engine.Run(1.76f);
        Assert.False(music.isPlaying);
        Engine.Run(0.06f);
        Assert.True(music.isPlaying);
        Assert.Equal(0.4f, music.volume);

        Assert.True(Until(() => mouse.transform.parent != null, 2));
        Assert.Equal(new[] { "jump_clip", "grab_clip" }, Clips("FXManager"));
        // Step runs, up to 100 frames, until two more clips play: the bot's jump and then its
        // double jump.
        for (int i = 0; i < 100 && Clips("FXManager").Count < 4; i++) Step(mouse);
        Assert.Equal(new[] { "jump_clip", "grab_clip", "jump_clip", "doubleJump_clip" }, Clips("FXManager"));

        // In training the music stays off.
        PlayerPrefs.SetInt("tutorial", 1);
        Engine.Load("game");
        Engine.Run(2);
        Assert.False(Find<AudioSource>("MusicManager").isPlaying);
    }

    [Fact]
    public void AGamesJumpsLandingsClimbsAndEndReachTheAchievements()
    {
        Dictionary<string, int> seen = PlayOut(Seeded());
        Dictionary<string, int> counts = Find<Achievements>("Achievements").counts;
        // Each bot count must equal the achievement counter of the same key, and every kind must
        // have happened at least once.
        Assert.All(seen, kv => Assert.Equal(kv.Value, counts[kv.Key]));
        Assert.True(seen.Values.All(n => n > 0));
        Assert.Equal(1, counts["PrisonerRescued"]);
        Assert.Equal(1, counts["GameOver"]);
        Assert.Contains("achievement unlocked: GameOver", Engine.log);
        // No log line may report a message without a receiver, so every event sent found a
        // handler.
        Assert.DoesNotContain(Engine.log, l => l.Contains("has no receiver"));
    }

    [Fact]
    public void GameOverSavesTheTotalsAndTheNextLevelLoadsThem()
    {
        // Preset totals show how the game adds to them: games go from 4 to 5, height to 1000 plus
        // this game's, while max height 500 and the two epic fails stay.
        PlayerPrefs.SetInt("TotalGames", 4);
        PlayerPrefs.SetFloat("TotalHeight", 1000);
        PlayerPrefs.SetFloat("MaxReachedHeight", 500);
        PlayerPrefs.SetInt("TotalEpicFails", 2);
        Dictionary<string, int> seen = PlayOut(Seeded());
        int height = Height();
        Assert.Equal(5, PlayerPrefs.GetInt("TotalGames"));
        Assert.Equal(1000 + height, PlayerPrefs.GetFloat("TotalHeight"));
        Assert.Equal(500, PlayerPrefs.GetFloat("MaxReachedHeight"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalEpicFails"));
        Assert.Equal(seen["DoubleJump"], PlayerPrefs.GetInt("TotalDoubleJumps"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalPrisonersFreed"));
        // TotalTime is not preset, so after this one game it is compared with the time played, to
        // 3 places.
        Assert.Equal(Time.time, PlayerPrefs.GetFloat("TotalTime"), 3);
        Assert.True(PlayerPrefs.GetFloat("TotalWallClimb") > 0);

        // Loading the menu reads the saved totals into StatsManager, whose fields must then match
        // the prefs.
        Engine.Load("MainMenu");
        StatsManager stats = Find<StatsManager>("StatsManager");
        Assert.Equal(5, stats.total_games);
        Assert.Equal(1000 + height, stats.total_height);
        Assert.Equal(500, stats.max_reached_height);
        Assert.Equal(seen["DoubleJump"], stats.total_doubleJumps);
        Assert.Equal(1, stats.total_prisonersFreed);
        Assert.Equal(PlayerPrefs.GetFloat("TotalWallClimb"), stats.total_wallclimb);
    }

    /// <summary>Calls the keyboard or gamepad handler each frame, as a desktop or console build would.</summary>
    class Pad : MonoBehaviour
    {
        /// <summary>
        /// True picks the gamepad handler, false the keyboard one.
        /// </summary>
        public bool stick;
        void Update()
        {
            PlayerScript p = gameObject.GetComponent<PlayerScript>();
            if (stick) p.HandleGameStick(); else p.HandleInputPC();
        }
    }

    [Fact]
    public void KeysAndAGamepadJumpAndDoubleJumpWhenCalled()
    {
        // The checks run once per input, each on a fresh game: Space through the keyboard handler,
        // joystick button 0 through the gamepad one.
        foreach (KeyCode key in new[] { KeyCode.Space, KeyCode.JoystickButton0 })
        {
            PlayerScript mouse = Game();
            mouse.gameObject.AddComponent<Pad>().stick = key != KeyCode.Space;
            Assert.True(Until(() => mouse.transform.parent != null, 4));
            Engine.Key(key);
            Assert.Null(mouse.transform.parent);
            Assert.Equal(PlayerScript.JUMPING, mouse.state);
            // A second press in the air is the double jump: vertical speed becomes
            // DOUBLE_JUMP_VELOCITY and the mouse is tired after.
            Engine.Key(key);
            Assert.Equal(mouse.DOUBLE_JUMP_VELOCITY, mouse.rigidbody.velocity.y, 1);
            Assert.True(mouse.IsTired());
        }
    }
}
