/*
 * Caches the smog object from GlobalInstances when the gear starts.
 */
using System;
using UnityEngine;

[Serializable]
public class HorizontalCog : MonoBehaviour
{
	private float gear_radius;
    private GameObject smog;

    public virtual void Start()
    {
        smog = GlobalInstances.instance.smog;
    }

    public virtual void Main()
    {
    }
}
