/*
 * Builds every scene of the game in code and registers each builder with Engine under the level
 * name the scripts load. Each builder creates objects through Obj, adds engine components and the
 * game's scripts, and fills their public fields directly. Script<T> first gives any still-null
 * texture, clip, skin or style field a blank value. Gears, walls, effects, decals and the crawler
 * are built once and passed to Engine.Prefab, which takes them out of the running scene, and the
 * director receives them as templates. Engine.Load runs a builder and only afterwards wakes the
 * objects it left in the scene.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's levels as the Unity editor's scenes would hold them: objects, components and
/// inspector values, with blank placeholder art. The example is the lite edition.
/// </summary>
public static class Levels
{
    /// <summary>
    /// The keys are exact level names: FlashScreenScript's next_level "Splash" and
    /// SplashScreenScript's "MainMenu" below must match one, because Engine.Load only logs that an
    /// unknown level couldn't be loaded and stays where it is.
    /// </summary>
    public static void Register()
    {
        Engine.levels["Flash"] = Flash;
        Engine.levels["Splash"] = Splash;
        Engine.levels["MainMenu"] = MainMenu;
        Engine.levels["Loading"] = Loading;
        Engine.levels["game"] = Game;
        Engine.levels["BuyLite"] = BuyLite;
        // The fonts are bare named objects, so only their key path matters; Resources.Load gives
        // null for any path that is not stored here.
        foreach (string font in new[] { "GluttonMan40", "OogieBoogie32", "OogieBoogieBig48" })
        {
            Resources.assets["iPhone4/" + font] = new Font { name = font };
        }
        Resources.assets["iPhone4/TITLE_HD"] = Tex("TITLE_HD");
        // This key is the exact hires_texture string that MainMenu gives the background's
        // TextureResolutionManager.
        Resources.assets["iPhone4/Background_HD"] = Tex("Background_HD");
    }

    /// <summary>
    /// Parenting comes before the position because the position is set as localPosition, so x, y
    /// and z count from the parent. The scale is reset to 1, and Gear and Wall set their own
    /// afterwards.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        g.transform.localScale = new Vector3(1, 1, 1);
        return g;
    }

    /// <summary>
    /// Textures are blank and square. The default size gives 1×1, and the sprite sheets pass 1024
    /// to get a 1024×1024 texture named after the sheet.
    /// </summary>
    static Texture2D Tex(string name, int size = 1) { return new Texture2D(size, size) { name = name }; }

    /// <summary>
    /// Frame names are numbered from 0, so Frames("jump", 11) gives textures jump0 through jump10.
    /// </summary>
    static Texture[] Frames(string name, int count)
    {
        var frames = new Texture[count];
        for (int i = 0; i < count; i++) frames[i] = Tex(name + i);
        return frames;
    }

    /// <summary>
    /// The text sits on its own child of parent, and callers keep the returned TextMesh to change
    /// the text later.
    /// </summary>
    static TextMesh Text(string name, string text, GameObject parent)
    {
        TextMesh t = Obj(name, parent: parent).AddComponent<TextMesh>();
        t.text = text;
        return t;
    }

    /// <summary>A script whose empty style, skin, clip and texture fields hold defaults and blank placeholders.</summary>
    static T Script<T>(GameObject g) where T : Component
    {
        T script = g.AddComponent<T>();
        // GetFields with no flags lists public fields only, so non-public fields keep whatever the
        // script gave them.
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            // A field the script already filled keeps its value, and only nulls are replaced. The
            // last test accepts any type derived from Texture, so Texture2D fields are filled too.
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, new GUIStyle());
            else if (f.FieldType == typeof(GUISkin)) f.SetValue(script, new GUISkin { name = f.Name });
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
            else if (typeof(Texture).IsAssignableFrom(f.FieldType)) f.SetValue(script, Tex(f.Name));
        }
        return script;
    }

    /// <summary>
    /// Gravity is off because the only pull the game uses is the mouse's ConstantForce. With
    /// angularDrag 0 a spin never slows, since Engine's physics step multiplies angular velocity by
    /// 1 − angularDrag × dt each frame.
    /// </summary>
    static Rigidbody Body(GameObject g)
    {
        Rigidbody b = g.AddComponent<Rigidbody>();
        b.useGravity = false;
        b.angularDrag = 0;
        return b;
    }

    public static void Flash()
    {
        GameObject logo = Obj("FlashScreen");
        logo.AddComponent<Renderer>().material.mainTexture = Tex("logo");
        FlashScreenScript flash = logo.AddComponent<FlashScreenScript>();
        flash.next_level = "Splash";
        flash.end = 1.5f;
        flash.speed = 1;
        // Load destroys every root object that is not kept, so this configuration object outlives
        // the Flash scene only if it is marked to be kept.
        Obj("GameConfiguration").AddComponent<SGameConfiguration>();
    }

    public static void Splash()
    {
        GameObject splash = Obj("SplashScreen");
        splash.AddComponent<Renderer>().material.mainTexture = Tex("splash");
        splash.AddComponent<SplashScreenScript>().next_level = "MainMenu";
        // The same fader is built again at the end of Game, because a level load removes it.
        Script<ScreenFader>(Obj("ScreenFader"));
    }

    public static void MainMenu()
    {
        GameObject menu = Obj("MainMenu");
        menu.AddComponent<AudioSource>();
        Script<MainMenuScript>(menu).lite_on = true;
        Obj("BackgroundMusic").AddComponent<AudioSource>();
        Obj("StatsManager").AddComponent<StatsManager>();
        GameObject prisoner = Obj("Prisoner", 8, -4, 1);
        prisoner.AddComponent<Renderer>();
        prisoner.AddComponent<PrisonerAnimationSheet>().sprite_sheet = Tex("PrisonerSheet", 1024);
        prisoner.AddComponent<OddyMenu>();
        // The pair is mirrored: the cog at x 6 gets dir −1 and the one at x −6 gets 1.
        foreach (float x in new[] { -6f, 6f })
        {
            GameObject cog = Obj("MenuCog", x, 2, 1);
            cog.AddComponent<Renderer>();
            Body(cog);
            cog.AddComponent<MenuCog>().dir = x > 0 ? -1 : 1;
        }
        // At z 5 the background lies farther back than the cogs and the prisoner at z 1.
        GameObject background = Obj("Background", 0, 0, 5);
        background.AddComponent<Renderer>().material.mainTexture = Tex("Background");
        // The path must equal the key Register stored for the high-resolution background.
        background.AddComponent<TextureResolutionManager>().hires_texture = "iPhone4/Background_HD";
    }

    public static void Loading()
    {
        Script<LoadingScript>(Obj("Loading"));
        GameObject mouse = Obj("Mouse");
        mouse.AddComponent<Renderer>();
        MouseAnimationScript anim = mouse.AddComponent<MouseAnimationScript>();
        // The counts give still0–still3, jump0–jump10, land0–land3, teleport0 and climb0–climb10.
        anim.still_anim = Frames("still", 4);
        anim.jump_anim = Frames("jump", 11);
        anim.land_anim = Frames("land", 4);
        anim.teleport_anim = Frames("teleport", 1);
        anim.climb_anim = Frames("climb", 11);
    }

    public static void BuyLite()
    {
        GameObject lite = Obj("LiteScene");
        lite.AddComponent<AudioSource>();
        Script<LiteScene>(lite).lite_on = true;
    }

    /// <summary>A gear: a spinning body with a box collider, scaled to its size.</summary>
    static GameObject Gear(string name, float size, GameObject parent = null)
    {
        // The scale is set after Obj has reset it, so both bounds grow with size. The default
        // collider size of 1 becomes a 5×5×5 world box for size 5, because Engine.Box multiplies
        // by the world scale.
        GameObject g = Obj(name, parent: parent);
        Body(g);
        g.AddComponent<Collider>();
        g.AddComponent<Renderer>().material.mainTexture = Tex(name);
        g.transform.localScale = new Vector3(size, size, size);
        return g;
    }

    /// <summary>A moving gear: a dummy whose child "Cog" spins and is moved by a named animation.</summary>
    static GameObject Dummy(string name, Type script, string clip)
    {
        // The script and the Animation go on the child named Cog, not on the dummy. AddClip is
        // needed so that the animation's indexer finds a state under the clip's name, which gives
        // null without it. The clip lasts 0.5 s, so isPlaying holds for half a second after Play.
        GameObject dummy = Obj(name);
        GameObject cog = Gear("Cog", 1, dummy);
        cog.AddComponent(script);
        Animation animation = cog.AddComponent<Animation>();
        animation.clip = new AnimationClip { name = clip, length = 0.5f };
        animation.AddClip(animation.clip, clip);
        return Engine.Prefab(dummy);
    }

    static GameObject Wall(string name, float height, float x, float y, float z, GameObject parent = null)
    {
        GameObject wall = Obj(name, x, y, z, parent);
        // The collider's y size is divided by height because the world scale multiplies it back:
        // for height 50 it is 0.84 locally and 42 in the world. The 270° turn swaps the extents in
        // Engine.Box, so the world box is 42 wide and height tall.
        wall.transform.rotation = Quaternion.Euler(0, 0, 270);
        wall.transform.localScale = new Vector3(height, height, 1);
        wall.AddComponent<Renderer>().material.mainTexture = Tex(name);
        // Side walls at x 33 reach in to the player's clamp at 12, and from z 12 to the player's plane.
        wall.AddComponent<Collider>().size = new Vector3(1, 42 / height, 25);
        wall.AddComponent<DestroyBelowSmog>();
        return wall;
    }

    static GameObject Effect(string name)
    {
        GameObject effect = Obj(name);
        // Every instance of an effect starts emitting. Each call makes a separate prefab, so
        // FreeExplosion and Explosion never share one.
        effect.AddComponent<ParticleEmitter>().emit = true;
        return Engine.Prefab(effect);
    }

    public static void Game()
    {
        GameObject tutorial_gui = Obj("TutorialGUI");
        TutorialScript tutorial = Script<TutorialScript>(Obj("Tutorial"));
        tutorial.tutorialGUI = tutorial_gui;
        tutorial.message = Text("Message", "", tutorial_gui);
        // These are empty roots that the director gets as parents for the cogs, walls and decals
        // it adds.
        GameObject cogs = Obj("Cogs"), walls = Obj("Walls"), decals = Obj("Decals");
        // This one explosion prefab is shared by the exploding gear and the teleport gear.
        GameObject explosion = Effect("Explosion");

        GameObject mouse = Obj("Mouse", 0, -6, -0.3f);
        mouse.AddComponent<PlayerAnimationSheet>().sprite_sheet = Tex("OddySheet", 1024);
        // Body sets angularDrag to 0, and only the mouse gets 0.05 back, so its spin slowly dies
        // away.
        Body(mouse).angularDrag = 0.05f;
        // The pull is 30 units downward, and it starts disabled: with useGravity off, the mouse
        // gets no downward force until a script enables this component.
        ConstantForce gravity = mouse.AddComponent<ConstantForce>();
        gravity.force = new Vector3(0, -30, 0);
        gravity.enabled = false;
        mouse.AddComponent<Collider>();
        mouse.AddComponent<Renderer>().enabled = false;
        mouse.AddComponent<LineRenderer>();
        // Both trail children start inactive, so they are skipped by rendering lookups and are not
        // woken with the level.
        Obj("EstelaNegra", parent: mouse).SetActive(false);
        Obj("Estela", parent: mouse).SetActive(false);
        PlayerScript player = Script<PlayerScript>(mouse);
        player.FIRST_JUMP_FORCE = 1000;
        player.JUMP_FORCE = 20;
        player.WALL_JUMP_FORCE = 10;
        GameObject gui = Obj("InGameGUI");
        player.inGameGUI = gui;
        player.boostCounterGUI = Text("BoostCounter", "x 0", gui);
        player.prisonersCounterGUI = Text("PrisonersCounter", "x 0", gui);
        player.heightCounterGUI = Text("HeightCounter", "0 m.", gui);
        player.pauseButton = Obj("PauseButton", parent: gui).transform;
        // Game reads player.pauseImg straight after Script<PlayerScript>, so if that public
        // Texture field was null it already holds a blank texture here.
        player.pauseButton.gameObject.AddComponent<Renderer>().material.mainTexture = player.pauseImg;
        player.boostEffect = Effect("BoostEffect");
        // The burst sits at the mouse's starting x and y, and it stays hidden until something
        // activates it.
        player.first_burst_effect = Obj("FirstBurst", 0, -6);
        player.first_burst_effect.SetActive(false);

        // The smog starts 24 units below the mouse and is given the mouse's transform.
        GameObject smog = Obj("Smog", 0, -30);
        SmogScript smog_script = smog.AddComponent<SmogScript>();
        smog_script.player = mouse.transform;
        smog_script.max_distance = 20;
        smog.AddComponent<AudioSource>();
        // The smog's box lies 10 below its surface, inside the shaft, so the mouse dies before its gear sinks.
        Collider smog_box = smog.AddComponent<Collider>();
        // A center of −20 with a height of 20 puts the box 10 to 30 units below the smog's own
        // position. It is 23 wide and 10 deep.
        smog_box.center = new Vector3(0, -20, 0);
        smog_box.size = new Vector3(23, 20, 10);
        // The body is what lets this box count in the physics step's trigger test against bodiless
        // colliders such as the walls. isKinematic stops the step from moving it.
        Body(smog).isKinematic = true;
        player.smog = smog;
        player.smogParticles = Obj("SmogParticles", parent: smog).AddComponent<ParticleSystem>();

        // The name matters: Camera.main finds the camera by the object named "Main Camera".
        GameObject camera = Obj("Main Camera", 0, 0, -10);
        player.mainCamera = camera.AddComponent<Camera>();
        CameraFollowScript follow = camera.AddComponent<CameraFollowScript>();
        follow.target = mouse;
        follow.shadow_mask = Obj("ShadowMask", 0, 0, 1).transform;
        follow.reaction_speed = 2;
        follow.max_dist = 30;
        // The second camera is made at the same spot and left disabled.
        player.secondCamera = Obj("SecondCamera", 0, 0, -10).AddComponent<Camera>();
        player.secondCamera.enabled = false;

        // The game-over tree is built fully and then deactivated, menu first and then root. Wake
        // skips inactive objects, so its scripts are not woken with the level.
        player.gameOver = Obj("GameOver");
        GameOver game_over = player.gameOver.AddComponent<GameOver>();
        game_over.gameOverMenu = Obj("GameOverMenu", parent: player.gameOver);
        game_over.scoreGUI = Text("Score", "", game_over.gameOverMenu);
        game_over.totalScoreGUI = Text("TotalScore", "", game_over.gameOverMenu);
        game_over.wisdomGUI = Text("Wisdom", "", game_over.gameOverMenu);
        game_over.gameOverMenu.SetActive(false);
        Obj("GameOverTellGeosophic", parent: player.gameOver).AddComponent<GameOverTellGeosophic>().gameOver = player.gameOver;
        player.gameOver.SetActive(false);

        DirectorScript director = Obj("Director").AddComponent<DirectorScript>();
        director.player = mouse.transform;
        director.cog_placeholder = cogs.transform;
        director.wall_placeholder = walls.transform;
        director.decal_placeholder = decals.transform;
        // The first cog is a live object, not a prefab. It is size 4 and sits 2 units below the
        // Cogs root, 4 above the mouse.
        director.first_cog = Gear("Cog", 4, cogs);
        director.first_cog.transform.localPosition = new Vector3(0, -2, 0);
        director.first_cog.AddComponent<CogScript>();
        director.height_threshold = 10;
        director.gear_prefab = GearPrefabs(explosion);
        // The list has 12 entries, the same count as the gears GearPrefabs returns, and in the
        // same order.
        director.fortune_wheel = new float[] { 10, 4, 3, 3, 3, 2, 3, 3, 2, 2, 2, 2 };
        director.wall_prefab = new GameObject[4];
        // Each wall is built in the scene and at once turned into a prefab: four 50-tall walls,
        // then six 10-tall transitions.
        for (int i = 0; i < 4; i++) director.wall_prefab[i] = Engine.Prefab(Wall("Wall" + i, 50, 0, 0, 0));
        director.interwall_prefab = new GameObject[6];
        for (int i = 0; i < 6; i++) director.interwall_prefab[i] = Engine.Prefab(Wall("Transition" + i, 10, 0, 0, 0));
        director.decal_prefab = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject decal = Obj("Decal" + i);
            decal.AddComponent<Renderer>().material.mainTexture = Tex("Decal" + i);
            decal.AddComponent<DecalScript>();
            director.decal_prefab[i] = Engine.Prefab(decal);
        }
        // These three walls stay live under Walls: left at x −33, right at x 33, and back at z 40.
        foreach (Vector3 p in new[] { new Vector3(-33, 0, 12), new Vector3(33, 0, 12), new Vector3(0, 0, 40) })
        {
            Wall("Wall", 50, p.x, p.y, p.z, walls);
        }
        // The prisoner is a child named as its parent, so a touch frees it and its parent goes.
        GameObject crawler = Obj("Crawler");
        GameObject prisoner = Obj("Crawler", parent: crawler);
        prisoner.AddComponent<Renderer>();
        prisoner.AddComponent<Collider>();
        prisoner.AddComponent<PrisonerAnimationSheet>().sprite_sheet = Tex("PrisonerSheet", 1024);
        // The prisoner holds a component of the FreeExplosion prefab. Cloning a component returns
        // the matching component of the new copy.
        prisoner.AddComponent<PrisonerScript>().explosion_prefab = Effect("FreeExplosion").GetComponent<ParticleEmitter>();
        director.crawler_prefab = Engine.Prefab(crawler);

        GlobalInstances globals = Obj("GlobalInstances").AddComponent<GlobalInstances>();
        globals.mouse = mouse;
        globals.mouse_script = player;
        globals.smog = smog;
        globals.director_script = director;
        globals.achievements = Obj("Achievements");
        globals.achievements.AddComponent<Achievements>();

        GameObject fx = Obj("FXManager");
        fx.AddComponent<AudioSource>();
        Script<FXManager>(fx);
        GameObject music = Obj("MusicManager");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>();
        // Every level builds its own StatsManager, because loading a level destroys the menu's
        // one.
        Obj("StatsManager").AddComponent<StatsManager>();

        LiteCheck lite = Script<LiteCheck>(Obj("LiteCheck"));
        lite.lite_on = true;
        lite.height_limit = 150;
        GameObject fps = Obj("FPS");
        fps.AddComponent<GUIText>();
        fps.AddComponent<ShowFPS>();
        Script<ScreenFader>(Obj("ScreenFader"));
    }

    /// <summary>Every gear the director names, the plain cog first, in the order they unlock with height.</summary>
    static GameObject[] GearPrefabs(GameObject explosion)
    {
        // Each gear stays in the scene until the return list passes it to Engine.Prefab, which
        // removes it and its children before Load wakes the level.
        GameObject cog = Gear("Cog", 5);
        cog.AddComponent<CogScript>();

        GameObject half = Gear("HalfCog", 5);
        half.AddComponent<HalfCog>();
        // The half cog and the falling cog each carry their own Dust emitter child.
        Obj("Dust", parent: half).AddComponent<ParticleEmitter>();

        GameObject falling = Gear("FallingCog", 5);
        falling.AddComponent<FallingCog>();
        Obj("Dust", parent: falling).AddComponent<ParticleEmitter>();

        GameObject ice = Gear("IceCog", 5);
        ice.AddComponent<AudioSource>();
        ice.AddComponent<IceCog>();
        Obj("Frost", parent: ice);

        GameObject exploding = Gear("ExplodingCog", 5);
        exploding.AddComponent<AudioSource>();
        exploding.AddComponent<ExplodingCog>().explosion_prefab = explosion;

        GameObject monster = Gear("MonsterCog", 5);
        // With angularDrag 0 this spin never slows. 2 rad/s turns the monster about 114.6° a
        // second in Engine's physics step.
        monster.rigidbody.angularVelocity = new Vector3(0, 0, 2);
        monster.AddComponent<MonsterCog>();
        // The bug sits 0.1 in front of the gear, at its center.
        GameObject bug = Obj("BigBug", 0, 0, -0.1f, monster);
        bug.AddComponent<Renderer>();
        BigBugAnimationScript bug_animation = bug.AddComponent<BigBugAnimationScript>();
        bug_animation.still_anim = Frames("still", 8);
        bug_animation.openmouth_anim = Frames("openmouth", 4);
        bug_animation.closemouth_anim = Frames("closemouth", 4);
        bug_animation.chomp_anim = Frames("chomp", 4);

        GameObject rocket = Gear("RocketCog", 5);
        // Script gives the rocket's and the teleporter's null textures and clips blank values
        // before the prefab is made.
        RocketCog rocket_script = Script<RocketCog>(rocket);
        rocket_script.fire_particles = Obj("Fire", parent: rocket).AddComponent<ParticleEmitter>();

        GameObject teleport = Gear("TeleportCog", 5);
        TeleportCog teleport_script = Script<TeleportCog>(teleport);
        teleport_script.explosion_prefab = explosion;
        teleport_script.capsule = Obj("Capsule", parent: teleport).transform;
        // The capsule's particle system is already playing in the prefab.
        teleport_script.capsule.gameObject.AddComponent<ParticleSystem>().Play();
        teleport_script.effectA = Obj("EffectA", parent: teleport).transform;
        teleport_script.effectB = Obj("EffectB", parent: teleport).transform;
        foreach (Transform effect in new[] { teleport_script.effectA, teleport_script.effectB })
        {
            // Both clips are named Light but are not registered with AddClip, so looking them up
            // by name gives null.
            effect.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Light" };
        }

        // The dummies make their own prefabs, and the order here is the order fortune_wheel
        // follows.
        return new[]
        {
            Engine.Prefab(cog), Engine.Prefab(half), Engine.Prefab(falling), Engine.Prefab(ice), Engine.Prefab(exploding),
            Dummy("CatapultCogDummy", typeof(CatapultCog), "Launch"), Dummy("HorizontalCogDummy", typeof(HorizontalCog), "Horizontal"),
            Dummy("VerticalCogDummy", typeof(VerticalCog), "Vertical"), Dummy("DrakarCogDummy", typeof(DrakarCog), "Drakar"),
            Engine.Prefab(monster), Engine.Prefab(rocket), Engine.Prefab(teleport),
        };
    }
}
