/*
 * Drives the player character, a physics body that fades in with a blink, launches upward, grabs
 * spinning cogs, climbs walls, double-jumps or spends boosts, and dies when it sinks below the
 * smog. Awake reads the saved preferences and starts a chain of Invoke calls that ends in Go,
 * which makes the first jump. After that, Update runs every frame: it applies climb forces, clamps
 * the position, tracks the score and reads input. The input handlers call Grab, Jump and
 * DoubleJump, and the trigger callbacks rescue prisoners, start climbs and call GrabCog.
 * ChangeState swaps the animation, camera and sound for each state, while the free, tired, groggy
 * and grabbing flags decide which actions succeed.
 */
using UnityEngine;

[System.Serializable]
public class PlayerScript : MonoBehaviour {
    public GameObject inGameGUI;
	public GameObject joystickMessageGUI;
	
	public TextMesh boostCounterGUI;
	public TextMesh prisonersCounterGUI;
	public TextMesh heightCounterGUI;
	
	public Transform pauseButton;
	
	public ParticleSystem smogParticles;
	public GameObject boostEffect;
	
	public Texture2D playImg;
	public Texture2D pauseImg;
	
	//Con nuevo diseño
	public Texture2D prisonersImg;
	public Texture2D boostImg;
	public Texture2D panel;
	public Texture veil;
	
	public GameObject smog;
	
	public GUIText height_GUI;
	
	public Camera mainCamera;
	public Camera secondCamera;
	public GameObject gameOver;
	
	/// <summary>
	/// Holds one of the static state codes below; ChangeState is the path that applies the matching
	/// animation and camera changes.
	/// </summary>
	public int state;
	public int score			= 0;
	public int prisoners		= 0;
	public GameObject first_burst_effect;
	
	public float FIRST_JUMP_FORCE 				= 4000;
	public float JUMP_FORCE 					= 1250;
	public float CLIMB_FORCE 					= 2500;
	public float WALL_JUMP_FORCE 				= 750;
	public float DOUBLE_JUMP_VELOCITY			= 20;
	
	public static int JUMPING					= 1;
	public static int CLIMBING					= 2;
	public static int MOUNTING					= 3;
	public static int TELEPORTING				= 4;
	public static int CATAPULTING				= 5;
	public static int DEAD						= 6;
	/// <summary>
	/// Has no initializer, so it starts at 0, which keeps it apart from the other codes 1 to 6.
	/// </summary>
	public static	int GRABBING_COG;
	
	/// <summary>
	/// Smoothed position, updated in Update by averaging it half and half with the current
	/// position; Jump and the tutorial arrow use it to find the launch tangent.
	/// </summary>
	private Vector3 avg_pos;
	
	public bool grabbing				= false;
	/// <summary>
	/// Set after leaving a cog or starting a climb; in the one-button schemes a press calls
	/// DoubleJump when free and Jump otherwise.
	/// </summary>
	private bool free					= false;
	/// <summary>
	/// Seconds left during which triggers are ignored and grabbing is forced off; it starts at -1
	/// and Update counts it down.
	/// </summary>
	private float groggy 				= 0;
	
	/// <summary>
	/// One boost is earned for every third prisoner, and DoubleJump spends one once the free double
	/// jump is used up.
	/// </summary>
	private int boost 					= 0;
	
	private float current_angle 		= 0;
	private float target_angle;
	
	private bool looking_left;

	private bool climbing				= false;
	/// <summary>
	/// Starts at 50 and drops by 75 per second, so full climb force lasts about 0.67 s.
	/// </summary>
	private float climb_time;

	/// <summary>
	/// Set once the free double jump has been used; grabbing a cog, starting a climb or Go clears
	/// it.
	/// </summary>
	private bool tired;
	private PlayerAnimationSheet animation_script;
	
	private bool dead = false;

	private float start_time;
	
	private bool tutorial;
	private LineRenderer pointing_arrow;
	
	private Transform estela_negra;
	private Vector2 trazo_start;
	private Vector2 trazo;
	
	//El último tornillo al que se aferró para evitar agarrones
	public Transform last_cog;
	private float lastKeyTime;
	private bool classicControlOn;
	
	private bool fadingToMainMenu;
	
	public void  SetFree (){
		free = true;
	}

	public bool  IsFree (){
		return free;
	}
	
	public void  MakeGroggy ( float g  ){
		groggy = g;
	}

	public int  GetState (){
		return state;
	}

	public bool IsGrabbing()
	{
		return grabbing;
	}
	
	public void  Awake (){
		animation_script = (PlayerAnimationSheet)gameObject.GetComponent( "PlayerAnimationSheet" );
		estela_negra = transform.Find("EstelaNegra");
		smog = GameObject.Find("Smog");
		grabbing = false;
		tired = true;
		// A negative value lets Grab and the trigger handling work at once, because both only
		// block while groggy is above 0.
		groggy = -1;
		climbing = false;
		climb_time = 0;
		
		dead = false;
		start_time = Time.time;
		prisoners = 0;
		boost = 0;
		
		lastKeyTime = Time.timeSinceLevelLoad;
		
		// A stored value of 1 selects the hold-to-grab scheme; any other value, including a
		// missing key, selects the one-button scheme.
		classicControlOn = PlayerPrefs.GetInt("classicControl") == 1;
		
		avg_pos = transform.position;
		
		state = PlayerScript.JUMPING;
		pointing_arrow = (LineRenderer) gameObject.GetComponent(typeof(LineRenderer));
		// The default of 1 means the tutorial runs when the key has never been saved.
		if(PlayerPrefs.GetInt("tutorial",1) == 1)
		{
			tutorial = true;
			inGameGUI.SetActive(false);
		}
		else
		{
			tutorial = false;
			inGameGUI.SetActive(true);
		}
		
		// The guidance arrow is only drawn during the tutorial, so it is removed otherwise.
		if(!tutorial)
			Destroy(pointing_arrow);
		
		// The blink chain runs WakeUp after 2 s, then waits 0.5, 0.15, 0.15, 0.15 and 0.5 s, so Go
		// fires about 3.45 s after Awake.
		Invoke("WakeUp", 2);
	}

	public void  Start (){
		if(!tutorial)
			Time.timeScale = 1;
	}

	public bool  IsDead (){
		return dead;
	}
	
	public bool  IsTired (){
		return tired;
	}

	/// <summary>
	/// Sets only the presentation and parenting for each state; callers handle rigidbody changes
	/// such as isKinematic themselves.
	/// </summary>
	public void  ChangeState ( int new_state  ){
		state = new_state;
		if(state == PlayerScript.GRABBING_COG)
		{
			animation_script.SetAnimation("still");
			// Reads the parent's rigidbody, so the player must already be parented to the cog, as
			// GrabCog does before calling here.
			if(transform.parent.rigidbody.angularVelocity.z < 0)
				horizontal_flip(true);
			else
				horizontal_flip(false);
			FXManager.instance.play("GRAB");
		}
		else if(state == PlayerScript.JUMPING)
		{
			transform.parent = null;
			secondCamera.enabled = true;
			animation_script.SetAnimation("jump");
			FXManager.instance.play("JUMP");
		}
		else if(state == PlayerScript.CLIMBING)
		{
			transform.parent = null;
			animation_script.SetAnimation("climb");
			// Faces the wall, which is judged from the screen side the player is on.
			if(transform.position.x < 0)
				horizontal_flip(false);
			else
				horizontal_flip(true);
			
			FXManager.instance.play("CLIMB");
		}
		else if(state == PlayerScript.MOUNTING)
		{
			secondCamera.enabled = false;
			animation_script.SetAnimation("still");
		}
		else if(state == PlayerScript.TELEPORTING)
		{
			secondCamera.enabled = false;
			animation_script.SetAnimation("teleport");
		}
		else if(state == PlayerScript.CATAPULTING)
		{
			animation_script.SetAnimation("jump");
		}
		else if(state == PlayerScript.DEAD)
		{
			transform.parent = null;
		}
	}

	public void  WakeUp (){
		renderer.enabled = true;
		Invoke("Blink1", 0.5f);
	}

	public void  Blink1 (){
		renderer.enabled = false;
		Invoke("Blink2", 0.15f);
	}

	public void  Blink2 (){
		renderer.enabled = true;
		Invoke("Blink3", 0.15f);
	}

	public void  Blink3 (){
		renderer.enabled = false;
		Invoke("Blink4", 0.15f);
	}
	
	public void  Blink4 (){
		renderer.enabled = true;
		Invoke("Go", 0.5f);
	}

	public void  Go (){
		// Velocity is zeroed so the first jump force starts from rest, whatever motion the body
		// had before.
		constantForce.enabled = true;
		smogParticles.Play();
		secondCamera.enabled = true;
		rigidbody.velocity = Vector3.zero;
		tired = false;
		ChangeState(PlayerScript.JUMPING);
		rigidbody.AddForce(new Vector3( 0, FIRST_JUMP_FORCE, 0 ));
		if(first_burst_effect)
			first_burst_effect.SetActive(true);
	}

	public void  horizontal_flip ( bool looking_right  ){
		animation_script.HorizontalMirror( looking_right );
		looking_left = !looking_right;
		}

	/// <summary>
	/// OnTriggerStay runs for every overlapping collider; while dead or groggy, all contacts are
	/// ignored.
	/// </summary>
	public void  OnTriggerStay ( Collider other  ){
		
		if(dead)
			return;
		
		if(groggy > 0)
			return;
		
		if(other.gameObject.name == "Crawler")
		{
			prisoners++;			
			prisonersCounterGUI.text = "x "+ prisoners;
			
			// Every third rescue adds a boost; for example the 3rd and 6th prisoners each give
			// one.
			if(prisoners%3 == 0)
			{
				boost++;
				boostCounterGUI.text = "x "+boost;
			}

		
			other.gameObject.BroadcastMessage("Liberate");
			//Message_PrisonerRescued
		    GlobalInstances.instance.achievements.SendMessage("Message_PrisonerRescued");
		}
		else
		{
			if(state == PlayerScript.JUMPING)
		    {
				// Touching a wall while airborne turns into a climb.
				if( other.gameObject.name == "Wall" && groggy <= 0) 
				{
					StartClimbing();
				}
				else if( other.gameObject.name == "Wall" && groggy > 0)
				{
					HitWall();
				}
			}
			
			// In the one-button scheme cogs are only grabbed while the grabbing flag is set, and
			// Update sets it each frame unless groggy.
			if(!grabbing)
				return;

			// The classic scheme passes any collider; the other scheme requires a cog other than
			// the one last left.
			if(classicControlOn)
				GrabCog(other);
			else
			{				
				if(other.gameObject.name =="Cog" && other.transform != last_cog)
					GrabCog(other);
			}
		}
		
		
	}
	
	public void OnTriggerExit(Collider other)
	{
		// The last cog is forgotten only once the player is unparented and has left its trigger,
		// so it can be grabbed again later.
		if(transform.parent == null && other.transform==last_cog){
			last_cog = null;
		}
	}

	public void  EndGame (){
		gameOver.SetActive(true);
		GameOver g = (GameOver)gameOver.GetComponent( "GameOver" );
		// The play time is measured from Awake, not from the moment Go launches the player.
		g.SetScore( score, prisoners, (Time.time-start_time) );
		//Mensaje a logros
		GlobalInstances.instance.achievements.SendMessage("Message_GameOver");
	}

	/// <summary>
	/// Outside the tutorial this kills the player and schedules the game-over screen; in the
	/// tutorial it bounces the player back toward the centre instead.
	/// </summary>
	public void  Die (){
		if(!tutorial)
		{
			ChangeState(PlayerScript.DEAD);
			dead = true;
			transform.parent = null;
			// A large groggy value makes OnTriggerStay ignore everything after death.
			MakeGroggy(1000);
			rigidbody.isKinematic = false;
			rigidbody.velocity = Vector3.zero;
			renderer.enabled = false;
			MusicManager.instance.audio.Stop();
			FXManager.instance.play("DEATH");
			Invoke("EndGame",3);
		}
		else
			rigidbody.velocity = new Vector3(-transform.position.x*0.5f,50,0);
	}
	
	public void  Update (){
		// The old value's weight halves each frame, so the average closes in on the real position
		// within a few frames.
		avg_pos = avg_pos*0.5f + transform.position * 0.5f;
		
		if(dead)
		{
			// While dead, the body is pinned to the smog's height as the smog fades.
			transform.parent = null;
			SmogScript s = (SmogScript)smog.GetComponent( "SmogScript" );
			s.Fade();
			float smog_y = smog.transform.position.y;
			transform.position = new Vector3(transform.position.x, smog_y, transform.position.z);
		}
		else
		{
		    if(!dead)
		        if( transform.position.y < smog.transform.position.y - 1 )
		        {
					Die();
				}
		
			if( groggy > 0)
			{
				groggy-=Time.deltaTime;
				grabbing = false;
			}
			
			// Keeps x within the play area of -12 to 12.
			float x_clamp = Mathf.Clamp(transform.position.x,-12,12);
			transform.position = new Vector3(x_clamp, transform.position.y, transform.position.z);
				
			if(tutorial)
			{
				if(state == GRABBING_COG)
				{
					pointing_arrow.enabled = true;
					pointing_arrow.SetPosition(0,transform.position);
					// The arrow shows the launch direction with the same cross product that Jump
					// uses, drawn at length 2.
					pointing_arrow.SetPosition(1,transform.position + 2.0f * Vector3.Cross((transform.parent.position-avg_pos).normalized,transform.parent.rigidbody.angularVelocity));
				}
				else
					pointing_arrow.enabled = false;
			}
			
			if(state == PlayerScript.JUMPING)
			    if(transform.position.z != -0.3f)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, -0.3f);
				}
			
			if(state == PlayerScript.CLIMBING)
			{
				// Climb_time equals exactly 50 only on the first climb frame, before the first
				// decrement.
				if (climb_time==50)
				{
					// Porque sino queda rebotando
					rigidbody.velocity = rigidbody.velocity*0;
					rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);
					}
				// At 60 fps this takes away 1.25 per frame, so after about 40 frames the climb
				// force drops to half.
				climb_time -= (75*Time.deltaTime);
				if( climb_time > 0 )
					rigidbody.AddForce(0,CLIMB_FORCE*Time.deltaTime,0);
				else
					rigidbody.AddForce(0,CLIMB_FORCE*Time.deltaTime*0.5f,0);
				
				// At the end of the climb the player is thrown away from the wall; for example on
				// the left side (x < 0) the velocity becomes (750, 1500, 0).
				if(climb_time < 0 )
				{
					climbing = false;
					MakeGroggy(0.2f);
					rigidbody.velocity = Vector3.zero;
					if(transform.position.x < 0 )
					{
						rigidbody.angularVelocity = new Vector3(0,0,-1);
						rigidbody.velocity = new Vector3(WALL_JUMP_FORCE, WALL_JUMP_FORCE*2, 0);
					}
					else
					{
						rigidbody.angularVelocity = new Vector3(0,0,1);
						rigidbody.velocity = new Vector3(-WALL_JUMP_FORCE, WALL_JUMP_FORCE*2,0 );
					}
					StatsManager.instance.EndWallClimb(score);
					ChangeState(PlayerScript.JUMPING);
				}
			}
			
			CheckScore();
			// The one-button scheme re-arms grabbing every frame, so cogs are caught on contact.
			if(!classicControlOn)
				Grab();
			
			HandleiPhoneInput();
		}

	}
	
	/// <summary>
	/// Knocks the player away from the wall on its side and makes it groggy for 0.25 s.
	/// </summary>
	public void HitWall()
	{
		last_cog = null;
		MakeGroggy(0.25f);
		climb_time = 0;
		climbing = false;
		if(transform.position.x < 0)
			rigidbody.AddForce(new Vector3(WALL_JUMP_FORCE,0,0));
		else
			rigidbody.AddForce(new Vector3(-WALL_JUMP_FORCE,0,0));	
	}

	/// <summary>
	/// Attaches the player to a cog only while jumping and only outside the inner half of the cog's
	/// x extent.
	/// </summary>
	public void  GrabCog ( Collider cog  ){
		if(!classicControlOn && cog.transform == last_cog)
			return;
		last_cog = cog.transform;
		//Hay que comprobar que esté dentro en trayectoria de caida y que no acaba de saltar del mismo tornillo
		if(state == PlayerScript.JUMPING)
		{
			Vector3 dir = transform.position - cog.transform.position;
			if(dir.magnitude > cog.collider.bounds.extents.x*0.5f)
			{
				rigidbody.isKinematic = true;
				// The angle points from the cog to the player, and adding 270 turns the player's
				// local up along that line; for example, directly above the cog gives 90, and 90 +
				// 270 = 360 keeps the player upright.
				float new_angle = Mathf.Atan2(dir.y, dir.x)*Mathf.Rad2Deg;
				
				transform.rotation = Quaternion.Euler(0,0,new_angle+270);
				target_angle = new_angle + 270;
				// Parenting a kinematic body lets it ride the cog's rotation.
				transform.parent = cog.transform;
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.15f);
				ChangeState(PlayerScript.GRABBING_COG);
				free = false;
				tired = false;
				StatsManager.instance.GrabbedCog();
				GlobalInstances.instance.achievements.SendMessage("Message_LandedOnCog",cog.transform);
			}
		}
	}
	
	public void  StartClimbing (){
		// Only an airborne player can start a climb, so repeated trigger calls during a climb do
		// nothing.
		if(state != PlayerScript.JUMPING)
			return;
		
		ChangeState(PlayerScript.CLIMBING);
		climbing = true;
		
		free = true;
		climb_time = 50;

		tired = false;
		GlobalInstances.instance.achievements.SendMessage("Message_WallClimbed");
		StatsManager.instance.StartWallClimb(score);
		// Spin is cleared and the rotation reset so the climb starts upright.
		rigidbody.angularVelocity = rigidbody.angularVelocity*0;
		transform.rotation = Quaternion.identity;
	}
	
	public void  Grab (){
		if(groggy>0)
			return;
		
		grabbing = true;
	}
	
	/// <summary>
	/// Clears grabbing on every call, but only launches when attached to a cog; in the classic
	/// scheme it is called every frame the grab input is released.
	/// </summary>
	public void  Jump (){
		grabbing = false;
		
		if(state==PlayerScript.GRABBING_COG)
		{
			if( transform.parent == null)
				return;

			// The cross of the radius with the cog's spin gives the direction tangent to the
			// rotation; avg_pos is used in place of the current position.
			Vector3 tangent = Vector3.Cross(transform.parent.position-avg_pos,transform.parent.rigidbody.angularVelocity);
			
			rigidbody.isKinematic = false;
			// JUMP_FORCE is applied here as a launch speed, not as a force.
			rigidbody.velocity = tangent.normalized * JUMP_FORCE;
			// The player keeps the cog's spin after leaving it.
			rigidbody.angularVelocity = transform.parent.rigidbody.angularVelocity;
			transform.parent = null;
			free = true;
			GlobalInstances.instance.achievements.SendMessage("Message_Jump");
			ChangeState(PlayerScript.JUMPING);
		}
	}
	
	/// <summary>
	/// Needs an unpaused game, an airborne player and either an unused double jump or a stored
	/// boost.
	/// </summary>
	public void  DoubleJump (){
		
		if(Time.timeScale == 0)
			return;
		
		if(state!=PlayerScript.JUMPING )
			return;
		
		if(tired && boost == 0)
			return;
		
		if(!rigidbody) return;
		
		
		// The free double jump keeps 90% of the horizontal speed and sets the upward speed to
		// DOUBLE_JUMP_VELOCITY.
		if(!tired)
		{
			Vector3 sideways = rigidbody.velocity;
			sideways.x = rigidbody.velocity.x*0.9f;
			rigidbody.velocity = sideways;
			Vector3 upward = rigidbody.velocity;
			upward.y = DOUBLE_JUMP_VELOCITY;
			rigidbody.velocity = upward;
			tired = true;
			FXManager.instance.play("DOUBLEJUMP");
			
			//Logros
			GlobalInstances.instance.achievements.SendMessage("Message_DoubleJump");
		}
		
		else if(tired && boost>0)
		{
			boost--;
			if(transform.position.x < 0)
			{
				Vector3 sideways = rigidbody.velocity;
				sideways.x = DOUBLE_JUMP_VELOCITY*2;
				rigidbody.velocity = sideways;
				rigidbody.angularVelocity = new Vector3(0,0,-5);
			}
			else
			{
				Vector3 sideways = rigidbody.velocity;
				sideways.x = -DOUBLE_JUMP_VELOCITY*2;
				rigidbody.velocity = sideways;
				rigidbody.angularVelocity = new Vector3(0,0,5);
			}
			Vector3 upward = rigidbody.velocity;
			upward.y = DOUBLE_JUMP_VELOCITY*2;
			rigidbody.velocity = upward;
			Instantiate(boostEffect, transform.position, Quaternion.identity);
			estela_negra.gameObject.SetActive(true);
			boostCounterGUI.text = "x "+boost;
			Invoke("EndEstela",1.0f);
			FXManager.instance.play("BOOSTJUMP");
			
			//Logros
			GlobalInstances.instance.achievements.SendMessage("Message_PowerupConsumed");
		}
		
		// Counted for both the free double jump and the boost jump.
		StatsManager.instance.DoubleJumps();
		
	}
	
	public void EndEstela()
	{
		estela_negra.gameObject.SetActive(false);
	}

	/// <summary>
	/// The score is the highest height reached, cut to an integer; for example y = 12.7 gives 12.
	/// </summary>
	public void  CheckScore (){
		if(transform.position.y > score) {
 			score = (int)transform.position.y ;
 			heightCounterGUI.text = System.Convert.ToString(score)+" m.";
 		}
	}

	/// <summary>
	/// Returns true when the game is paused or fading out, or when this click hit the pause corner,
	/// so the caller skips other input.
	/// </summary>
	public bool  CheckPause (){
		if(fadingToMainMenu)
		{
			return true;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject screenFader = GameObject.Find("ScreenFader");
			screenFader.SendMessage("FadeOutAndChangeScene","MainMenu");
			fadingToMainMenu = true;
		}
			
		if(Input.GetMouseButtonDown(0))
		{
			// The pause corner is the left 15% of the width and the top 15% of the height.
			if(Input.mousePosition.x < Screen.width*0.15f && Input.mousePosition.y > Screen.height*0.85f)
			{
				if(Time.timeScale == 1)
				{
					pauseButton.renderer.material.mainTexture = playImg;
					Time.timeScale = 0;
					
					MusicManager.instance.audio.Pause();
				}
				else
				{
					pauseButton.renderer.material.mainTexture = pauseImg;
					Time.timeScale = 1;
					MusicManager.instance.audio.Play();
				}
				
				return true;
			}
		}
		if( Time.timeScale == 0 )
			return true;
		
		return false;
	}
	
	/// <summary>
	/// In the classic scheme, holding a touch on the right half grabs and a new touch on the left
	/// half double-jumps; with no right-half touch, Jump is called each frame.
	/// </summary>
	public void  HandleiPhoneInput (){
		
		if(CheckPause())
			return;
		if(Time.timeScale == 0)
			return;
		
		if(classicControlOn)
		{
			bool grab_right = false;
			foreach (Touch t in Input.touches)
			{			
				if(t.position.x > Screen.width * 0.5f)
				{
					Grab();
					grab_right = true;
				}
				
				if(t.phase == TouchPhase.Began)
				{				
					if(t.position.x < Screen.width * 0.5f)
						DoubleJump();
				}
				
			}
			if(!grab_right)
			{
				Jump();
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(!free)
					Jump();
				else
					DoubleJump();
			}
		}
	}

	/// <summary>
	/// Keyboard and mouse version of the same controls; here the pause corner covers only the top
	/// 10% of the height.
	/// </summary>
	public void  HandleInputPC (){
		
		if(classicControlOn)
		{
			if(Input.GetKey("z"))
				Grab();
			else
				Jump();
			
			if(Input.GetKeyDown("space"))
				DoubleJump();
		}
		else
		{
			//else:: Clickear y hold es salto, clickear a algún lado que no sea la esquina de la pausa es doblesalto
			
			if(Input.anyKeyDown)
			{
				if(Input.mousePosition.x < Screen.width*0.15f && Input.mousePosition.y > Screen.height*0.9f)
				{
					if(Time.timeScale == 1)
					{
						pauseButton.renderer.material.mainTexture = playImg;
						Time.timeScale = 0;
						
						MusicManager.instance.audio.Pause();
					}
					else
					{
						pauseButton.renderer.material.mainTexture = pauseImg;
						Time.timeScale = 1;
						MusicManager.instance.audio.Play();
					}
					
					return;
				}
				
				if(!free)
					Jump();
				else
					DoubleJump();
			}
			
		}
	}
	
	/// <summary>
	/// Gamepad version: button 0 grabs or acts as the click, and button 1 double-jumps in the
	/// classic scheme.
	/// </summary>
	public void  HandleGameStick (){
		
		if(CheckPause())
			return;
		
		if(classicControlOn)
		{
			if(Input.GetKey(KeyCode.JoystickButton0))
				Grab();
			else
				Jump();
			
			if(Input.GetKeyDown(KeyCode.JoystickButton1))
				DoubleJump();
		}
		else
		{
			//else:: Clickear y hold es salto, clickear a algún lado que no sea la esquina de la pausa es doblesalto
			
			if(Input.GetKeyDown(KeyCode.JoystickButton0))
			{
				if(Input.mousePosition.x < Screen.width*0.15f && Input.mousePosition.y > Screen.height*0.9f)
				{
					if(Time.timeScale == 1)
					{
						pauseButton.renderer.material.mainTexture = playImg;
						Time.timeScale = 0;
						
						MusicManager.instance.audio.Pause();
					}
					else
					{
						pauseButton.renderer.material.mainTexture = pauseImg;
						Time.timeScale = 1;
						MusicManager.instance.audio.Play();
					}
					
					return;
				}
				
				if(!free)
					Jump();
				else
					DoubleJump();
			}
			
		}
	}
}
