/*
 * Runs the main menu as a small state machine keyed by the state string. Awake loads saved
 * settings from PlayerPrefs, applies the volumes, swaps in larger fonts on wide screens and enters
 * MAINMENU. Each OnGUI call then draws the page for the current state inside a centred 480x320
 * group scaled by fx. Buttons either switch state directly or schedule StartGame or GoBuyGame
 * through Invoke. Options edits fields live and saves them only on DONE. Stats reads counters from
 * StatsManager.instance, which MainMenu refreshes with GetStats before switching to that page.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class MainMenuScript : MonoBehaviour
{
    public Texture2D buy_image;
    public bool lite_on;
    public Texture gui_title;
    public GUIStyle button_sty;
    public GUIStyle slider_sty;
    public GUIStyle thumb_sty;
    public GUIStyle label_sty;
    public GUIStyle toggle_sty;
    public GUIStyle stats_sty;
    public GUIStyle title_sty;
    public GUIStyle score_sty;
    public GUIStyle continue_sty;
    public GUIStyle pagenumber_sty;
    public GUISkin statsViewSkin;
    public GameObject backgroundMusic;
    public AudioClip slide_clip;
    public AudioClip ok_clip;
    public AudioClip cancel_clip;

    /// <summary>
    /// Selects which page OnGUI draws; only MAINMENU, OPTIONS, STATS and INTROTRAINING are handled,
    /// and any other value draws nothing.
    /// </summary>
    private string state;
    private bool tutorialOn;
    private bool classicControlOn;
    private float fxVolume;
    private float musicVolume;
    /// <summary>
    /// Countdown that SliderEffect uses to space out slide sounds.
    /// </summary>
    private float quietTime;
    /// <summary>
    /// Current tutorial page from 0 to 7; reaching 8 loads the Loading scene.
    /// </summary>
    private int trainingStage;
    private Vector2 scrollViewVector = Vector2.zero;
    /// <summary>
    /// Scroll position from the previous Stats call, kept to detect scrolling.
    /// </summary>
    private Vector2 prevScrollViewVector = Vector2.zero;
    private bool show_totals;
    private int highscoreUniqueID;
    /// <summary>
    /// Integer layout scale shared by all instances and recomputed in each Awake; every rect
    /// multiplies its design coordinates by it.
    /// </summary>
    [NonSerialized]
    private static int fx;
    [NonSerialized]
    private static int fy;

    void Awake()
    {
        // Truncated to a whole multiple of the 480-wide design: 960 pixels give 2, 1136 give 2 and
        // 480 give 1. fy copies it so both axes scale alike.
        fx = (int)(Screen.width / 480f);
        fy = fx;
        state = "NOTHING";
        // With nothing saved, the tutorial is on, classic control is off and both volumes are
        // full.
        tutorialOn = (PlayerPrefs.GetInt("tutorial",1) == 1);
	    classicControlOn = (PlayerPrefs.GetInt("classicControl",0) == 1);
        fxVolume = PlayerPrefs.GetFloat("fxVolume",1f);
        musicVolume = PlayerPrefs.GetFloat("musicVolume",1f);
        // Replaces any inspector reference with the scene object of this name, whose AudioSource
        // carries the music volume.
        backgroundMusic = GameObject.Find("BackgroundMusic");
        show_totals = true;
        
        if (classicControlOn)
        	highscoreUniqueID = 1032697;
        else
        	highscoreUniqueID = 1032707;
        
        backgroundMusic.audio.volume = musicVolume;
        // This object's own AudioSource plays every menu effect, so its volume is the SFX setting.
        audio.volume = fxVolume;
        
        ShowMenu();
        
        // Wider screens get the larger fonts and HD title from Resources. The thumb grows to 64
        // px, and its overflow of 15 above and -15 below draws it 15 px higher than its slot.
        if(Screen.width > 480)
        {
            button_sty.font = (Font)Resources.Load("iPhone4/GluttonMan40");
            score_sty.font = (Font)Resources.Load("iPhone4/OogieBoogie32");
            title_sty.font = (Font)Resources.Load("iPhone4/GluttonMan40");
            stats_sty.font = (Font)Resources.Load("iPhone4/OogieBoogie32");
            pagenumber_sty.font = (Font)Resources.Load("iPhone4/OogieBoogieBig48");
            label_sty.font = (Font)Resources.Load("iPhone4/OogieBoogie32");
            gui_title = (Texture)Resources.Load("iPhone4/TITLE_HD");
            thumb_sty.fixedWidth = 64;
            thumb_sty.fixedHeight = 64;
            thumb_sty.overflow.top = 15;
            thumb_sty.overflow.bottom = -15;
        }
    }

    void ShowMenu()
    {
        state = "MAINMENU";
    }

    void OnGUI()
    {
        // Centres the scaled design area; 480/2 is the integer 240. The height also uses fx, so on
        // a 1024x768 screen fx is 2 and the group sits at (32, 64), sized 960x640.
        GUI.BeginGroup(new Rect(Screen.width/2-480/2*fx, Screen.height/2-320/2*fx, 480*fx, 320*fx));
        
        switch(state)
        {
            case "MAINMENU":
                MainMenu();
                break;
                
            case "OPTIONS":
                Options();
                break;
                
            case "STATS":
                Stats();
                break;
            
            case "INTROTRAINING":
                IntroTraining();
                break;
        }
        
        GUI.EndGroup();
    }
    
    void MainMenu()
    {
        GUI.Label(new Rect(60*fx, 40*fy, 392*fx, 88*fy), gui_title);
        
        if(GUI.Button(new Rect(195*fx, 140*fy, 100*fx, 50*fy), "New Game", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            // Delayed through Invoke so ok_clip is heard first; StartGame either opens the
            // tutorial or loads the Loading scene.
            Invoke("StartGame", 0.5f);
        }
        
        if(GUI.Button(new Rect(70*fx, 140*fy, 100*fx, 50*fy), "Options", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            state = "OPTIONS";
        }
        
        if(GUI.Button(new Rect(310*fx, 140*fy, 100*fx, 50*fy), "Stats", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            // Refreshes StatsManager before the Stats page reads its counters on the next OnGUI
            // call.
            StatsManager.instance.GetStats();
            state = "STATS";
        }
        
        if(GUI.Button(new Rect(195*fx, 260*fy, 100*fx, 50*fy), "Geosophic", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            GeosophicSDK.ShowLeaderboard(1);
        }
        
        // The text is rebuilt from PlayerPrefs on every call, so a saved highscore shows as soon
        // as the menu draws; clicking does nothing.
        if(GUI.Button(new Rect(0*fx, 185*fy, 480*fx, 50*fy), "Highscore: " + PlayerPrefs.GetInt("Highscore", 0) + " pts.  " + PlayerPrefs.GetString("Playername", "Designed by Me prototype edition"), score_sty))
        {

        }
        
        // The buy button appears only when lite_on is set and opens the store after the same
        // half-second delay.
        if(lite_on)
        {
            if(GUI.Button(new Rect(333*fx, 200*fy, 147*fx, 124*fy), buy_image, button_sty))
            {
                audio.PlayOneShot(ok_clip);
                Invoke("GoBuyGame", 0.5f);
            }        
        }
    }
    
    void GoBuyGame()
    {
        Application.OpenURL("itms://store.example/apps/sample-studio/sample-game");
    }
    
    void IntroTraining()
    {
        // Each case draws one page with its "n/8" counter. Case 8 is reached once the continue
        // button passes the last page, and it loads the Loading scene instead.
        switch(trainingStage)
        {
            case 0:
                GUI.Label(new Rect(235*fx,5*fy,50*fx,50*fy), "1/8", pagenumber_sty);
                GUI.Label(new Rect(80*fx, 50*fy, 330*fx, 200*fy), "Welcome! You will now enter the Training Room, where you'll learn how to play.\n\nHere are some basic tips...", label_sty);
                break;
            case 1:
                GUI.Label(new Rect(235*fx,5*fy,50*fx,50*fy), "2/8", pagenumber_sty);
                GUI.Label(new Rect(80*fx, 50*fy, 330*fx, 200*fy), "Oddy has made up his mind: \nhe will escape from the Smog \nby climbing up the entrails of the machine.\n\nYou will help him!", label_sty);
                break;
            case 2:
                GUI.Label(new Rect(235*fx,5*fy,50*fx,50*fy), "3/8", pagenumber_sty);
			    // This page describes whichever scheme the classicControlOn field holds now,
			    // including an unsaved change made in Options.
			    if (classicControlOn)
                    GUI.Label(new Rect(80*fx, 50*fy, 330*fx, 230*fy), "Touch and hold anywhere \nin the right half of the screen \nto grab something.\n\nThen lift your finger to jump \n in the direction you are facing.\n\nChange control scheme\nin the Options menu!", label_sty);
			    else
                    GUI.Label(new Rect(80*fx, 50*fy, 330*fx, 230*fy), "Oddy will stick to any cog by himself.\nTap any key to jump \nin the direction he is facing.\n\nChange control scheme\nin the Options menu!", label_sty);
			    break;
            case 3:
                GUI.Label(new Rect(235*fx,5*fy,50*fx,50*fy), "4/8", pagenumber_sty);
                GUI.Label(new Rect(80*fx, 50*fy, 330*fx, 200*fy), "Tap any key while jumping\n to perform a jump in mid air.\n\nBe careful! You can do this just once.\n Then you'll have to land somewhere\n in order to do it again.", label_sty);
                break;
            case 4:
                GUI.Label(new Rect(235*fx,5*fy,50*fx,50*fy), "5/8", pagenumber_sty);
                GUI.Label(new Rect(80*fx, 50*fy, 330*fx, 200*fy), "Use this ability wisely to complete\n difficult jumps!", label_sty);
                break;
            case 5:
                GUI.Label(new Rect(235*fx,5*fy,50*fx,50*fy), "6/8", pagenumber_sty);
                GUI.Label(new Rect(80*fx, 50*fy, 330*fx, 200*fy), "For every three freed prisoners, \nOddy will get an extra Boost Jump!\n\nTap any key during a mid air jump\n to avoid a certain death.", label_sty);
                break;
            case 6:
                GUI.Label(new Rect(235*fx,5*fy,50*fx,50*fy), "7/8", pagenumber_sty);
                GUI.Label(new Rect(80*fx, 50*fy, 330*fx, 200*fy), "If Oddy reaches a wall, he will climb a little bit by himself. Then he will jump off into the void...", label_sty);
                break;
            case 7:
                GUI.Label(new Rect(235*fx,5*fy,50*fx,50*fy), "8/8", pagenumber_sty);
                GUI.Label(new Rect(80*fx, 50*fy, 330*fx, 200*fy), "And that's all! \n\n Take it easy: you can't die\n in the training room.\n\n Now go! Good luck out there!", label_sty);
                break;
            case 8:
                Application.LoadLevel("Loading");
                break;
        }
        
        // A continue button with no text, whose look comes from continue_sty. Each click advances
        // one page, which is drawn on the next OnGUI call.
        if(GUI.Button(new Rect(430*fx, 278*fy, 22*fx, 17*fy), string.Empty, continue_sty))
        {
            audio.PlayOneShot(ok_clip);
            trainingStage++;
        }
    }
    
    void StartGame()
    {
        // Reads the saved preference rather than tutorialOn, so only a setting confirmed with DONE
        // decides whether the tutorial runs. trainingStage is reset so each run starts at page 1.
        if(PlayerPrefs.GetInt("tutorial",1) == 1)
        {
            state = "INTROTRAINING";
            trainingStage = 0;
        }
        else
        {
            Application.LoadLevel("Loading");
        }
    }
    
    /// <summary>
    /// Throttles slide_clip: once quietTime has run down, the clip plays and a 0.1 s wait restarts.
    /// The countdown advances only on calls, so with steady dragging at 60 fps (deltaTime about
    /// 0.0167) the clip plays roughly every seventh call.
    /// </summary>
    void SliderEffect()
    {
        if(quietTime > 0)
        {
            quietTime -= Time.deltaTime;
        }
        else
        {
            audio.PlayOneShot(slide_clip);
            quietTime = 0.1f;
        }
    }
    
    void Options()
    {
        GUI.Label(new Rect(100*fx, 30*fy, 100*fx, 50*fy), "MUSIC", label_sty);
        GUI.Label(new Rect(100*fx, 90*fy, 100*fx, 50*fy), "SFX", label_sty);
        GUI.Label(new Rect(80*fx, 160*fy, 100*fx, 50*fy), "TRAINING", label_sty);
	    GUI.Label(new Rect(220*fx, 160*fy, 150*fx, 50*fy), "CLASSIC CONTROL", label_sty);

        // The controls return their new values, and comparing them with the stored fields below
        // detects a change on this call.
        bool newTutorialOn = GUI.Toggle(new Rect(180*fx, 170*fy, 36*fx, 34*fy), tutorialOn, string.Empty, toggle_sty);
        bool newClassicControlOn = GUI.Toggle(new Rect(370*fx, 170*fy, 36*fx, 34*fy), classicControlOn, string.Empty, toggle_sty);
        float newMusicVolume = GUI.HorizontalSlider(new Rect(220*fx, 50*fy, 125*fx, 14*fy), musicVolume, 0f, 1f, slider_sty, thumb_sty);
        float newFxVolume = GUI.HorizontalSlider(new Rect(220*fx, 110*fy, 125*fx, 14*fy), fxVolume, 0f, 1f, slider_sty, thumb_sty);
        
        if(newTutorialOn != tutorialOn)
        {
            // Turning a toggle off plays cancel_clip and turning it on plays ok_clip, judged from
            // the value before the change.
            if(tutorialOn){ audio.PlayOneShot(cancel_clip); } else { audio.PlayOneShot(ok_clip); }
            tutorialOn = newTutorialOn;
        }

	    if (newClassicControlOn != classicControlOn)
	    {
		    if(classicControlOn){ audio.PlayOneShot(cancel_clip); } else { audio.PlayOneShot(ok_clip); }
		    classicControlOn = newClassicControlOn;
	    }

        // Volume changes reach the audio sources at once, so the player hears them while dragging.
        if(newMusicVolume != musicVolume)
        {
            musicVolume = newMusicVolume;
            backgroundMusic.audio.volume = newMusicVolume;
            SliderEffect();
        }
        
        if(newFxVolume != fxVolume)
        {
            fxVolume = newFxVolume;
            audio.volume = fxVolume;
            SliderEffect();
        }
        
        // CANCEL writes nothing to PlayerPrefs; the fields and source volumes keep what was set
        // here until Awake next reads the saved values.
        if(GUI.Button(new Rect(140*fx, 240*fy, 100*fx, 50*fy), "CANCEL", button_sty))
        {
            audio.PlayOneShot(cancel_clip);
            state = "MAINMENU";
        }
        
        if(GUI.Button(new Rect(260*fx, 240*fy, 100*fx, 50*fy), "DONE", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            // Booleans are stored as 1 or 0, the form Awake and StartGame compare against.
            if(tutorialOn){ PlayerPrefs.SetInt("tutorial", 1); } else { PlayerPrefs.SetInt("tutorial", 0); }
            if(classicControlOn){ PlayerPrefs.SetInt("classicControl", 1); } else { PlayerPrefs.SetInt("classicControl", 0); }
            PlayerPrefs.SetFloat("fxVolume", fxVolume);
            PlayerPrefs.SetFloat("musicVolume", musicVolume);
            // Reapplies both volumes from the values just saved.
            audio.volume = PlayerPrefs.GetFloat("fxVolume", 1f);
            backgroundMusic.audio.volume = PlayerPrefs.GetFloat("musicVolume", 1f);
            state = "MAINMENU";
        }
    }
    
    void Stats()
    {
        if(show_totals)
            GUI.Label(new Rect(140*fx,10*fy,200*fx,50*fy), "GLOBAL STATS", title_sty);
        else
            GUI.Label(new Rect(140*fx,10*fy,200*fx,50*fy), "PER TRIAL STATS", title_sty);
        
        // Rows sit y_jump apart and each label is y_jump-5 tall, leaving a 5-pixel gap.
        int text_offsetX = 20*fx;
        int text_offsetY = 0;
        int y_jump = 35*fy;
        int items;
        
        // items sets the scroll content height as items * y_jump; at fx 1 the totals view is 560
        // px tall inside a 175 px viewport.
        if(show_totals)
            items = 16;
        else
            items = 8;
        
        // The scroll view and its scrollbars draw with statsViewSkin, which stays assigned for the
        // rest of this OnGUI call.
        GUI.skin = statsViewSkin;
        
        scrollViewVector = GUI.BeginScrollView(new Rect(40 * fx, 70 * fy, 400 * fx, 175 * fy), scrollViewVector, new Rect(0, 0, 360 * fx, items * y_jump));
        
        float globalTime = StatsManager.instance.ingame_time;
        // Splits seconds into clock parts: 3725 s gives 1 h, 2 min and 5 s, shown through the "0#"
        // format as 01:02:05.
        int time_in_hours = (int)(globalTime / (60 * 60));
        int time_in_minutes = (int)((globalTime / 60) % 60);
        int time_in_seconds = (int)(globalTime % 60);
        
        if(show_totals)
        {
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Attempted escapes: " + StatsManager.instance.total_games, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Climbed height: " + StatsManager.instance.total_height + " m.", stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Max. reached height: " + StatsManager.instance.max_reached_height + " m.", stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Total time: " + time_in_hours.ToString("0#") + ":" + time_in_minutes.ToString("0#") + ":" + time_in_seconds.ToString("0#"), stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Double jumps: " + StatsManager.instance.total_doubleJumps, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Prisoners freed: " + StatsManager.instance.total_prisonersFreed, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Wall climb: " + StatsManager.instance.total_wallclimb + " m.", stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Used catapults: " + StatsManager.instance.total_catapults, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Used rockets: " + StatsManager.instance.total_rockets, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Used teleports: " + StatsManager.instance.total_teleports, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Epic fails (die before 50 m.): " + StatsManager.instance.total_epicfails, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Deaths after Wall: " + StatsManager.instance.total_deathsAfterWall, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Deaths after Ice cog: " + StatsManager.instance.total_deathsAfterIce, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Deaths after Broken cog: " + StatsManager.instance.total_deathsAfterFall, stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Deaths after Bomb cog: " + StatsManager.instance.total_deathsAfterBomb, stats_sty);
            text_offsetY += y_jump;
        }
        else
        {
            // The dividers default to 1, so a zero game count or zero play time never divides by
            // zero.
            int games_divider = 1;
            float time_divider = 1;
            if(StatsManager.instance.total_games > 0){ games_divider = StatsManager.instance.total_games; }
            if(StatsManager.instance.ingame_time > 0){ time_divider = StatsManager.instance.ingame_time; }
            
            // The "#" format rounds to a whole number and prints nothing for zero, so an average
            // of 0 shows as an empty value.
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Height: " + (StatsManager.instance.total_height / games_divider).ToString("#") + " m.", stats_sty);
            text_offsetY += y_jump;
            // Average seconds per game: 300 s over 4 games shows 75.00.
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Time: " + (time_divider / games_divider).ToString("#.00") + " s.", stats_sty);
            text_offsetY += y_jump;
            // Overall speed: 600 m over 300 s shows 2.00.
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Avg. Speed: " + (StatsManager.instance.total_height / time_divider).ToString("#.00") + " m/s.", stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Double jumps: " + (StatsManager.instance.total_doubleJumps / games_divider).ToString(), stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Prisoners freed: " + (StatsManager.instance.total_prisonersFreed / games_divider).ToString(), stats_sty);
            text_offsetY += y_jump;
            GUI.Label(new Rect(text_offsetX, text_offsetY, 360*fx, y_jump-5), "Wall climb: " + (StatsManager.instance.total_wallclimb / games_divider).ToString("#") + " m.", stats_sty);
            text_offsetY += y_jump;
        }
        
        // Plays the throttled slide sound while the list scrolls, then stores the position for the
        // next comparison.
        if(prevScrollViewVector.y != scrollViewVector.y){ SliderEffect(); }
            prevScrollViewVector = scrollViewVector;
        
        GUI.EndScrollView();
        
        if(GUI.Button(new Rect(120*fx, 250*fy, 120*fx, 50*fy), "TOTAL / AVG", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            // Flips between totals and averages; the scroll position is kept.
            show_totals = !show_totals;
        }
        
        if(GUI.Button(new Rect(300*fx, 250*fy, 50*fx, 50*fy), "DONE", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            state = "MAINMENU";
        }
    }
}
