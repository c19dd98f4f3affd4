/*
 * Holds the mouse on a gear, throws it straight up and then frees it. While the gear has a child
 * and its animation is idle, Update pulls the mouse toward a point half the renderer's height
 * below the gear's center and queues Catapult. Catapult plays the animation and schedules Throw
 * 0.25 s later, which launches the mouse at 50 units/s if something is still attached. FreeMouse
 * ends the groggy state 1.5 s after that. Every 2 s, CheckSmoke removes the gear's parent object
 * once the gear sinks below the smog.
 */
using System;
using UnityEngine;

[Serializable]
public class CatapultCog : MonoBehaviour
{
	private GameObject      mouse;
    private PlayerScript    mouse_script;
    private GameObject      smog;
    private float           correct_t;
    private bool            in_use;
    private DirectorScript  director_script;
    bool launch;

    public virtual void Start()
    {
        smog            = GlobalInstances.instance.smog;
        mouse           = GlobalInstances.instance.mouse;
        mouse_script    = GlobalInstances.instance.mouse_script;
        director_script = GlobalInstances.instance.director_script;

        launch          = false;
        correct_t       = 0;
        in_use          = false;

        InvokeRepeating("CheckSmoke", 1, 2);
    }

    public virtual void Update()
    {
        // Skipping frames while the animation plays keeps the mouse from being pulled again and
        // re-queued during the throw.
        if (animation.isPlaying) { return; }

        if (transform.childCount > 0)
        {
            // A large groggy value keeps the mouse held until FreeMouse sets it back to 0.
            mouse_script.MakeGroggy(1000);

            // in_use makes the catapult sound play only once per hold.
            if (!in_use)
            {
                FXManager.instance.play("CATAPULT");
            }
            in_use = true;

            var pos_x               = mouse.transform.position;
            pos_x.x                 = Mathf.Lerp(mouse.transform.position.x, transform.position.x, correct_t);

            mouse.transform.position = pos_x;
            var pos_y               = mouse.transform.position;
            // Each frame blends from the mouse's current position, so with correct_t rising by
            // deltaTime the pull tightens quickly. The mouse sits exactly on the target once
            // correct_t reaches 1.
            pos_y.y                 = Mathf.Lerp(mouse.transform.position.y, (transform.position.y - (renderer.bounds.size.y * 0.5f)), correct_t);

            mouse.transform.position = pos_y;

            if (correct_t < 1)
            {
                correct_t += Time.deltaTime;
            }

            mouse_script.ChangeState(PlayerScript.CATAPULTING);

            // This runs every frame while held and not animating; one Catapult call is queued at a time.
            if (!IsInvoking("Catapult"))
            {
                Invoke("Catapult", 0.25f);
            }
        }
    }

    public virtual void Catapult()
    {
        animation.Play();
        launch = true;
        Invoke("Throw", 0.25f);
    }

    public virtual void Throw()
    {
        // Throw launches only when something is still attached; otherwise it just clears the
        // flags.
        if (transform.childCount != 0)
        {
            mouse.transform.rotation                = Quaternion.identity;
            mouse.transform.parent                  = null;
            mouse.gameObject.rigidbody.isKinematic  = false;

            mouse.gameObject.rigidbody.velocity     = new Vector3(0, 50, 0);

            mouse.transform.rotation                = Quaternion.identity;

            launch                                  = false;
            in_use                                  = false;

            StatsManager.instance.Catapults();

            Invoke("FreeMouse", 1.5f);
        }

        launch = false;
        in_use = false;
    }

    public virtual void FreeMouse()
    {
        mouse_script.MakeGroggy(0);
        mouse_script.ChangeState(PlayerScript.JUMPING);
    }

    public virtual void CheckSmoke()
    {
        if (transform.position.y < smog.collider.transform.position.y)
        {
            // A mouse holding the gear is detached first, so it is not destroyed with the gear.
            if (GlobalInstances.instance.mouse.transform.parent == transform)
            {
                GlobalInstances.instance.mouse.transform.parent = null;
            }
            Destroy(transform.parent.gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
