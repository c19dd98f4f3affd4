/*
 * Holds shared scene references: mouse and mouse_script, smog, the director and achievements.
 * Other scripts reach them through the static instance, which Main fills with the first
 * GlobalInstances in the scene.
 */
using UnityEngine;

[System.Serializable]
public class GlobalInstances : MonoBehaviour
{
	[System.NonSerialized]
	public static GlobalInstances instance;

	public GameObject mouse;

	public PlayerScript mouse_script;

	public GameObject smog;

	public DirectorScript director_script;

	public GameObject achievements;
	
	public virtual void Main()
	{
		GlobalInstances.instance = (GlobalInstances) Object.FindObjectOfType(typeof(GlobalInstances));
	}
}
