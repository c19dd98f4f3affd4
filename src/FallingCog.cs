/*
 * Breaks loose one second after the gear first has two children. FreeFall records the stat, plays
 * the breaking sound, starts the dust and turns gravity on.
 */
using System;
using UnityEngine;

[Serializable]
public class FallingCog : MonoBehaviour
{
	private float               gear_size;
    private GameObject          smog;
    private bool                auto_destruct;
    private ParticleEmitter     dust_particles;

    public virtual void Start()
    {
        auto_destruct = false;
        smog = GlobalInstances.instance.smog;
        dust_particles = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
    }

    public virtual void Update()
    {
        // auto_destruct is never cleared, so FreeFall is scheduled only once per gear.
        if ((!auto_destruct) && transform.childCount == 2)
        {
            auto_destruct = true;

            Invoke("FreeFall", 1);
        }
    }

    public virtual void FreeFall()
    {
        StatsManager.instance.FallingCogGrabbed();
        FXManager.instance.play("COG_BREAKS");

        dust_particles.emit = true;
        rigidbody.useGravity = true;

        // Only z changes, to -0.10; x and y keep their values.
        transform.position = new Vector3(transform.position.x, transform.position.y, -0.10f);
    }

    public virtual void Main()
    {
    }
}
