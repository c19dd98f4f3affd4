/*
 * Walks the menu-side levels through the engine: the flash and splash fades, the loading screen,
 * the main menu with its options, stats and training pages, the leaderboard button and the lite
 * store links. Clicks use screen points of a 480x320 layout, drawn GUI calls are checked by their
 * logged text, and Level and Logged read the loaded level and count matching log lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    static string Level { get { return Application.loadedLevelName; } }

    /// <summary>
    /// Counts lines that contain the text, not only equal ones.
    /// </summary>
    static int Logged(string what) { return Engine.log.Count(l => l.Contains(what)); }

    const string Store = "open itms://store.example/apps/sample-studio/sample-game";

    [Fact]
    public void FlashFadesInHoldsFadesOutThenLoadsSplash()
    {
        Engine.Load("Flash");
        Material logo = Find<Renderer>("FlashScreen").material;
        // Alpha is half at 0.5 s, full at 1.7 s and half again at 2.5 s; Splash loads within 0.6 s
        // more.
        Engine.Run(0.5f);
        Assert.Equal(0.5f, logo.color.a, 1);
        Engine.Run(1.2f);
        Assert.Equal(1f, logo.color.a);
        Engine.Run(0.8f);
        Assert.Equal(0.5f, logo.color.a, 1);
        Assert.Equal("Flash", Level);
        Assert.True(Until(() => Level == "Splash", 0.6f));
    }

    [Fact]
    public void SplashFadesOutThroughTheFaderToTheMenu()
    {
        Engine.Load("Splash");
        // The fader starts at about 3 s and is half dark 0.5 s later.
        Assert.True(Until(() => Drawn("DrawTexture [blackpanel]"), 3.1f));
        Assert.True(Time.timeSinceLevelLoad >= 2.99f);
        Engine.Run(0.5f);
        Assert.True(Drawn("DrawTexture [blackpanel] (0,0 480x320) alpha 0.5"));
        Assert.Equal("Splash", Level);
        Assert.True(Until(() => Level == "MainMenu", 0.6f));
    }

    [Fact]
    public void LoadingAnimatesTheMouseAndLoadsTheGameAfterThreeSeconds()
    {
        Engine.Load("Loading");
        Material mouse = Find<Renderer>("Mouse").material;
        var shown = new HashSet<string>();
        // Ten frames are enough for all four still frames to show.
        for (int i = 0; i < 10; i++)
        {
            Engine.Frame();
            shown.Add(mouse.mainTexture.name);
        }
        Assert.Equal(new[] { "still0", "still1", "still2", "still3" }, shown.OrderBy(t => t));
        Engine.Run(2.7f);
        Assert.Equal("Loading", Level);
        Assert.True(Until(() => Level == "game", 0.2f));
    }

    [Fact]
    public void MenuShowsTitleAndHighscoreWhileThePrisonerWalksAndGearsSpin()
    {
        PlayerPrefs.SetInt("Highscore", 1234);
        PlayerPrefs.SetString("Playername", "Ann");
        Engine.Load("MainMenu");
        Transform prisoner = GameObject.Find("Prisoner").transform, cog = GameObject.Find("MenuCog").transform;
        float x = prisoner.position.x, angle = cog.rotation.eulerAngles.z;
        Engine.Frame();
        Assert.True(Drawn("Label [gui_title] (60,40 392x88)"));
        Assert.True(Drawn("\"Highscore: 1234 pts.  Ann\""));
        Assert.True(Drawn("Button \"New Game\" (195,140 100x50)"));
        Engine.Run(0.2f);
        Assert.True(prisoner.position.x < x - 0.2f);
        Assert.NotEqual(angle, cog.rotation.eulerAngles.z);

        // At double screen size the HD title is drawn at double size: 60,40 392x88 becomes 120,80
        // 784x176.
        Screen.width = 960;
        Screen.height = 640;
        Engine.Load("MainMenu");
        Engine.Frame();
        Assert.True(Drawn("Label [TITLE_HD] (120,80 784x176)"));
    }

    [Fact]
    public void NewGamePagesThroughTrainingOrGoesStraightToLoading()
    {
        Engine.Load("MainMenu");
        Engine.Click(245, 165);
        Assert.True(Until(() => Drawn("\"1/8\""), 0.6f));
        // Each of the 8 pages is passed with the lower-right button while the menu stays; the
        // frame after the last loads Loading.
        for (int page = 1; page <= 8; page++)
        {
            Engine.Click(441, 286);
            Assert.True(Drawn("\"" + page + "/8\""));
            Assert.Equal("MainMenu", Level);
        }
        Engine.Frame();
        Assert.Equal("Loading", Level);

        // With the training flag at 0, New Game goes straight to Loading.
        PlayerPrefs.SetInt("tutorial", 0);
        Engine.Load("MainMenu");
        Engine.Click(245, 165);
        Assert.True(Until(() => Level == "Loading", 0.6f));
    }

    [Fact]
    public void OptionsSetVolumesAtOnceAndOnlyDoneSavesThem()
    {
        Engine.Load("MainMenu");
        AudioSource music = Find<AudioSource>("BackgroundMusic"), sfx = Find<AudioSource>("MainMenu");
        Engine.Click(120, 165);
        // Slider clicks set volumes at once: 0.5 for music, 0.25 for effects.
        Engine.Click(282.5f, 57);
        Assert.Equal(0.5f, music.volume);
        Engine.Click(251.25f, 117);
        Assert.Equal(0.25f, sfx.volume);
        Engine.Click(198, 187);
        Engine.Click(388, 187);
        Engine.Frame();
        Assert.True(Drawn("Toggle off (180,170 36x34)") && Drawn("Toggle on (370,170 36x34)"));

        // Back leaves without saving: all four keys still read as missing, -1.
        Engine.Click(190, 265);
        Engine.Frame();
        Assert.True(Drawn("\"New Game\""));
        foreach (string key in new[] { "tutorial", "classicControl" }) Assert.Equal(-1, PlayerPrefs.GetInt(key, -1));
        foreach (string key in new[] { "fxVolume", "musicVolume" }) Assert.Equal(-1f, PlayerPrefs.GetFloat(key, -1));

        Engine.Click(120, 165);
        // Done saves what the options show.
        Engine.Click(310, 265);
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("classicControl", -1));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("fxVolume", -1));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume", -1));
    }

    [Fact]
    public void StatsShowTotalsThenAveragesOfTheSavedStats()
    {
        PlayerPrefs.SetInt("TotalGames", 4);
        PlayerPrefs.SetFloat("TotalHeight", 400);
        PlayerPrefs.SetFloat("MaxReachedHeight", 150);
        PlayerPrefs.SetFloat("TotalTime", 3725);
        PlayerPrefs.SetInt("TotalDoubleJumps", 10);
        PlayerPrefs.SetInt("TotalPrisonersFreed", 8);
        PlayerPrefs.SetFloat("TotalWallClimb", 60);
        PlayerPrefs.SetInt("TotalRockets", 3);
        PlayerPrefs.SetInt("TotalDeathsAfterIce", 2);
        Engine.Load("MainMenu");
        Engine.Click(360, 165);
        Engine.Frame();
        // 3725 s is 1 h 2 min 5 s, shown as 01:02:05.
        foreach (string text in new[] { "GLOBAL STATS", "Attempted escapes: 4", "Climbed height: 400 m.", "Max. reached height: 150 m.",
            "Total time: 01:02:05", "Double jumps: 10", "Prisoners freed: 8", "Wall climb: 60 m.", "Used rockets: 3", "Deaths after Ice cog: 2" })
        {
            Assert.True(Drawn("\"" + text + "\""), text);
        }
        Engine.Click(180, 275);
        Engine.Frame();
        // Averages divide by 4 games: 400 gives 100 m, 3725 gives 931.25 s, 8 gives 2, 60 gives
        // 15, 10 double jumps show as 2, and 100 / 931.25 is about 0.107, shown as .11.
        foreach (string text in new[] { "PER TRIAL STATS", "Height: 100 m.", "Time: 931.25 s.", "Avg. Speed: .11 m/s.",
            "Double jumps: 2", "Prisoners freed: 2", "Wall climb: 15 m." })
        {
            Assert.True(Drawn("\"" + text + "\""), text);
        }
    }

    [Fact]
    public void GeosophicButtonShowsTheLeaderboard()
    {
        GeosophicSDK.PostScore("Ann", 500);
        Engine.Load("MainMenu");
        Engine.Frame();
        Assert.Equal(0, Logged("leaderboard"));
        Engine.Click(245, 285);
        // The last two log lines are the board header and its one entry.
        Assert.Equal(new[] { "leaderboard 1:", "  Ann 500" }, Engine.log.Skip(Engine.log.Count - 2));
    }

    [Fact]
    public void LiteBuyButtonsOpenTheStoreAndBuyLiteLeadsBackToPlay()
    {
        Engine.Load("MainMenu");
        // The lite button opens the store after a delay between 0.4 s and 0.6 s.
        Engine.Click(400, 280);
        Engine.Run(0.4f);
        Assert.Equal(0, Logged(Store));
        Assert.True(Until(() => Logged(Store) == 1, 0.2f));

        Engine.Load("BuyLite");
        // In BuyLite the buy button shows the lite-over text and opens the store; the other two
        // buttons go to MainMenu or the game without opening it again.
        Engine.Click(260, 245);
        Assert.True(Drawn("\"That's it! Oddy Lite is over...\""));
        Assert.True(Until(() => Logged(Store) == 2, 0.6f));
        Engine.Click(115, 285);
        Assert.True(Until(() => Level == "MainMenu", 0.6f));

        Engine.Load("BuyLite");
        Engine.Click(365, 285);
        Assert.True(Until(() => Level == "game", 0.6f));
        Assert.Equal(2, Logged(Store));
    }
}
