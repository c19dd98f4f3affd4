/*
 * Moves the camera toward a point 2 units above the followed object, set back along z by a
 * distance that grows with the object's vertical speed. The move eases in whenever the followed
 * object changes. When the target has a parent, the parent is followed instead. Awake zeroes
 * reaction_speed, which freezes the camera at its starting spot for the first second until WakeUp
 * restores it.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraFollowScript : MonoBehaviour
{
	public GameObject   target;
    public Transform    shadow_mask;
    public float        max_dist;
    public float        current_dist;
    public float        reaction_speed;
    public float        fog_density;
    private float       transition_time;
    private Vector3     point_a;
    private GameObject  current_target;
    private float       reaction_speed_tmp;


    public CameraFollowScript()
    {
        this.fog_density = 0.025f;
    }

    public virtual void Awake()
    {
        current_dist    = 10f;
        transition_time = 1f;
        current_target  = null;

        reaction_speed_tmp  = reaction_speed;
        reaction_speed      = 0;

        Invoke("WakeUp", 1f);
    }

    public virtual void WakeUp()
    {

        reaction_speed = reaction_speed_tmp;

    }

    public virtual void LateUpdate()
    {
        var followed = target;
        if (target == null) { return; }

        if (target.transform.parent != null)
        {
            followed = target.transform.parent.gameObject;
        }

        var speed = Mathf.Abs(followed.rigidbody.velocity.y);
        speed = Mathf.Clamp(speed, 11, 30);
        // The absolute vertical speed, clamped to 11–30, becomes the goal distance. For example,
        // falling at 50 gives 30, and each frame closes 2 × deltaTime of the gap.
        current_dist = Mathf.Lerp(current_dist, speed, (Time.deltaTime * 2f));

        var point_b = new Vector3(followed.transform.position.x, (followed.transform.position.y + 2), -current_dist);

        if (followed != current_target)
        {
            transition_time = 0;
            point_a = transform.position;
        }

        // transition_time grows by reaction_speed per second, so a new target blends in over about
        // 1 / reaction_speed seconds, from the fixed start point toward the moving goal.
        if (transition_time < 1)
        {
            transform.position      = Vector3.Lerp(point_a, point_b, transition_time);
            transition_time         += (reaction_speed * Time.deltaTime);
        }
        else
        {
            transform.position      = point_b;
        }

        var mask_pos                = shadow_mask.position;
        // Only the mask's height follows the main camera; its x and z stay put.
        mask_pos.y                  = Camera.main.transform.position.y;

        shadow_mask.position        = mask_pos;
        current_target              = followed;
    }

    public virtual void Main()
    {
    }
}
