/*
 * A teleport cabin that shoots the mouse up and catches it 200 units higher. When the cabin first
 * has four children, Update starts the effects, seats the mouse, shows its "Estela" child and
 * schedules StartTeleportation 2 s later. That step fires the mouse upward without gravity.
 * TeleportCabin then moves the cabin up, ReceiveSubject polls until the mouse arrives, and
 * CompleteTeleportation releases the mouse and destroys the cabin. mouse_original_cforce carries
 * the mouse's vertical constant force from the send step to the release step.
 */
using System;
using UnityEngine;

[Serializable]
public class TeleportCog : MonoBehaviour
{
	public  Transform       capsule;
    public  Texture         open_cabine;
    public  Texture         closed_cabine;
    public  Texture         brightlight;
    public  GameObject      explosion_prefab;
    public  Transform       effectA;
    public  Transform       effectB;
    private float           light_intensity;
    private float           gear_size;
    private GameObject      smog;
    private GameObject      mouse;
    private PlayerScript    mouse_script;
    private bool            launched;
    private float           mouse_original_cforce;
    private float           transition;
    private DirectorScript  director_script;
    private ParticleSystem  mist_particles;

    public virtual void Start()
    {
        smog            = GlobalInstances.instance.smog;
        mouse           = GlobalInstances.instance.mouse;
        mouse_script    = GlobalInstances.instance.mouse_script;
        director_script = GlobalInstances.instance.director_script;

        mist_particles  = capsule.particleSystem;

        launched = false;
        transition = 0;
        light_intensity = 0;

        InvokeRepeating("CheckSmoke", 1, 2);
    }

    public virtual void Update()
    {
        // Four children start the sequence, and launched keeps this block to once per cabin.
        if (transform.childCount == 4 && !launched)
        {
            FXManager.instance.play("TELEPORT_START");

            effectA.gameObject.animation.Play();
            effectB.gameObject.animation.Play();

            launched = true;

            mouse.transform.localPosition       = new Vector3(0, 0.1f, 0.2f);
            mouse.transform.rotation            = Quaternion.identity;

            var player_script = (PlayerScript)mouse.GetComponent("PlayerScript");

            var trans = mouse.transform.Find("Estela");
            trans.gameObject.SetActive(true);

            renderer.material.mainTexture       = closed_cabine;
            mist_particles.Stop();
            player_script.ChangeState(PlayerScript.TELEPORTING);

            Invoke("StartTeleportation", 2f);
        }
    }

    public virtual void StartTeleportation()
    {

        if (transform.childCount == 4)
        {
            FXManager.instance.play("TELEPORT_SEND");

            var player_script = (PlayerScript)mouse.GetComponent("PlayerScript");

            // The large groggy value keeps the mouse helpless for the flight;
            // CompleteTeleportation lowers it to 0.7.
            player_script.MakeGroggy(10000);

            mouse.transform.parent              = null;
            mouse.rigidbody.isKinematic         = false;
            // The original y force is saved before it is zeroed, so CompleteTeleportation can put
            // it back.
            mouse_original_cforce               = mouse.rigidbody.constantForce.force.y;
            mouse.rigidbody.useGravity          = false;

            var force                           = mouse.rigidbody.constantForce.force;
            force.y                             = 0;
            mouse.rigidbody.constantForce.force = force;

            var velocity                        = mouse.rigidbody.velocity;
            // With gravity off and no vertical force, the mouse keeps its climb of 100 units/s
            // unless something else slows it.
            velocity.y                          = 100;
            mouse.rigidbody.velocity            = velocity;

            // Starts the full-screen flash that OnGUI fades out.
            light_intensity                     = 1f;
        }

        // The cabin moves whether or not the mouse was sent.
        Invoke("TeleportCabin", 0.1f);
    }

    public virtual void TeleportCabin()
    {
        var pos                     = transform.position;
        pos.y                       = transform.position.y + 200;

        transform.position          = pos;

        // The director gets a height and an anchor gear 5 units above the cabin's new spot.
        director_script.SetForbiddenHeight(transform.position.y + 5, 1f);
        director_script.PlaceAnchorGear(transform.position + new Vector3(0, 5, 0));

        effectA.gameObject.SetActive(false);
        effectB.gameObject.SetActive(false);

        Invoke("ReceiveSubject", 0.1f);
    }

    public virtual void ReceiveSubject()
    {
        if (mouse.transform.position.y > transform.position.y - 5)
        {
            FXManager.instance.play("TELEPORT_RECEIVE");

            mouse.rigidbody.velocity            = mouse.rigidbody.velocity * 0;
            mouse.transform.position            = transform.position;
            mouse.transform.parent              = transform;
            mouse.rigidbody.isKinematic         = true;
            mouse_script.ChangeState(PlayerScript.MOUNTING);
            Invoke("CompleteTeleportation", 1f);
        }
        else
        {
            // Otherwise it checks again every 0.03 s for as long as the mouse stays below that
            // line.
            Invoke("ReceiveSubject", 0.03f);
        }
    }

    public virtual void CompleteTeleportation()
    {
        FXManager.instance.play("TELEPORT_EXPLODE");

        // Range(0, 10) gives 0–9, so below 5 means spin -1 and anything else means 1. The mouse
        // then leaves upward at 25, spinning at 5 × that.
        var spin_direction = UnityEngine.Random.Range(0, 10);
        if (spin_direction < 5)
        {
            spin_direction = -1;
        }
        else
        {
            spin_direction = 1;
        }

        mouse_script.MakeGroggy(0.7f);
        mouse_script.grabbing               = false;
        mouse_script.SetFree();
        mouse.transform.parent              = null;
        mouse.rigidbody.isKinematic         = false;

        var force                           = mouse.rigidbody.constantForce.force;
        force.y                             = mouse_original_cforce;
        mouse.rigidbody.constantForce.force = force;

        mouse.rigidbody.velocity            = new Vector3(0, 25, 0);
        mouse.rigidbody.angularVelocity     = new Vector3(0, 0, 5 * spin_direction);

        var trans = mouse.transform.Find("Estela");
        // The trail shown at the start is hidden again on release.
        trans.gameObject.SetActive(false);

        mouse_script.ChangeState(PlayerScript.JUMPING);
        StatsManager.instance.Teleports();

        Instantiate(explosion_prefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public virtual void OnGUI()
    {
        if (light_intensity > 0)
        {
            // Alpha falls by 0.5 per second, so the flash fades from 1 to nothing in about 2 s.
            light_intensity -= Time.deltaTime * 0.5f;
            GUI.color = new Color(1, 1, 1, light_intensity);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), brightlight);
        }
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
