/*
 * Places each special gear where the mouse will meet it and checks how it acts: a monster mouth,
 * throwing gears, gears that shake the mouse off, a falling gear and a half gear that reverses its
 * spin. Place builds a gear from the director's prefab list by index and parents it under Cogs as
 * "Cog" so it joins the level's gears. Aim waits for the first landing, then puts a gear 4.5 along
 * the jump path, scaled to 5; LandOn jumps and waits to land. The catapult's rideable part is its
 * child named Cog, so that child is returned.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GearTests : Play
{
    /// <summary>
    /// Indexes into the director's gear_prefab array.
    /// </summary>
    const int Half = 1, Falling = 2, Ice = 3, Exploding = 4, Catapult = 5, Monster = 9, Rocket = 10, Teleport = 11;

    /// <summary>A gear from the director's prefabs, placed as PlaceNewGear does.</summary>
    static GameObject Place(int kind, Vector3 at)
    {
        GameObject g = (GameObject)GameObject.Instantiate(Find<DirectorScript>("Director").gear_prefab[kind], at, Quaternion.identity);
        g.name = "Cog";
        g.transform.parent = GameObject.Find("Cogs").transform;
        return g;
    }

    /// <summary>Once the mouse holds the first cog, a gear on the path it will jump along.</summary>
    static Transform Aim(int kind)
    {
        Transform mouse = Game().transform;
        Assert.True(Until(() => mouse.parent != null, 6));
        Transform cog = mouse.parent;
        // As in the bot's jump check, the cross of the vector to the cog centre with its spin
        // gives the way the mouse will leave.
        Vector3 path = Vector3.Cross(cog.position - mouse.position, cog.rigidbody.angularVelocity).normalized;
        GameObject g = Place(kind, mouse.position + path * 4.5f);
        g.transform.localScale = new Vector3(5, 5, 5);
        return kind == Catapult ? g.transform.Find("Cog") : g.transform;
    }

    /// <summary>The mouse jumps off the first cog and lands on the gear.</summary>
    static Transform LandOn(int kind)
    {
        Transform gear = Aim(kind), mouse = GameObject.Find("Mouse").transform;
        Engine.Click(240, 160);
        Assert.True(Until(() => mouse.parent == gear, 1));
        return gear;
    }

    /// <summary>The textures shown over some seconds, each run of one texture once.</summary>
    static string Watch(Renderer r, float seconds)
    {
        var seen = new List<string>();
        // The loop takes frames as 0.02 s apart: 0.5 s gives 25 frames.
        for (int i = 0; i < seconds / 0.02f; i++)
        {
            Engine.Frame();
            string shown = r.material.mainTexture.name;
            // Repeats are folded, so textures a a b a are recorded as "a b a".
            if (seen.Count == 0 || seen[seen.Count - 1] != shown) seen.Add(shown);
        }
        return string.Join(" ", seen);
    }

    [Fact]
    public void MonsterOpensItsMouthAsTheMouseComesAndClosesItAsItLeaves()
    {
        Transform gear = Aim(Monster);
        Renderer bug = gear.Find("BigBug").renderer;
        Engine.Click(240, 160);
        // The closing $ means the mouth has finished opening by the end of the window.
        Assert.Matches(@"still\d openmouth0 openmouth1 openmouth2 openmouth3$", Watch(bug, 0.5f));
        Engine.Click(240, 160);
        Assert.Null(GameObject.Find("Mouse").transform.parent);
        Assert.StartsWith("openmouth3 closemouth0 closemouth1 closemouth2 closemouth3 still0 still1", Watch(bug, 0.5f));
    }

    [Fact]
    public void MouseOnASpecialGearSinkingInTheSmogStaysToDieThere()
    {
        foreach (int kind in new[] { Catapult, Rocket, Teleport })
        {
            PlayerScript player = Game();
            Assert.True(Until(() => !player.IsTired(), 5));
            GameObject mouse = player.gameObject, smog = GameObject.Find("Smog");
            // The gear sits 1 above the smog, so the smog reaches it soon.
            GameObject gear = Place(kind, new Vector3(0, smog.transform.position.y + 1, 0));
            // Seated just before the gear's first smog check, so it can't throw the mouse off first.
            Engine.Run(0.96f);
            mouse.transform.parent = kind == Catapult ? gear.transform.Find("Cog") : gear.transform;
            // Kinematic on the gear, the mouse rides it as after a landing; when the gear goes the
            // mouse survives unparented, and the game still ends with it dead.
            mouse.rigidbody.isKinematic = true;
            Assert.True(Until(() => !gear, 0.2f));
            Assert.True(mouse);
            Assert.Null(mouse.transform.parent);
            Assert.True(Until(() => GameObject.Find("TotalScore"), 15));
            Assert.True(player.IsDead());
        }
    }

    [Fact]
    public void ThrowingGearsSendTheMouseUp()
    {
        Transform gear = LandOn(Catapult), mouse = GameObject.Find("Mouse").transform;
        Assert.True(Until(() => mouse.parent == null, 2));
        // The catapult throws straight up at 50.
        Assert.Equal(new Vector3(0, 50, 0), mouse.rigidbody.velocity);

        gear = LandOn(Rocket);
        mouse = GameObject.Find("Mouse").transform;
        // The limit is raised so the rocket's climb of over 50 doesn't trip the lite limit.
        Find<LiteCheck>("LiteCheck").height_limit = 1000;
        float start = mouse.position.y;
        Engine.Run(3);
        Assert.Equal(gear, mouse.parent);
        Assert.Equal(PlayerScript.MOUNTING, mouse.gameObject.GetComponent<PlayerScript>().state);
        Assert.True(mouse.position.y > start + 50);
        // The rocket breaks and lets the mouse go 6 s after it was mounted.
        Assert.True(Until(() => mouse.parent == null, 3.5f));
        Assert.Equal(new Vector3(0, 25, 0), mouse.rigidbody.velocity);
        Assert.Equal(1, StatsManager.instance.total_rockets);

        gear = LandOn(Teleport);
        mouse = GameObject.Find("Mouse").transform;
        start = gear.position.y;
        Assert.True(Until(() => mouse.parent == gear && mouse.position.y > start + 100, 5));
        // The teleport moves the mouse 200 above the gear's starting height.
        Assert.Equal(start + 200, mouse.position.y, 0);
    }

    [Fact]
    public void GearsThatShakeTheMouseOff()
    {
        Transform gear = LandOn(Exploding), mouse = GameObject.Find("Mouse").transform;
        Assert.True(Until(() => mouse.parent == null, 5));
        Assert.False(gear);
        // The exploding gear is destroyed and throws the mouse at speed 50; ice drops it at 10,
        // more than 2.5 from its centre.
        Assert.Equal(50, mouse.rigidbody.velocity.magnitude, 2);

        gear = LandOn(Ice);
        mouse = GameObject.Find("Mouse").transform;
        Assert.True(Until(() => mouse.parent == null, 3));
        Assert.Equal(10, mouse.rigidbody.velocity.magnitude, 2);
        Assert.True((mouse.position - gear.position).magnitude > 2.5f);

        gear = LandOn(Falling);
        float start = gear.position.y;
        Engine.Run(1.5f);
        Assert.True(gear.rigidbody.useGravity);
        Assert.True(gear.position.y < start - 1);

        // A half gear set to spin at 4 is slowing after 1.25 s, runs at -4 by 1.75 s and is back
        // at 4 after 1.5 s more.
        GameObject half = Place(Half, new Vector3(0, 10, 0));
        half.rigidbody.angularVelocity = new Vector3(0, 0, 4);
        Engine.Run(1.25f);
        Assert.InRange(half.rigidbody.angularVelocity.z, 0.1f, 3.9f);
        Engine.Run(0.5f);
        Assert.Equal(-4, half.rigidbody.angularVelocity.z);
        Engine.Run(1.5f);
        Assert.Equal(4, half.rigidbody.angularVelocity.z);
    }
}
