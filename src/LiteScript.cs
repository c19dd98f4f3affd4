/*
 * Holds inspector settings and private slots for the player object, its PlayerScript and a smog
 * object, and declares no methods.
 */
using System;
using UnityEngine;

[Serializable]
public class LiteScript : MonoBehaviour
{
    public bool lite_on;
    public GUIStyle label_sty;
    public float time_scale = 0.1f;
    public Texture2D panel;
    public Texture2D blackpanel;
    public AudioClip ok_clip;
    
    private GameObject mouse;
    private PlayerScript mouse_script;
    private GameObject smog;
    private float delta_t;
    private bool end_lite;
}
