/*
 * Spins the gear about z at dir radians per second from the start.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuCog : MonoBehaviour
{
	public   float dir;

    public virtual void Start()
    {
        rigidbody.angularVelocity = new Vector3(0, 0, dir);
    }

    public virtual void Main()
    {
    }
}
