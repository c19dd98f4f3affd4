/*
 * Runs scene-level checks of small game parts: the frame-rate label, the menu background chosen by
 * screen width, an object that outlives a level change, and a distance trigger. Each test loads a
 * level or a game through the Engine helpers, advances simulated time, then asserts on names, text
 * or counters.
 */
using UnityEngine;
using Xunit;

public class PartsTests : Play
{
    /// <summary>The smallest subclass: checks the distance every frame and counts the events.</summary>
    class Beacon : DistanceTrigger
    {
        public int enters, leaves;
        void Update() { CheckDistance(); }
        /// <summary>
        /// Calling the base first keeps the DistanceTrigger behaviour, while the counters record
        /// how often each event fires.
        /// </summary>
        public override void TriggerOff_Enter() { base.TriggerOff_Enter(); enters++; }
        public override void TriggerOff_Leave() { base.TriggerOff_Leave(); leaves++; }
    }

    [Fact]
    public void FpsCounterShowsFramesPerSecond()
    {
        Game();
        // Running 0.6 seconds in steps of 0.04 gives one frame every 0.04 s, which is 25 per
        // second, shown with two decimals.
        Engine.Run(0.6f, 0.04f);
        Assert.Equal("25.00", Find<GUIText>("FPS").text);
    }

    [Fact]
    public void WideScreensGetTheHiResTexture()
    {
        Engine.Load("MainMenu");
        Engine.Frame();
        Assert.Equal("Background", Find<Renderer>("Background").material.mainTexture.name);
        // The first load ran at the default width; widening the screen and reloading makes the
        // menu pick the _HD texture.
        Screen.width = 960;
        Engine.Load("MainMenu");
        Engine.Frame();
        Assert.Equal("Background_HD", Find<Renderer>("Background").material.mainTexture.name);
    }

    [Fact]
    public void ConfigurationIsKeptAcrossLevels()
    {
        Engine.Load("Flash");
        GameObject configuration = GameObject.Find("GameConfiguration");
        // Waits up to 5 for Flash to hand over to Splash; the same GameConfiguration object must
        // remain while FlashScreen is gone.
        Assert.True(Until(() => Application.loadedLevelName == "Splash", 5));
        Assert.Null(GameObject.Find("FlashScreen"));
        Assert.Same(configuration, GameObject.Find("GameConfiguration"));
    }

    [Fact]
    public void DistanceTriggerEntersAndLeavesOnce()
    {
        // Registers a tiny level built in code: a Player, and a Beacon that fires within 5 units.
        Engine.levels["Beacon"] = () =>
        {
            new GameObject("Player");
            new GameObject("Beacon").AddComponent<Beacon>().trigger_distance = 5;
        };
        Engine.Load("Beacon");
        Transform player = GameObject.Find("Player").transform;
        Beacon beacon = Find<Beacon>("Beacon");
        // Distances in order: 20 is outside 5; 3 enters; (0,4,0) is 4, still inside, so there is
        // no second enter; 6 leaves; the origin enters again.
        player.position = new Vector3(20, 0, 0);
        Engine.Run(0.1f);
        Assert.Equal(0, beacon.enters);
        player.position = new Vector3(3, 0, 0);
        Engine.Run(0.1f);
        player.position = new Vector3(0, 4, 0);
        Engine.Run(0.1f);
        Assert.Equal(new[] { 1, 0 }, new[] { beacon.enters, beacon.leaves });
        player.position = new Vector3(0, 6, 0);
        Engine.Run(0.1f);
        Assert.Equal(new[] { 1, 1 }, new[] { beacon.enters, beacon.leaves });
        player.position = Vector3.zero;
        Engine.Run(0.1f);
        Assert.Equal(new[] { 2, 1 }, new[] { beacon.enters, beacon.leaves });
    }
}
