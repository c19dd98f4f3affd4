/*
 * Tracks the player's distance from this object and fires edge-style events. CheckDistance
 * computes the offset and distance to the object named Player, calls TriggerOff_Enter once when
 * the distance drops below trigger_distance, and calls TriggerOff_Leave once when it rises above
 * it. The triggered flag, which the base versions of both events set, keeps each from repeating.
 */
using UnityEngine;

[System.Serializable]
public class DistanceTrigger : MonoBehaviour
{
	public float trigger_distance;

	protected GameObject player_object;

	protected Transform player_transform;

	protected Vector3 player_v;

	protected float player_distance;

	private bool triggered;
	
	public virtual void Awake()
	{
		this.triggered = false;
		this.player_object = GameObject.Find("Player");
		this.player_transform = this.player_object.transform;
	}
	
	public virtual void CheckDistance()
	{
		this.player_v = this.transform.position - this.player_transform.position;
		this.player_distance = this.player_v.magnitude;
		// A distance exactly equal to trigger_distance neither enters nor leaves.
		if ((!this.triggered) && this.player_distance < this.trigger_distance)
		{
			this.TriggerOff_Enter();
		}
		if (this.triggered && this.player_distance > this.trigger_distance)
		{
			this.TriggerOff_Leave();
		}
	}

	public virtual void TriggerOff_Enter()
	{
		this.triggered = true;
	}

	public virtual void TriggerOff_Leave()
	{
		this.triggered = false;
	}

}
