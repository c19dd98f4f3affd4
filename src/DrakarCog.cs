/*
 * Declares a radius field and a smog field, while Start and Main have empty bodies.
 */
using System;
using UnityEngine;

[Serializable]
public class DrakarCog : MonoBehaviour
{
	private float gear_radius;
    private GameObject smog;

    public virtual void Start()
    {
    }

    public virtual void Main()
    {
    }
}
