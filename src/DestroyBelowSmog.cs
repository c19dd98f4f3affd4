/*
 * Destroys this object once it sits more than 50 units below the object named Smog. The check
 * starts after 2 seconds and then repeats at a whole-second interval of 1 to 4, drawn once in
 * Awake.
 */
using UnityEngine;

[System.Serializable]
public class DestroyBelowSmog : MonoBehaviour
{
	GameObject smog;
	
	public virtual void Awake()
	{
		this.smog = GameObject.Find("Smog");
		InvokeRepeating("CheckSmoke", 2, Random.Range(1, 5));
	}

	public virtual void CheckSmoke()
	{
		if (this.smog == null)
		{
			return;
		}
		if (this.transform.position.y < this.smog.transform.position.y - 50)
		{
			Object.Destroy(this.gameObject);
		}
	}
	
	public virtual void Main()
	{
	}

}
