using UnityEngine;

/*
 * Containts all the variables related to the music 
 * and game configuration
 */

[System.Serializable]
public class SGameConfiguration : MonoBehaviour 
{
	public string gameMode = "timeattack"; // waterpark, suprise
	public int timeAttack = 195;
	public int maxBalls = 10;
	public int level = 2; // dummy variable for testing
	
 	public float bumperSize = 0.1f;
 	public float bumperLife=0.5f;

	public int world;
	
	/// <summary>
	/// Theme thresholds are expected to rise in order, second below third.
	/// </summary>
	public int second_theme_threshold=100;
	public int third_theme_threshold = 500;
	
	public virtual void Awake ()
	{
		// Keeps this object alive across scene loads so these settings persist between levels.
		DontDestroyOnLoad(this);
	}
}
