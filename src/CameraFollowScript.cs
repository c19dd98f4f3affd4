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

        // Reaction speed is held at zero for the first second, so the camera stays where it is
        // while the scene settles.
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
        var __target__ = target;
        if (target == null) { return; }

        // While the player hangs from a gear, the gear is followed instead, so its rigidbody
        // velocity drives the zoom.
        if (target.transform.parent != null)
        {
            __target__ = target.transform.parent.gameObject;
        }

        var __velocity__ = Mathf.Abs(__target__.rigidbody.velocity.y);
        // Vertical speed is clamped to 11..30 and used as the camera distance; at rest the camera
        // eases toward 11 units back.
        __velocity__ = Mathf.Clamp(__velocity__, 11, 30);
        current_dist = Mathf.Lerp(current_dist, __velocity__, (Time.deltaTime * 2f));

        var __point_b__ = new Vector3(__target__.transform.position.x, (__target__.transform.position.y + 2), -current_dist);

        // A new follow target restarts the blend from the camera's current position, so switching
        // targets pans instead of snapping.
        if (__target__ != current_target)
        {
            transition_time = 0;
            point_a = transform.position;
        }

        if (transition_time < 1)
        {
            transform.position      = Vector3.Lerp(point_a, __point_b__, transition_time);
            transition_time         += (reaction_speed * Time.deltaTime);
        }
        else
        {
            transform.position      = __point_b__;
        }

        // The shadow mask is kept level with the main camera's height and keeps its own x and z.
        var __y__                   = Camera.main.transform.position.y;
        var __smask_pos__           = shadow_mask.position;
        __smask_pos__.y             = __y__;

        shadow_mask.position        = __smask_pos__;
        current_target              = __target__;
    }

    public virtual void Main()
    {
    }
}
