using System;
using UnityEngine;

[Serializable]
public class IceCog : MonoBehaviour
{
	private float       gear_size;
    private GameObject  smog;
    private GameObject  mouse;
    private PlayerScript mouse_script;
    private bool start_crack;

    public virtual void Start()
    {
        smog            = GlobalInstances.instance.smog;
        mouse           = GlobalInstances.instance.mouse;
        mouse_script    = GlobalInstances.instance.mouse_script;

        start_crack     = false;
    }

    public virtual void Update()
    {
        // Two children means the player is on the gear, assuming one child of its own.
        if (transform.childCount == 2)
        {
            var __dir__ = (mouse.transform.position - transform.position);

            if (!start_crack)
            {
                audio.Play();

                start_crack = true;
                // On first contact the player is pulled a quarter of the gear's half-extent back
                // toward the centre.
                var __mouse_x__  = mouse.transform.position.x - (__dir__.normalized.x * collider.bounds.extents.x * 0.25f);
                var __pos__      = mouse.transform.position;
                __pos__.x        = __mouse_x__;

                mouse.transform.position = __pos__;
                var __mouse_y__  = mouse.transform.position.y - (__dir__.normalized.y * collider.bounds.extents.y * 0.25f);
                var __pos2__     = mouse.transform.position;
                __pos2__.y       = __mouse_y__;

                mouse.transform.position = __pos2__;
            }

            // Then the player slides outward at one unit per second along the original direction.
            var __mouse_x__2 = mouse.transform.position.x + (__dir__.normalized.x * Time.deltaTime);
            var __pos__2     = mouse.transform.position;
            __pos__2.x       = __mouse_x__2;

            mouse.transform.position = __pos__2;
            var __mouse_y__2 = mouse.transform.position.y + (__dir__.normalized.y * Time.deltaTime);
            var __pos__3     = mouse.transform.position;
            __pos__3.y       = __mouse_y__2;

            mouse.transform.position = __pos__3;

            // Past 1.5 half-extents from the centre the player is released at 10 units per second
            // outward.
            if (__dir__.magnitude > (collider.bounds.extents.x * 1.5f))
            {
                mouse.transform.parent              = null;
                mouse.rigidbody.isKinematic         = false;
                mouse.rigidbody.velocity            = __dir__.normalized * 10;
                mouse_script.ChangeState(PlayerScript.JUMPING);
            }
        }
        else
        {
            if (start_crack)
            {
                start_crack = false;
                audio.Stop();

                // The stat is counted when the player leaves after a crack started, not when
                // grabbing.
                StatsManager.instance.IceCogGrabbed();
            }
        }
    }


    public virtual void Main()
    {
    }
}
