/*
 * Caches the smog object at start, taking it from GlobalInstances when one exists and otherwise
 * finding the object named "Smog".
 */
using System;
using UnityEngine;

[Serializable]
public class CogScript : MonoBehaviour
{
	private GameObject smog;

    public virtual void Start()
    {
        if (!GlobalInstances.instance)
        {
            smog = GameObject.Find("Smog");
        }
        else
        {
            smog = GlobalInstances.instance.smog;
        }
    }

    public virtual void Main()
    {
    }
}
