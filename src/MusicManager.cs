/*
 * Delays, then starts or stops the attached audio from saved preferences.
 */
using UnityEngine;

[System.Serializable]
public class MusicManager : MonoBehaviour {
[System.NonSerialized]
static   public MusicManager instance;

public virtual void  OnApplicationQuit (){
	instance = null;
}

public virtual void  Awake (){
	Invoke("Play", 1.8f);
}

public virtual void  Play (){
	// A missing tutorial key counts as 1, so music stays stopped until that key changes.
	if(PlayerPrefs.GetInt("tutorial", 1) == 1)
		audio.Stop();
	else
		audio.Play();
	
	audio.volume = PlayerPrefs.GetFloat("musicVolume", 1);
}

public virtual void  Main (){
	instance = (MusicManager)FindObjectOfType(typeof(MusicManager));
	if(instance == null)
		Debug.Log("Could not locate MusicManager");
}
}
