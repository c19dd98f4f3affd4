/*
 * Keeps lifetime play statistics: Awake loads them from PlayerPrefs, gameplay code calls the
 * counting methods through the static instance, and StoreStats writes them back. It also remembers
 * which special cog, or a wall, the player used last, so that Games can charge the end of a run to
 * it. Catapult, teleport, rocket and special-cog events are forwarded to the achievements object
 * by message.
 */
using UnityEngine;

[System.Serializable]
public class StatsManager : MonoBehaviour {

	[System.NonSerialized]
	public static StatsManager instance;

	public int total_games;
	public float total_height;
	public float max_reached_height;
	public int total_doubleJumps;
	public int total_prisonersFreed;
	public float total_wallclimb;
	public int total_catapults;
	public int total_rockets;
	public int total_teleports;
	public int total_epicfails;
	public int total_grabbedcogs;
	
	public int total_deathsAfterIce;
	public int total_deathsAfterBomb;
	public int total_deathsAfterFall;
	public int total_deathsAfterWall;
	
	public float ingame_time;
		
	private float wall_climb_start;
	/// <summary>
	/// Holds one of the four constants below, or -1 when no cause is pending; it is a float
	/// compared against those ints.
	/// </summary>
	private float last_cog_type;
	private int ICECOG = 0;
	private int BOMBCOG =1;
	private int FALLINGCOG =2;
	private int WALL =3;
	
	// Use this for initialization
	public virtual void Awake () {
	
		last_cog_type = -1;
		GetStats();
	}
	
	public virtual void GetStats()
	{
		total_games = PlayerPrefs.GetInt("TotalGames",0);
		total_height = PlayerPrefs.GetFloat("TotalHeight",0);
		max_reached_height = PlayerPrefs.GetFloat("MaxReachedHeight",0);
		ingame_time = PlayerPrefs.GetFloat("TotalTime",0);
		total_doubleJumps = PlayerPrefs.GetInt("TotalDoubleJumps",0);
		total_prisonersFreed = PlayerPrefs.GetInt("TotalPrisonersFreed",0);
		total_wallclimb = PlayerPrefs.GetFloat("TotalWallClimb",0);
		total_catapults = PlayerPrefs.GetInt("TotalCatapults",0);
		total_rockets = PlayerPrefs.GetInt("TotalRockets",0);
		total_teleports = PlayerPrefs.GetInt("TotalTeleports",0);
		total_epicfails = PlayerPrefs.GetInt("TotalEpicFails",0);
		
		total_deathsAfterIce = PlayerPrefs.GetInt("TotalDeathsAfterIce",0);
		total_deathsAfterBomb = PlayerPrefs.GetInt("TotalDeathsAfterBomb",0);
		total_deathsAfterFall = PlayerPrefs.GetInt("TotalDeathsAfterFall",0);
		total_deathsAfterWall = PlayerPrefs.GetInt("TotalDeathsAfterWall",0);
		
		// Any call to Height with a positive value raises max_reached_height, so a stored maximum
		// of zero means no positive height was recorded, and any stored total is discarded.
		if(max_reached_height == 0)
			total_height = 0;
	}
	
	public virtual void StoreStats()
	{
		PlayerPrefs.SetInt("TotalGames",total_games);
		PlayerPrefs.SetFloat("TotalHeight",total_height);
		PlayerPrefs.SetFloat("MaxReachedHeight",max_reached_height);
		PlayerPrefs.SetFloat("TotalTime",ingame_time);
		PlayerPrefs.SetInt("TotalDoubleJumps",total_doubleJumps);
		PlayerPrefs.SetInt("TotalPrisonersFreed",total_prisonersFreed);
		PlayerPrefs.SetFloat("TotalWallClimb",total_wallclimb);
		PlayerPrefs.SetInt("TotalCatapults",total_catapults);
		PlayerPrefs.SetInt("TotalRockets",total_rockets);
		PlayerPrefs.SetInt("TotalTeleports",total_teleports);
		PlayerPrefs.SetInt("TotalEpicFails",total_epicfails);
		
		PlayerPrefs.SetInt("TotalDeathsAfterIce",total_deathsAfterIce);
		PlayerPrefs.SetInt("TotalDeathsAfterBomb",total_deathsAfterBomb);
		PlayerPrefs.SetInt("TotalDeathsAfterFall",total_deathsAfterFall);
		PlayerPrefs.SetInt("TotalDeathsAfterWall",total_deathsAfterWall);
	}
	
	public virtual void Games()
	{
		total_games+=1;
		
		// Only the last cause set before this call counts: grabbing an ice cog and then finishing
		// a wall climb charges the death to the wall, while a GrabbedCog call in between clears
		// it.
		if(last_cog_type == ICECOG)
			total_deathsAfterIce++;
		else if(last_cog_type == BOMBCOG)
			total_deathsAfterBomb++;
		else if(last_cog_type == FALLINGCOG)
			total_deathsAfterFall++;
		else if(last_cog_type == WALL)
			total_deathsAfterWall++;
				
	}
	
	public virtual void Height( float h)
	{
		total_height+=h;
		
		if(h > max_reached_height)
			max_reached_height = h;
		
		// Each run adds its height to the total; a run below 50, say 30, also counts as an epic
		// fail while the total still grows by 30.
		if(h < 50)
			total_epicfails++;
	}
	
	public virtual void Time( float t)
	{
		ingame_time += t;
	}
	
	public virtual void DoubleJumps()
	{
		total_doubleJumps++;
	}
	
	public virtual void PrisonersFreed()
	{
		total_prisonersFreed++;	
	}
	
	/// <summary>
	/// StartWallClimb must come before EndWallClimb: starting at 120 and ending at 180 adds 60 to
	/// total_wallclimb.
	/// </summary>
	public virtual void StartWallClimb( float h)
	{
		wall_climb_start = h;
	}
	
	public virtual void EndWallClimb( float h)
	{
		total_wallclimb += h - wall_climb_start;
		last_cog_type = WALL;
	}
	
	public virtual void Catapults()
	{
		total_catapults++;
		
		GlobalInstances.instance.achievements.SendMessage("Message_CatapultUsed");
	}
	
	public virtual void Teleports()
	{
		total_teleports++;
		
		GlobalInstances.instance.achievements.SendMessage("Message_TeleportUsed");
	}
	
	public virtual void Rockets()
	{
		total_rockets++;
		
		GlobalInstances.instance.achievements.SendMessage("Message_RocketUsed");
	}
	
	public virtual void BombCogGrabbed()
	{
		last_cog_type = BOMBCOG;
		
		GlobalInstances.instance.achievements.SendMessage("Message_BombDisposed");
	}
	
	public virtual void IceCogGrabbed()
	{
		last_cog_type = ICECOG;
		
		GlobalInstances.instance.achievements.SendMessage("Message_IceCog");
	}
	
	public virtual void FallingCogGrabbed()
	{	
		last_cog_type = FALLINGCOG;
		
		GlobalInstances.instance.achievements.SendMessage("Message_BrokenCog");
	}
	
	public virtual void GrabbedCog()
	{
		total_grabbedcogs++;
		last_cog_type = -1;					
	}
	
	public virtual void Main()
	{
		// The static instance is set only when Main runs; it searches the loaded scene and leaves
		// instance null, logging a line, if no StatsManager exists.
		instance = FindObjectOfType(typeof(StatsManager)) as StatsManager;
		if(instance == null)
			Debug.Log("Could not locate StatsManager");
	}
}
