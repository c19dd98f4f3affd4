/*
 * Plays named one-shot sound effects through this object's AudioSource. The volume comes from the
 * saved fxVolume preference, defaulting to 1. Other scripts reach it through the static instance,
 * as GameOver does with play("HIGHSCORE"); Main fills that instance and OnApplicationQuit clears
 * it.
 */
using UnityEngine;

[System.Serializable]
public class FXManager : MonoBehaviour
{
	[System.NonSerialized]
	public static FXManager instance;

	public AudioClip grab_clip;

	public AudioClip jump_clip;

	public AudioClip climb_clip;

	public AudioClip doubleJump_clip;

	public AudioClip boostJump_clip;

	public AudioClip death_clip;

	public AudioClip free_clip;

	public AudioClip catapult_clip;

	public AudioClip rocket_start_clip;

	public AudioClip rocket_rockets_clip;

	public AudioClip rocket_break_clip;

	public AudioClip teleport_start_clip;

	public AudioClip teleport_send_clip;

	public AudioClip teleport_receive_clip;

	public AudioClip teleport_explode_clip;

	public AudioClip highscore_clip;

	public AudioClip cog_breaks_clip;

	public virtual void OnApplicationQuit()
	{
		FXManager.instance = null;
	}

	public virtual void Awake()
	{
		// The volume is read only here, so later changes to fxVolume apply only to a fresh
		// instance.
		this.audio.volume = PlayerPrefs.GetFloat("fxVolume", 1f);
	}
	
	/// <summary>
	/// Keys must match exactly, case included; an unknown key only prints a message. PlayOneShot
	/// lets clips overlap.
	/// </summary>
	public virtual void play(string sound)
	{
		if (sound == "JUMP")
		{
			this.audio.PlayOneShot(this.jump_clip);
		}
		else if (sound == "GRAB")
		{
			this.audio.PlayOneShot(this.grab_clip);
		}
		else if (sound == "CLIMB")
		{
			this.audio.PlayOneShot(this.climb_clip);
		}
		else if (sound == "DOUBLEJUMP")
		{
			this.audio.PlayOneShot(this.doubleJump_clip);
		}
		else if (sound == "BOOSTJUMP")
		{
			this.audio.PlayOneShot(this.boostJump_clip);
		}
		else if (sound == "DEATH")
		{
			this.audio.PlayOneShot(this.death_clip);
		}
		else if (sound == "FREE")
		{
			this.audio.PlayOneShot(this.free_clip);
		}
		else if (sound == "CATAPULT")
		{
			this.audio.PlayOneShot(this.catapult_clip);
		}
		else if (sound == "ROCKET_START")
		{
			this.audio.PlayOneShot(this.rocket_start_clip);
		}
		else if (sound == "ROCKET_ROCKETS")
		{
			this.audio.PlayOneShot(this.rocket_rockets_clip);
		}
		else if (sound == "ROCKET_BREAK")
		{
			this.audio.PlayOneShot(this.rocket_break_clip);
		}
		else if (sound == "TELEPORT_START")
		{
			this.audio.PlayOneShot(this.teleport_start_clip);
		}
		else if (sound == "TELEPORT_SEND")
		{
			this.audio.PlayOneShot(this.teleport_send_clip);
		}
		else if (sound == "TELEPORT_RECEIVE")
		{
			this.audio.PlayOneShot(this.teleport_receive_clip);
		}
		else if (sound == "TELEPORT_EXPLODE")
		{
			this.audio.PlayOneShot(this.teleport_explode_clip);
		}
		else if (sound == "COG_BREAKS")
		{
			this.audio.PlayOneShot(this.cog_breaks_clip);
		}
		else if (sound == "HIGHSCORE")
		{
			this.audio.PlayOneShot(this.highscore_clip);
		}
		else
		{
			print("Unkown FX: " + sound);
		}
	}
	
	public virtual void Main()
	{
		// If no FXManager exists, instance stays null and calls through it will fail.
		FXManager.instance = (FXManager) Object.FindObjectOfType(typeof(FXManager));
		if (FXManager.instance == null)
		{
			Debug.Log("Could not locate FXManager");
		}
	}

}
