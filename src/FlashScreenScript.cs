/*
 * Fades the renderer's colour from transparent black up to white and back down, then loads
 * next_level. t rises at speed per second until it reaches end, then falls, and the load happens
 * once it returns to 0 or below.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FlashScreenScript : MonoBehaviour
{
	public string next_level;

	public float end;

	public float speed;

	private float t;

	private bool rampUp;

	private float init;
	
	public virtual void Awake()
	{
		this.t = 0;
		this.rampUp = true;
		this.init = 0;
	}

	public virtual void Update()
	{
		if (this.rampUp)
		{
			this.t += Time.deltaTime * this.speed;
		}
		else
		{
			this.t -= Time.deltaTime * this.speed;
		}
		// Clamping to 0 to 1 lets an end above 1 hold full brightness; end 2 at speed 1 holds for
		// 1 second on the way up and 1 on the way down.
		float k = Math.Max(0, Math.Min(1, this.t));
		this.renderer.material.color = new Color(k, k, k, k);
		if (this.t >= this.end && this.rampUp)
		{
			this.rampUp = false;
		}
		else if (this.t <= 0 && !this.rampUp)
		{
			Application.LoadLevel(this.next_level);
		}
	}

	public virtual void Main()
	{
	}

}
