using System;
using UnityEngine;

[Serializable]
public class RocketCog : MonoBehaviour
{
	public  Texture             open_ship;
    public  Texture             closed_ship;
    public  ParticleEmitter     fire_particles;
    private float               gear_size;
    private GameObject          smog;
    private GameObject          mouse;
    private bool                launched;
    private bool                broken;
    private ConstantForce       cforce;
    private DirectorScript      director_script;

    public virtual void Start()
    {
        smog = GlobalInstances.instance.smog;
        mouse = GlobalInstances.instance.mouse;
        director_script = GlobalInstances.instance.director_script;

        launched = false;
        broken = false;

        InvokeRepeating("CheckSmoke", 1, 2);
    }

    public virtual void Update()
    {
        // Launch happens once, when the player makes the child count two.
        if (transform.childCount == 2 && !launched)
        {
            FXManager.instance.play("ROCKET_START");

            renderer.material.mainTexture       = closed_ship;

            launched                            = true;

            // The player is snapped into the seat in local space, in front of the ship by 0.2 on
            // z.
            mouse.transform.localPosition       = new Vector3(0, 0.1f, 0.2f);
            mouse.transform.rotation            = Quaternion.identity;

            var __mouser__ = (PlayerScript)mouse.GetComponent("PlayerScript");
            __mouser__.ChangeState(PlayerScript.MOUNTING);

            rigidbody.useGravity = true;

            Invoke("StartRockets", 1f);
            Invoke("StopRockets", 3.5f);
        }

        // Until the rockets fire, the ship jitters 0.1 left or right each frame as a shake.
        if (launched && !cforce)
        {
            var __not_faster_shit__ = UnityEngine.Random.value;

            if (__not_faster_shit__ > 0.5f)
            {
                __not_faster_shit__ = 0.1f;
            }
            else
            {
                __not_faster_shit__ = -0.1f;
            }

            var __pos__ = transform.position;
            __pos__.x = transform.position.x + __not_faster_shit__;

            transform.position = __pos__;
        }
    }

    public virtual void StartRockets()
    {
        FXManager.instance.play("ROCKET_ROCKETS");
        fire_particles.emit = true;
        // z = -0.20 draws the ship in front while it flies.
        transform.position = new Vector3(transform.position.x, transform.position.y, -0.20f);

        cforce = (ConstantForce)gameObject.AddComponent(typeof(ConstantForce));

        var __force__ = cforce.force;
        __force__.y = 50;
        cforce.force = __force__;

        // Both markers are placed 250 units above the ship when the rockets fire.
        director_script.SetForbiddenHeight(transform.position.y + 250, 1f);
        director_script.PlaceAnchorGear(transform.position + new Vector3(0, 250, 0));
    }

    public virtual void StopRockets()
    {
        fire_particles.emit = false;

        var __force__ = cforce.force;
        // After 2.5 s of thrust the force turns to -15, so the ship slows and falls before Break.
        __force__.y = -15;
        cforce.force = __force__;

        Invoke("Break", 2.5f);
    }

    public virtual void Break()
    {
        FXManager.instance.play("ROCKET_BREAK");

        // Removing the collider lets the broken ship fall through everything.
        Destroy(collider);

        // Range(0,10) gives 0..9; 0..4 becomes -1 and 5..9 becomes 1, a fair coin for the spin
        // direction.
        var __random_val__ = UnityEngine.Random.Range(0, 10);
        if (__random_val__ < 5)
        {
            __random_val__ = -1;
        }
        else
        {
            __random_val__ = 1;
        }

        if (transform.childCount == 2)
        {
            var __mouser__ = (PlayerScript)mouse.GetComponent("PlayerScript");
            __mouser__.MakeGroggy(0.7f);
            __mouser__.grabbing                   = false;
            __mouser__.SetFree();
            mouse.transform.parent                = null;
            mouse.rigidbody.isKinematic           = false;
            mouse.rigidbody.velocity              = new Vector3(0, 25, 0);
            // The player and the ship spin opposite ways, 5 and -5 rad/s.
            mouse.rigidbody.angularVelocity       = new Vector3(0, 0, 5 * __random_val__);
            __mouser__.ChangeState(PlayerScript.JUMPING);
            StatsManager.instance.Rockets();
        }

        renderer.material.mainTexture           = open_ship;
        var __angular__                         = rigidbody.angularVelocity;
        __angular__.z                           = -5 * __random_val__;

        rigidbody.angularVelocity               = __angular__;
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
            Destroy(gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
