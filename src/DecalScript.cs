/*
 * Turns the decal to face inward when it starts: at x of zero or more it yaws by -80 degrees, and
 * on the negative side by 80.
 */
using UnityEngine;

[System.Serializable]
public class DecalScript : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start()
	{
		if (this.transform.position.x >= 0)
		{
			this.transform.rotation = Quaternion.Euler(0, -80, 0);
		}
		else
		{
			this.transform.rotation = Quaternion.Euler(0, 80, 0);
		}
	}
	
	public virtual void Main()
	{
	}

}
