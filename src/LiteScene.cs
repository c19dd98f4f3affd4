/*
 * Shows the end-of-lite panel. Awake plays end_clip once, and OnGUI draws a panel with three
 * buttons. Each button plays ok_clip and, half a second later through Invoke, reloads the game,
 * returns to the main menu or opens the store page.
 */
using System;
using UnityEngine;

[Serializable]
public class LiteScene : MonoBehaviour
{
    public bool lite_on;
    public GUIStyle title_sty;
    public GUIStyle label_sty;
    public GUIStyle quotes_sty;
    public GUIStyle button_sty;
    public AudioClip ok_clip;
    public AudioClip end_clip;
    public float height_limit;
    public GUIStyle lite_style;
    public float time_scale = 0.1f;
    public Texture2D panel;
    public Texture2D blackpanel;
    
    private float delta_t;
    private bool end_lite;

    void Awake()
    {
        audio.PlayOneShot(end_clip);
    }
    void OnGUI()
    {
        // Rects are raw pixels and do not scale with screen size.
        GUI.DrawTexture(new Rect(55,21,370,280), panel);
        
        GUI.Label(new Rect(70,30,340,40), "That's it! Oddy Lite is over...", title_sty);
        GUI.Label(new Rect(70,70,340,210), "But you will find much more in the Full Version of Oddy Smog's Misadventure!\n - Unlimited climb height \n - Unknown gears \n - Glory and recognition in Leaderboards!", label_sty);
        
        if(GUI.Button(new Rect(160,220,200,50), "Get Full Version!", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            // The 0.5 s delay lets ok_clip start before the action. Invoke finds the method by its
            // name string, so renaming GoBuyGame, GoTryAgain or GoMainMenu breaks the call without
            // a compile error.
            Invoke("GoBuyGame", 0.5f);
        }
        
        if(GUI.Button(new Rect(315,260,100,50), "Try again!", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            Invoke("GoTryAgain", 0.5f);
        }
        
        if(GUI.Button(new Rect(65,260,100,50), "Main Menu", button_sty))
        {
            audio.PlayOneShot(ok_clip);
            Invoke("GoMainMenu", 0.5f);
        }
    }
    
    void GoTryAgain()
    {
        Application.LoadLevel("game");
    }
    
    void GoMainMenu()
    {
        Application.LoadLevel("MainMenu");
    }
    
    void GoBuyGame()
    {
        Application.OpenURL("itms://store.example/apps/sample-studio/sample-game");
    }
}
