/*
 * Waits three seconds after Awake, then loads the game scene by invoking NextStage by name.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingScript : MonoBehaviour
{
    public Texture loading;
    public GUIStyle label_sty;
    public GUIStyle text_sty;
    public GUIStyle text_sty2;
    
    private int fx;
    private int fy;

    void Awake()
    {
        Invoke("NextStage", 3f);
    }
    
    void NextStage()
    {
        Application.LoadLevel("game");
    }
}
