/*
 * A rocket gear that carries the mouse upward and then breaks apart. When the gear first has two
 * children, Update closes the ship, seats the mouse and turns on gravity. It schedules
 * StartRockets at 1 s and StopRockets at 3.5 s, and Break follows 2.5 s after StopRockets. Until
 * the thrust exists, the ship jitters sideways. Every 2 s, CheckSmoke destroys the rocket once it
 * is below the smog.
 */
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
        if (transform.childCount == 2 && !launched)
        {
            FXManager.instance.play("ROCKET_START");

            renderer.material.mainTexture       = closed_ship;

            launched                            = true;

            mouse.transform.localPosition       = new Vector3(0, 0.1f, 0.2f);
            mouse.transform.rotation            = Quaternion.identity;

            var player_script = (PlayerScript)mouse.GetComponent("PlayerScript");
            player_script.ChangeState(PlayerScript.MOUNTING);

            rigidbody.useGravity = true;

            Invoke("StartRockets", 1f);
            Invoke("StopRockets", 3.5f);
        }

        // cforce stays unset until StartRockets adds it, so the shaking covers only the first
        // second after launch.
        if (launched && !cforce)
        {
            // Each frame moves x by 0.1 either way at random, so the offsets add up as a random
            // walk rather than returning to center.
            var shake = UnityEngine.Random.value;

            if (shake > 0.5f)
            {
                shake = 0.1f;
            }
            else
            {
                shake = -0.1f;
            }

            var pos = transform.position;
            pos.x = transform.position.x + shake;

            transform.position = pos;
        }
    }

    public virtual void StartRockets()
    {
        FXManager.instance.play("ROCKET_ROCKETS");
        fire_particles.emit = true;
        transform.position = new Vector3(transform.position.x, transform.position.y, -0.20f);

        cforce = (ConstantForce)gameObject.AddComponent(typeof(ConstantForce));

        var force = cforce.force;
        // Only the y component is set: 50 up while firing, switched to -15 in StopRockets so the
        // ship falls back.
        force.y = 50;
        cforce.force = force;

        // The director is given a height 250 above the firing point and an anchor gear placed
        // there.
        director_script.SetForbiddenHeight(transform.position.y + 250, 1f);
        director_script.PlaceAnchorGear(transform.position + new Vector3(0, 250, 0));
    }

    public virtual void StopRockets()
    {
        fire_particles.emit = false;

        var force = cforce.force;
        force.y = -15;
        cforce.force = force;

        Invoke("Break", 2.5f);
    }

    public virtual void Break()
    {
        FXManager.instance.play("ROCKET_BREAK");

        // Removing the collider stops further contact with the wrecked ship.
        Destroy(collider);

        // Range with int bounds returns 0–9, so values below 5 pick -1 and the rest pick 1, an
        // even split.
        var spin_direction = UnityEngine.Random.Range(0, 10);
        if (spin_direction < 5)
        {
            spin_direction = -1;
        }
        else
        {
            spin_direction = 1;
        }

        // The mouse is thrown clear only while the gear still has two children. It leaves upward
        // at 25, spinning at 5 × spin_direction, opposite to the ship's -5 × spin_direction.
        if (transform.childCount == 2)
        {
            var player_script = (PlayerScript)mouse.GetComponent("PlayerScript");
            player_script.MakeGroggy(0.7f);
            player_script.grabbing                = false;
            player_script.SetFree();
            mouse.transform.parent                = null;
            mouse.rigidbody.isKinematic           = false;
            mouse.rigidbody.velocity              = new Vector3(0, 25, 0);
            mouse.rigidbody.angularVelocity       = new Vector3(0, 0, 5 * spin_direction);
            player_script.ChangeState(PlayerScript.JUMPING);
            StatsManager.instance.Rockets();
        }

        renderer.material.mainTexture           = open_ship;
        var angular_velocity                    = rigidbody.angularVelocity;
        angular_velocity.z                      = -5 * spin_direction;

        rigidbody.angularVelocity               = angular_velocity;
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
