/*
 * Builds the level procedurally ahead of the player as the player climbs. Each frame, Update
 * compares the player's height with two frontiers, wall_height for the tunnel and last_gear_height
 * for the gears, and extends whichever is close. Tunnel sections stack edge to edge, with a
 * transition piece wherever the wall type changes, and back walls may get random decals. Gears
 * come from a weighted draw over fortune_wheel that unlocks more types with height, stack just
 * above the previous gear, and alternate spin direction. Anchor gears record forbidden_height,
 * which later placement and gear choice both read, and a repeating invoke drops crawlers at the
 * latest gear height.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class DirectorScript : MonoBehaviour
{
	public Transform player;

	public Transform cog_placeholder;

	public Transform wall_placeholder;

	public Transform decal_placeholder;

	public GameObject first_cog;

	public GameObject[] gear_prefab;

	public GameObject crawler_prefab;

	/// <summary>
	/// Per-prefab weights, read as ints, indexed in step with gear_prefab; only the first
	/// fortune_wheel_max entries are used, so it needs at least as many entries as gear_prefab.
	/// </summary>
	public float[] fortune_wheel;

	public GameObject[] wall_prefab;

	public GameObject[] interwall_prefab;

	public GameObject[] decal_prefab;

	public float height_threshold = 50;

	public int min_cog_size = 4;

	public int max_cog_size = 6;

	/// <summary>
	/// Sign of the spin (+1 or -1), flipped for every placed gear so adjacent gears turn in
	/// opposite directions.
	/// </summary>
	private float gear_dir;

	/// <summary>
	/// Y of the most recently placed gear's centre, the gear frontier that Update measures against
	/// the player.
	/// </summary>
	private float last_gear_height;

	private float last_gear_radius;

	/// <summary>
	/// Number of gear types currently in the draw; it grows by at most one per ChooseGear call.
	/// </summary>
	private int fortune_wheel_max;

	private GameObject last_gear_type;

	/// <summary>
	/// Y of the top edge of the built tunnel; an int, so each half-height added to it is truncated.
	/// </summary>
	private int wall_height;

	private float wall_size;

	/// <summary>
	/// Y of the most recent anchor gear: new gears are pushed clear of it, and special gears are
	/// refused while the player is below it.
	/// </summary>
	private float forbidden_height;

	private float forbidden_size;

	private float last_crawler_height;

	private int last_wall_type;

	private int next_wall_type;

	private bool transition;

	private float ROTATION_SPEED = 4f;
	
	public virtual void SetForbiddenHeight(float h, float s)
	{
		this.forbidden_height = h;
		this.forbidden_size = s;
	}
	
	/// <summary>
	/// Start values make the first placed gear's centre land at -2 + 2 + r = r.
	/// </summary>
	public virtual void Awake()
	{
		this.last_gear_height = -2;
		this.last_gear_radius = 2f;
		this.last_gear_type = this.gear_prefab[0];
		this.fortune_wheel_max = 0;
		this.wall_height = 25;
		this.wall_size = 50;
		this.gear_dir = 1f;
		this.forbidden_height = -100;
		this.last_wall_type = 0;
		this.next_wall_type = 0;
		this.transition = true;
		this.last_crawler_height = 0;
		// first_cog spins with direction +1, so the first placed gear flips to -1 and
		// counter-rotates against it.
		this.first_cog.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
		// First crawler attempt after 10 seconds, then every 10 seconds.
		InvokeRepeating("PlaceCrawler", 10f, 10f);
	}
	
	public virtual void Update()
	{
		// One tunnel section per frame while the tunnel top is less than 30 units above the
		// player.
		if ((this.wall_height - this.player.position.y) < 30)
		{
			this.CreateTunnel();
		}
		// One gear per frame while the last gear is less than 25 units above the player.
		if ((this.last_gear_height - this.player.position.y) < 25)
		{
			this.PlaceNewGear();
		}
	}
	
	public virtual void PlaceInterWall(int wall_type, Vector3 pos, bool invert)
	{
		// Rotated 270 degrees about z like the regular walls, and parented under wall_placeholder.
		GameObject g = (GameObject) Object.Instantiate(this.interwall_prefab[wall_type], pos, Quaternion.Euler(new Vector3(0, 0, 270)));
		g.name = "Wall";
		g.transform.parent = this.wall_placeholder;
		if (invert)
		{
			// A negative x texture scale mirrors the texture horizontally, with 4 repeats
			// vertically.
			g.renderer.material.SetTextureScale("_MainTex", new Vector2(-1, 4));
		}
	}
	
	public virtual void PlaceTransitionWall(int prev_wall, int current_wall)
	{
		// No transition piece between equal types, and wall_height stays unchanged.
		if (prev_wall == current_wall)
		{
			return;
		}
		// Half the piece height is added before placing and half after, so the piece's centre sits
		// on wall_height and its neighbours touch its edges. The height always comes from
		// interwall_prefab[0], and the int casts truncate, so a height of 25 advances 12 + 12.
		this.wall_height += (int) (this.interwall_prefab[0].renderer.bounds.size.y * 0.5f);
		int interwall_to_place = 0;
		bool invert = false;
		// Each unordered pair of types maps to one shared piece (0-1 to 0, 1-2 to 1, 0-2 to 2, 0-3
		// to 3, 1-3 to 4, 2-3 to 5), and invert is set for exactly one direction of each pair.
		// Types outside 0 to 3 fall through to piece 0, not inverted.
		switch (prev_wall)
		{
		case 0:
			switch (current_wall)
			{
			case 1:
				interwall_to_place = 0;
				break;
			case 2:
				interwall_to_place = 2;
				break;
			case 3:
				interwall_to_place = 3;
				break;
			}
			break;
		case 1:
			switch (current_wall)
			{
			case 0:
				interwall_to_place = 0;
				invert = true;
				break;
			case 2:
				interwall_to_place = 1;
				invert = true;
				break;
			case 3:
				interwall_to_place = 4;
				invert = true;
				break;
			}
			break;
		case 2:
			switch (current_wall)
			{
			case 0:
				interwall_to_place = 2;
				invert = true;
				break;
			case 1:
				interwall_to_place = 1;
				break;
			case 3:
				interwall_to_place = 5;
				break;
			}
			break;
		case 3:
			switch (current_wall)
			{
			case 0:
				interwall_to_place = 3;
				invert = true;
				break;
			case 1:
				interwall_to_place = 4;
				break;
			case 2:
				interwall_to_place = 5;
				invert = true;
				break;
			}
			break;
		}
		// Same piece three times: side walls at x -33 and 33 (z 12), and the back wall at x 0 (z
		// 40).
		this.PlaceInterWall(interwall_to_place, new Vector3(-33, this.wall_height, 12), invert);
		this.PlaceInterWall(interwall_to_place, new Vector3(33, this.wall_height, 12), invert);
		this.PlaceInterWall(interwall_to_place, new Vector3(0, this.wall_height, 40), invert);
		this.wall_height += (int) (this.interwall_prefab[0].renderer.bounds.size.y * 0.5f);
	}

	public virtual void PlaceWall(int wall_type, Vector3 pos)
	{
		GameObject g = (GameObject) Object.Instantiate(this.wall_prefab[wall_type], pos, Quaternion.Euler(new Vector3(0, 0, 270)));
		g.name = "Wall";
		g.transform.parent = this.wall_placeholder;
		// Only the back wall, at z 40, gets decals.
		if (pos.z == 40)
		{
			this.PlaceDecal(pos, g.transform);
		}
	}
	
	public virtual void CreateWalls(int previous_wall_type, int current_wall_type)
	{
		// Same half-before, half-after stacking as the transition pieces, but using the current
		// type's own height.
		this.wall_height += (int) (this.wall_prefab[current_wall_type].renderer.bounds.size.y * 0.5f);
		this.PlaceWall(current_wall_type, new Vector3(-33, this.wall_height, 12));
		this.PlaceWall(current_wall_type, new Vector3(33, this.wall_height, 12));
		this.PlaceWall(current_wall_type, new Vector3(0, this.wall_height, 40));
		this.wall_height += (int) (this.wall_prefab[current_wall_type].renderer.bounds.size.y * 0.5f);
	}
	
	public virtual void CreateTunnel()
	{
		// The int Random.Range excludes its maximum, so any wall_prefab index can come up.
		int current_wall_type = Random.Range(0, this.wall_prefab.Length);
		// The transition goes first, so it lies between the old section and the new one.
		this.PlaceTransitionWall(this.last_wall_type, current_wall_type);
		this.CreateWalls(this.last_wall_type, current_wall_type);
		this.last_wall_type = current_wall_type;
	}
	
	public virtual void PlaceDecal(Vector3 wall_pos, Transform parent_obj)
	{
		// The draw is 10 to 49, and only 10 to 25 places a decal, so 16 of 40 outcomes do.
		int size = Random.Range(10, 50);
		if (size > 25)
		{
			return;
		}
		// The x range keeps the decal inside ±15 given its size (size 20 gives x in -5 to 5); y is
		// the wall centre plus -20 to 19, and z is fixed at 24.5.
		GameObject decal = (GameObject) Object.Instantiate(this.decal_prefab[Random.Range(0, this.decal_prefab.Length)], new Vector3(Random.Range(-15 + size * 0.5f, 15 - size * 0.5f), wall_pos.y + Random.Range(-20, 20), 24.5f), Quaternion.identity);
		decal.transform.localScale = new Vector3(size, size, size);
		decal.transform.parent = parent_obj;
	}
	
	public virtual GameObject ChooseGear()
	{
		// Chance of repeating the last type: 25 plus wall_height/100 (integer division), capped at
		// 70 extra; a wall_height of 3000 gives 55 percent.
		int change_gear_chance = (int) (25 + Mathf.Min(70, this.wall_height / 100));
		// The repeat shortcut applies only to types whose name is not in this list.
		if (!RuntimeServices.op_Member(this.last_gear_type.name, new string[]{
			"Cog",
			"CatapultCogDummy",
			"RocketCog",
			"TeleportCog"
		}) && (Random.Range(0, 100) < change_gear_chance))
		{
			return this.last_gear_type;
		}
		// Unlocked type count is round(y / height_threshold) + 1, clamped to the prefab count; y
		// 120 with threshold 50 gives 3.
		int number_of_gears = (int) (Mathf.Round(this.player.position.y / this.height_threshold) + 1);
		number_of_gears = Mathf.Clamp(number_of_gears, 1, this.gear_prefab.Length);
		// Unlocks at most one more type per call, even after a large climb.
		if (number_of_gears > this.fortune_wheel_max)
		{
			this.fortune_wheel_max++;
		}
		int upper_bound = 0;
		int i = 0;
		for (i = 0; i < this.fortune_wheel_max; i++)
		{
			upper_bound += (int) this.fortune_wheel[i];
		}
		// Weighted pick: draw in [0, total) and take the first index whose running sum exceeds it;
		// weights 5, 3, 2 with a draw of 6 give running sums 5, 8, so index 1.
		int gear_number = Random.Range(0, upper_bound);
		int weight_sum = 0;
		for (i = 0; i <= this.fortune_wheel_max - 1; i++)
		{
			weight_sum += (int) this.fortune_wheel[i];
			if (weight_sum > gear_number)
			{
				break;
			}
		}
		// Teleport, rocket and catapult gears fall back to index 0 if the previous gear was the
		// same type or the player is still below forbidden_height.
		if (this.gear_prefab[i].name == "TeleportCog")
		{
			if ((this.last_gear_type.name == "TeleportCog") || this.player.position.y < this.forbidden_height)
			{
				i = 0;
			}
		}
		if (this.gear_prefab[i].name == "RocketCog")
		{
			if ((this.last_gear_type.name == "RocketCog") || this.player.position.y < this.forbidden_height)
			{
				i = 0;
			}
		}
		if (this.gear_prefab[i].name == "CatapultCogDummy")
		{
			if ((this.last_gear_type.name == "CatapultCogDummy") || this.player.position.y < this.forbidden_height)
			{
				i = 0;
			}
		}
		// Stores the prefab, not the instance, so the "Cog" rename below does not affect these
		// name checks.
		this.last_gear_type = this.gear_prefab[i];
		return this.gear_prefab[i];
	}
	
	/// <summary>
	/// Places a minimum-size plain gear at the given point, flips the spin direction for it, and
	/// makes its y the new forbidden height.
	/// </summary>
	public virtual void PlaceAnchorGear(Vector3 position)
	{
		GameObject gear = (GameObject) Object.Instantiate(this.gear_prefab[0], position, Quaternion.identity);
		this.gear_dir *= -1;
		gear.transform.localScale = new Vector3(this.min_cog_size, this.min_cog_size, this.min_cog_size);
		gear.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
		gear.name = "Cog";
		this.SetForbiddenHeight(gear.transform.position.y, 2);
	}
	
	public virtual void PlaceNewGear()
	{
		GameObject gear = this.ChooseGear();
		// Size is uniform between the min and max cog sizes, and r is half of it.
		float size = Random.Range(this.min_cog_size * 100f, this.max_cog_size * 100f) / 100f;
		float r = 0.5f * size;
		// Stacks the gears centre to centre: a last gear at 10 with r 2 plus a new size of 5 gives
		// 10 + 2 + 2.5 = 14.5.
		float height = this.last_gear_height + this.last_gear_radius + r;
		this.gear_dir *= -1;
		// Too close to the anchor moves the gear above it: forbidden 20, height 17, size 5 gives
		// |-3| < 5, so 25.
		if (Mathf.Abs(height - this.forbidden_height) < size)
		{
			height = this.forbidden_height + size;
		}
		// Keeps the whole gear within x ±11.5.
		float horizontal = Random.Range(-11.5f + r, 11.5f - r);
		GameObject new_gear = (GameObject) Object.Instantiate(gear, new Vector3(horizontal, height, 0), Quaternion.identity);
		Transform inner_cog = null;
		// Gear sizing, positioning and further instantiation
		string gear_name = gear.name;
		// Dispatches on the prefab name, and each branch renames the instance to "Cog".
		if (gear_name == "Cog")
		{
			new_gear.transform.localScale = new Vector3(size, size, size);
			new_gear.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
			new_gear.name = "Cog";
		}
		else if (gear_name == "HalfCog")
		{
			new_gear.transform.localScale = new Vector3(size, size, size);
			new_gear.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
			new_gear.name = "Cog";
		}
		else if (gear_name == "CatapultCogDummy")
		{
			new_gear.name = "Cog";
			new_gear.transform.localScale = new Vector3(size, size, size);
			// The catapult's inner cog is stopped, and an anchor gear 25 above it becomes the new
			// forbidden height.
			inner_cog = new_gear.transform.Find("Cog");
			inner_cog.rigidbody.angularVelocity = Vector3.zero;
			this.PlaceAnchorGear(new_gear.transform.position + new Vector3(0, 25, 0));
		}
		else if (gear_name == "DrakarCogDummy")
		{
			new_gear.name = "Cog";
			Vector3 gear_position = new_gear.transform.position;
			// Container types are centred at x 0. The outer scale 2/r times the inner 0.5·size·r
			// gives an effective scale of size; r 2.5 and size 5 give 0.8 × 6.25 = 5.
			gear_position.x = 0;
			new_gear.transform.position = gear_position;
			new_gear.transform.localScale = 2 * new Vector3(1 / r, 1 / r, 1 / r);
			inner_cog = new_gear.transform.Find("Cog");
			// Starts the animation at a random whole-second offset from 0 to 99.
			inner_cog.animation["Drakar"].time = Random.Range(0, 100);
			inner_cog.transform.localScale = 0.5f * new Vector3(size * r, size * r, size * r);
			inner_cog.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
			// Raises the recorded height by 0.6 of the inner cog's height, leaving room above it.
			height += inner_cog.renderer.bounds.size.y * 0.6f;
		}
		else if (gear_name == "ExplodingCog")
		{
			new_gear.name = "Cog";
			new_gear.transform.localScale = new Vector3(size, size, size);
			new_gear.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
		}
		else if (gear_name == "FallingCog")
		{
			new_gear.name = "Cog";
			new_gear.transform.localScale = new Vector3(size, size, size);
			new_gear.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
		}
		else if (gear_name == "HorizontalCogDummy")
		{
			new_gear.name = "Cog";
			Vector3 gear_position = new_gear.transform.position;
			gear_position.x = 0;
			new_gear.transform.position = gear_position;
			new_gear.transform.localScale = 2 * new Vector3(1 / r, 1 / r, 1 / r);
			inner_cog = new_gear.transform.Find("Cog");
			inner_cog.animation["Horizontal"].time = Random.Range(0, 100);
			inner_cog.transform.localScale = 0.5f * new Vector3(size * r, size * r, size * r);
			inner_cog.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
		}
		else if (gear_name == "IceCog")
		{
			new_gear.name = "Cog";
			new_gear.transform.localScale = new Vector3(size, size, size);
			new_gear.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
		}
		else if (gear_name == "MonsterCog")
		{
			// These three types keep the prefab's own scale and physics; they are only renamed.
			new_gear.name = "Cog";
		}
		else if (gear_name == "RocketCog")
		{
			new_gear.name = "Cog";
		}
		else if (gear_name == "TeleportCog")
		{
			new_gear.name = "Cog";
		}
		else if (gear_name == "VerticalCogDummy")
		{
			new_gear.name = "Cog";
			inner_cog = new_gear.transform.Find("Cog");
			inner_cog.animation["Vertical"].time = Random.Range(0, 100);
			inner_cog.transform.localScale = new Vector3(size, size, size);
			inner_cog.rigidbody.angularVelocity = new Vector3(0, 0, this.gear_dir * this.ROTATION_SPEED);
			// The recorded height rises by the inner cog's full height.
			height += inner_cog.renderer.bounds.size.y;
		}
		// The adjusted height and this radius become the base for the next gear.
		this.last_gear_height = height;
		this.last_gear_radius = r;
		new_gear.transform.parent = this.cog_placeholder;
	}
	
	public virtual void PlaceCrawler()
	{
		// A crawler goes at a random side wall edge (x ±11.5) at the latest gear height, only if
		// that is more than 20 above the previous crawler.
		float horizontal = Random.value >= 0.5f ? 11.5f : -11.5f;
		float height = this.last_gear_height;
		if (height <= this.last_crawler_height + 20)
		{
			return;
		}
		GameObject new_crawler = (GameObject) Object.Instantiate(this.crawler_prefab, new Vector3(horizontal, height, 0), Quaternion.identity);
		new_crawler.name = "Crawler";
		this.last_crawler_height = height;
	}

	public virtual void Main()
	{
	}

}
