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
        // Update runs every frame while held, so Explode is queued again each frame with a fresh
        // whole-number delay of 1 to 4 s; the first one to fire wins.
        if (transform.childCount != 0)
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }

            Invoke("Explode", UnityEngine.Random.Range(1, 5));
        }
        else
        {
            if (audio.isPlaying)
            {
                audio.Stop();
            }
        }
    }

    public virtual void Explode()
    {
        // A queued Explode does nothing if the player has already let go.
        if (transform.childCount != 0)
        {
            FXManager.instance.play("TELEPORT_EXPLODE");

            mouse_script.MakeGroggy(0.1f);

            mouse.transform.parent = null;
            mouse.rigidbody.isKinematic = false;

            // Integer Range gives -5..4 per axis; a (0,0) draw normalizes to zero, so the fling
            // speed can be 0 instead of 50.
            var __random_vel__ = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), 0);

            mouse.rigidbody.velocity = __random_vel__.normalized * 50;

            Instantiate(explosion_prefab, transform.position, Quaternion.identity);
            mouse_script.ChangeState(PlayerScript.JUMPING);

            Destroy(gameObject);

            StatsManager.instance.BombCogGrabbed();
        }
    }


    public virtual void Main()
    {
    }
}
