/*
 * Caches the shared smog object at Start, so GlobalInstances.instance must already be set.
 */
using UnityEngine;

[System.Serializable]
public class VerticalCog : MonoBehaviour
{
	
	float gear_size;
	GameObject smog;
	// Use this for initialization
	public virtual void Start()
	{
		this.smog = GlobalInstances.instance.smog;
	}
	
	public virtual void Main()
	{
	}

}
