/*
 * Moves a prisoner straight up at prisoner_speed, but only on frames its PrisonerAnimationSheet
 * reports as below 3 or above 19, so its climb is tied to the animation. Every 2 seconds, starting
 * 2 seconds after Start, it compares its height with the shared smog object and destroys its
 * parent object once it is below the smog. Liberate counts the rescue, plays an effect and
 * destroys the parent the same way.
 */
using UnityEngine;

[System.Serializable]
public class PrisonerScript : MonoBehaviour
{
	// Vertical speed	
	public float prisoner_speed = 5.0f;
	public ParticleEmitter explosion_prefab;
	

	private PrisonerAnimationSheet animation_script; // stores reference to calling script
	private GameObject smog;
	
	// Use this for initialization
	public virtual void Start () 
	{
		animation_script = GetComponent(typeof(PrisonerAnimationSheet)) as PrisonerAnimationSheet;
		animation_script.SetAnimation("move");
		transform.localScale = new Vector3(6,3,1);
			
		if(transform.position.x < 0)
		{
			transform.rotation = Quaternion.Euler( 0, 0, -90);	
		}
		else
		{
			transform.rotation = Quaternion.Euler( 0, 0, -90);			
		}
		
		smog = GlobalInstances.instance.smog;
		InvokeRepeating("CheckSmoke",2f,2f);
		
	}
	
	public virtual void Update () 
	{
		if(animation_script.GetCurrentFrame() < 3 || animation_script.GetCurrentFrame() > 19)
			transform.position = new Vector3(transform.position.x, transform.position.y + prisoner_speed * Time.deltaTime, transform.position.z);
		
	}
		
	public virtual void Liberate()
	{
		StatsManager.instance.PrisonersFreed();
		FXManager.instance.play("FREE");
		// The effect spawns a quarter of the sprite's height above its center, because extents.y
		// is already half the bounds height.
		Instantiate(explosion_prefab,transform.position + new Vector3(0,renderer.bounds.extents.y * 0.5f),Quaternion.identity);
		Destroy(transform.parent.gameObject);
	}
	
	public virtual void CheckSmoke()
	{
		if(smog)
		{
			if(transform.position.y < smog.transform.position.y)
			{
				Destroy(transform.parent.gameObject);
			}
		}
	}
}
