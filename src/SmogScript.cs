/*
 * Drives a smog layer that climbs faster the higher it gets and is pulled up to stay within
 * max_distance below the player. It destroys whatever other than the player enters its trigger,
 * and fades its sound in as the main camera comes near.
 */
using UnityEngine;

[System.Serializable]
public class SmogScript : MonoBehaviour
{
	public Transform player;
		
	public float rise_speed;
	public float max_distance;	// max distance to player
	public float direction = 1f;
		
	private float max_volume;

	private float smog_height;
	private bool first_time;
	
	public virtual void Awake () 
	{
		smog_height = transform.position.y;
		max_volume = PlayerPrefs.GetFloat("fxVolume",0.3f);
		first_time = true;
		audio.enabled = true;
	}
	
	public virtual void Fade()
	{
		if(max_volume > 0)
			max_volume -= Time.deltaTime*0.25f;
	}
		
	public virtual void OnTriggerEnter( Collider other  )
	{
		if(other.gameObject != player.gameObject)
		{
			if(other.transform.parent)
			{
				if(other.transform.parent.name == "Cog")
					Destroy(other.transform.parent.gameObject);
				else
					Destroy (other.gameObject );	
			}
			else
				Destroy (other.gameObject);
				
		}
	}		
		
	public virtual void FixedUpdate () {

		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();

		// Speed is 2 plus height/1000, capped at 8: at height 3000 it rises 5 units per second,
		// and from 6000 upward it stays at 8.
		rise_speed = Mathf.Min(8f,2f+smog_height/1000f);
		
		transform.position = new Vector3(transform.position.x, smog_height, transform.position.z);
		smog_height+= rise_speed * Time.deltaTime;

		// moves smoke upwards		
		if(player.position.y - transform.position.y  > max_distance)
			smog_height = player.position.y - max_distance;
			
		
		float camera_distance = Camera.main.transform.position.y - transform.position.y;
		
		if(camera_distance <= max_distance*0.75f)
		{
			//  glitch!
			if(first_time)
				return;
 			
			float normalized = 1;
			if(max_distance != 0)
				normalized = camera_distance/(max_distance*0.75f);
			
				// Squaring makes the sound swell late: with max_distance 20 the threshold is 15,
				// and a camera 7.5 above the smog gives 0.5 squared to 0.25, so the volume is 75%
				// of max_volume.
				normalized*=normalized;
			audio.volume= Mathf.Lerp(max_volume,0,normalized);
					
		}
		else
		{
			audio.volume = 0;
			first_time = false;
		}
			
			
			
	}
	

}
