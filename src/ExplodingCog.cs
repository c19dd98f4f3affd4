/*
 * A gear that throws off whatever it holds after a random delay and then blows itself up. Start
 * scales its sound by the saved "fxVolume" preference, which defaults to 1. Update ties the
 * ticking sound and a pending Explode to whether the gear has a child. Explode fires only if the
 * gear still has one.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplodingCog : MonoBehaviour
{
	public  GameObject  explosion_prefab;
    private float       gear_size;
    private GameObject  smog;
    private GameObject  mouse;
    private PlayerScript mouse_script;

    public virtual void Start()
    {
        smog                    = GlobalInstances.instance.smog;
        mouse                   = GlobalInstances.instance.mouse;
        mouse_script            = GlobalInstances.instance.mouse_script;

        audio.volume = audio.volume * PlayerPrefs.GetFloat("fxVolume", 1f);
    }

    public virtual void Update()
    {
        // While held, one Explode is queued with a whole-number delay of 1 to 4 s; letting go
        // cancels it.
        if (transform.childCount != 0)
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }

            if (!IsInvoking("Explode"))
            {
                Invoke("Explode", UnityEngine.Random.Range(1, 5));
            }
        }
        else
        {
            if (audio.isPlaying)
            {
                audio.Stop();
            }
            CancelInvoke("Explode");
        }
    }

    public virtual void Explode()
    {
        if (transform.childCount != 0)
        {
            FXManager.instance.play("TELEPORT_EXPLODE");

            mouse_script.MakeGroggy(0.1f);

            mouse.transform.parent = null;
            mouse.rigidbody.isKinematic = false;

            // Normalizing gives a random direction at speed 50. If both random parts were exactly
            // zero, the normalized vector and so the velocity would be zero.
            var random_vel = new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), 0);

            mouse.rigidbody.velocity = random_vel.normalized * 50;

            Instantiate(explosion_prefab, transform.position, Quaternion.identity);
            mouse_script.ChangeState(PlayerScript.JUMPING);

            // Destroy takes effect at the end of the frame, so the stats call below still runs.
            Destroy(gameObject);

            StatsManager.instance.BombCogGrabbed();
        }
    }


    public virtual void Main()
    {
    }
}
