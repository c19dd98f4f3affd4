using UnityEngine;

[System.Serializable]
public class SplashScreenScript : MonoBehaviour
{
	public string next_level;
	
	private float t;
	public virtual void Awake () 
	{
		// load next level after 3 seconds
		Invoke("NextLevel",3.0f);
	}
	
	public virtual void NextLevel()
	{				
		// start fading out
		GameObject fader = GameObject.Find("ScreenFader");
		fader.SendMessage("FadeOutAndChangeScene",next_level);  
	}
	
}
