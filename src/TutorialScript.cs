/*
 * Runs the first-play tutorial. Unless the tutorial preference is already 0, it stops the smog
 * script, slows time to 0.6 and rewrites a TextMesh hint from the player's state every frame. Once
 * the player climbs above 100, it shows a closing message and restores normal time. About two
 * seconds later it clears the preference and loads the game scene.
 */
using UnityEngine;

[System.Serializable]
public class TutorialScript : MonoBehaviour {
	
	public GameObject tutorialGUI;
	public TextMesh message;
	public GUIStyle tutorial_style;
	public float time_scale = 0.1f;
	public Texture2D panel;
	public Texture2D blackpanel;
	public Texture2D button_tut;
	public Texture2D button_tut_pressed;
	
	private GameObject mouse;
	private PlayerScript mouse_script;
	private GameObject smog;
		
	private float delta_t;
	private bool end_tutorial;
	
	private bool classicControlOn;
	private bool didFirstGrab;
	private bool changeMessage;
	private int fx,fy; // message animation
	
	// Use this for initialization
	public virtual void Start () 
	{		
		
		smog = GameObject.Find("Smog");
		mouse = GameObject.Find("Mouse");
		mouse_script = mouse.GetComponent("PlayerScript") as PlayerScript;
		smog.SetActive(true);
		
		classicControlOn = PlayerPrefs.GetInt("classicControl",0) == 1;

		delta_t = 1f;
		
		end_tutorial = false;
		didFirstGrab = false;
		changeMessage = false;
		
		// The tutorial runs only while the "tutorial" key is 1, its default; otherwise both
		// objects are destroyed and the game keeps its speed.
		if(PlayerPrefs.GetInt("tutorial",1) == 0)
		{			
			Destroy(tutorialGUI.gameObject);
			Destroy(gameObject);
			return;
		}
		else
		{
			// Disabling SmogScript stops the smog's per-step rising and volume updates for the
			// length of the tutorial.
			SmogScript script =  smog.GetComponent("SmogScript") as SmogScript;
			script.enabled = false;
		}

		message.text = "Climb, Oddy! Climb away!";
		
		
		Time.timeScale = 0.6f;
	}
	
	public virtual void Update () 
	{	
		if(mouse.transform.position.y > 100 && !end_tutorial) 
		{
			// Starting the timer at 0 arms the countdown below; delta_t grows by half of deltaTime
			// each frame, so it passes 1 after about two seconds at time scale 1.
			delta_t = 0f;
			end_tutorial = true;
			Time.timeScale = 1f;
		}
		
		if(mouse.transform.position.y < -2 && !changeMessage)
		{
			if(classicControlOn)
				message.text = "Touch & hold the right side of the screen\nto grab onto cogs";
		}

		
		if(delta_t < 1) 
			delta_t+=Time.deltaTime*0.5f;
		
		if(delta_t > 1)
		{
			Time.timeScale = 1f;
			GlobalInstances.instance.smog.SetActive(false);
			PlayerPrefs.SetInt("tutorial",0);
			Application.LoadLevel("game");
		}
		
		int state = mouse_script.GetState();
		bool isGrabbing = mouse_script.IsGrabbing();
			
		
		if(!end_tutorial)
		{
			if(state == PlayerScript.JUMPING)
			{
				if(didFirstGrab && !mouse_script.IsTired())
				{
					if(classicControlOn)
						message.text = "Tap the left side of the screen\nto jump in midair";
					else
						message.text = "Tap to jump in midair";
				}
				
				if(changeMessage)
				{
					if(classicControlOn)
						message.text = "Touch & hold the right side of the screen\nto grab onto cogs";
				}
			}
			else if(state == PlayerScript.GRABBING_COG)
			{
				// changeMessage flips on every frame spent grabbing. The first grab enables the
				// midair-jump hint whenever the player later jumps and is not tired.
				changeMessage = !changeMessage;
				didFirstGrab = true;
			
				if(classicControlOn)
					message.text = "Release to jump in the direction you are facing";
				else
					message.text = "Tap to jump in the direction you are facing";
			}
			else if(state == PlayerScript.CLIMBING)
			{
				message.text = "Oddy will climb walls by himself";
			}
		}
		
			
		// Until the tutorial ends, delta_t is pinned to 1, which fails both the < 1 and > 1 checks
		// above, so the countdown cannot start early.
		if(end_tutorial)
		{
		 	message.text = "Well done!";	
		}
		else
			delta_t = 1;
	}
}
