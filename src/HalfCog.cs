/*
 * Swings back and forth. Start finds the smog and the dust emitter and starts Turn, which every
 * 1.5 s brakes the spin and then reverses it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class HalfCog : MonoBehaviour
{
	private GameObject          smog;
    private bool                turnLeft;
    private ParticleEmitter     dust_particles;

    public virtual void Start()
    {
        turnLeft = true;

        if (!GlobalInstances.instance)
        {
            smog = GameObject.Find("Smog");
        }
        else
        {
            smog = GlobalInstances.instance.smog;
        }

        dust_particles = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));

        StartCoroutine(Turn());
    }

    public virtual IEnumerator Turn()
    {
        // The velocity is captured once, so each reversal restores the full starting speed rather
        // than the braked one. For example, z = 3 becomes -3 after 1.5 s and 3 again after 3 s.
        var angular_velocity = rigidbody.angularVelocity;

        while (true)
        {
            yield return new WaitForSeconds(1f);

            // Heavy angular drag for half a second slows the spin before it flips.
            rigidbody.angularDrag = 5;

            yield return new WaitForSeconds(0.5f);

            rigidbody.angularDrag = 0;

            angular_velocity *= -1f;


            rigidbody.angularVelocity = angular_velocity;
        }
    }

    public virtual void Main()
    {
    }
}
