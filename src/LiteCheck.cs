/*
 * Ends a lite run once the object named "Mouse" climbs above height_limit. Update stops the music
 * and plays a break effect, then OnGUI slows time step by step behind a darkening black overlay
 * and loads the BuyLite scene. When lite_on is false, Start destroys the object instead.
 */
using System;
using UnityEngine;

[Serializable]
public class LiteCheck : MonoBehaviour
{
    public bool lite_on;
    public GUIStyle title_sty;
    public GUIStyle label_sty;
    public GUIStyle quotes_sty;
    public GUIStyle button_sty;
    public AudioClip ok_clip;
    public float height_limit;
    public GUIStyle lite_style;
    public float time_scale = 0.1f;
    public Texture2D panel;
    public Texture2D blackpanel;
    
    private float delta_t;
    private bool end_lite;
    private bool lite_ended;
    
    private GameObject mouse;

    void Start()
    {
        mouse = GameObject.Find("Mouse");
        delta_t = 1f;
        end_lite = false;
        lite_ended = false;
        
        if(!lite_on)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // end_lite makes the music stop and the effect play only on the first frame above the
        // limit.
        if(mouse.transform.position.y > height_limit && !end_lite)
        {
            end_lite = true;
            MusicManager.instance.audio.Stop();
            FXManager.instance.play("COG_BREAKS");
        }
    }

    void OnGUI()
    {
        if(end_lite)
        {
            if(!lite_ended)
            {
                if(Time.timeScale > 0)
                {
                    Time.timeScale -= 0.005f;
                }
                else
                {
                    // Time.timeScale carries over into the next scene, so it is restored before
                    // loading.
                    Time.timeScale = 1f;
                    lite_ended = true;
                    Application.LoadLevel("BuyLite");
                }
            }
            
            // The overlay's alpha follows the lost speed: at timeScale 0.4 it is 60% opaque.
            if(Time.timeScale < 1){ GUI.color = new Color(0f,0f,0f,1f-Time.timeScale); }
            if(lite_ended){ GUI.color = new Color(0f,0f,0f,1f); }
            
            GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), blackpanel);
        }
    }
}
