/*
 * A slippery gear that slides the mouse off. While the gear has two children, Update pushes the
 * mouse away from the center each frame and throws it off once it is far enough out. When the
 * count changes after sliding began, the crack sound stops and the stat is recorded.
 */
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
        if (transform.childCount == 2)
        {
            // dir points from the gear's center to the mouse and is recomputed every frame as the
            // mouse moves.
            var dir = (mouse.transform.position - transform.position);

            if (!start_crack)
            {
                audio.Play();

                start_crack = true;
                var pulled_x     = mouse.transform.position;
                // On first contact the mouse is pulled inward on each axis by a quarter of the
                // collider's half-size, scaled by that axis of the direction.
                pulled_x.x       = mouse.transform.position.x - (dir.normalized.x * collider.bounds.extents.x * 0.25f);

                mouse.transform.position = pulled_x;
                var pulled_y     = mouse.transform.position;
                pulled_y.y       = mouse.transform.position.y - (dir.normalized.y * collider.bounds.extents.y * 0.25f);

                mouse.transform.position = pulled_y;
            }

            var slid_x       = mouse.transform.position;
            // After that it slides outward along dir at one unit per second.
            slid_x.x         = mouse.transform.position.x + (dir.normalized.x * Time.deltaTime);

            mouse.transform.position = slid_x;
            var slid_y       = mouse.transform.position;
            slid_y.y         = mouse.transform.position.y + (dir.normalized.y * Time.deltaTime);

            mouse.transform.position = slid_y;

            // Release checks only the x half-size. For example, with extents.x = 2 the mouse
            // leaves once it is more than 3 units from the center, at speed 10.
            if (dir.magnitude > (collider.bounds.extents.x * 1.5f))
            {
                mouse.transform.parent              = null;
                mouse.rigidbody.isKinematic         = false;
                mouse.rigidbody.velocity            = dir.normalized * 10;
                mouse_script.ChangeState(PlayerScript.JUMPING);
            }
        }
        else
        {
            if (start_crack)
            {
                start_crack = false;
                audio.Stop();

                StatsManager.instance.IceCogGrabbed();
            }
        }
    }


    public virtual void Main()
    {
    }
}
