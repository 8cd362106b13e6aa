// The scenes of the start, built in code from the project's classes and wired as their inspectors would be;
// art is named blank placeholders. The tests build their scenes with these too.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Settings has only public fields, so deserializing it needs IncludeFields; any key missing from
/// the JSON keeps the default given here.
/// </summary>
public class Settings
{
	/// <summary>
	/// platform must spell a RuntimePlatform member exactly, because Install parses it with
	/// Enum.Parse, which throws on any other text; playerPrefs becomes the Host's preferences path.
	/// </summary>
	public string platform = "WindowsPlayer", srcValue = "", playerPrefs = "playerprefs.json";
	/// <summary>
	/// These four values are read only by Examples, which hands them to the drClient and its static
	/// apiUrl.
	/// </summary>
	public string apiUrl = "127.0.0.1:5443/api/", secretKey = "local-secret-key", testUsername = "tester", testPassword = "tester-pass";
	/// <summary>
	/// versionId goes to the client's solvoBexVersionId in Examples.
	/// </summary>
	public int versionId = 1;
}

public static class Scenes
{
	/// <summary>
	/// The static initializer runs Load once, the first time Scenes is touched, so a malformed
	/// settings.json surfaces as a TypeInitializationException on that first use.
	/// </summary>
	public static Settings settings = Load();
	// Level.gameType as set in level1's inspector.
	public static GameType gameType = GameType.Classic;

	static Settings Load()
	{
		// The file is looked for beside the built program, not in the working directory, so the
		// run command works from any folder.
		string f = Path.Combine(AppContext.BaseDirectory, "settings.json");
		// A missing file gives an all-default Settings; a present one replaces only the fields it
		// names.
		return File.Exists(f) ? JsonSerializer.Deserialize<Settings>(File.ReadAllText(f), new JsonSerializerOptions { IncludeFields = true }) : new Settings();
	}

	/// <summary>
	/// This must run before Host.LoadScene, as Program.Main does, since the Host finds scenes only
	/// through BuildScene.
	/// </summary>
	public static void Install()
	{
		Host.BuildScene = Build;
		Host.SceneNames = new[] { "loader", "level1", "examples" };
		// Enum.Parse is case-sensitive here and throws ArgumentException for an unknown platform
		// name.
		Host.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), settings.platform);
		Host.srcValue = settings.srcValue;
		Host.PlayerPrefsPath = settings.playerPrefs;
	}

	/// <summary>
	/// Names are matched exactly; any other name returns false and builds nothing.
	/// </summary>
	public static bool Build(string name)
	{
		switch (name)
		{
			// The loader scene is one object whose Loader gets only the splash texture.
			case "loader": Add<Loader>(new GameObject("Loader")).image = Tex("splash"); return true;
			case "level1": Level1(); return true;
			case "examples": Examples(); return true;
		}
		return false;
	}

	// ---- small makers ----
	public static T Add<T>(GameObject g) where T : Component { return (T)g.AddComponent(typeof(T)); }

	static GameObject Obj(string name, float x, float y, float z, GameObject parent = null)
	{
		var g = new GameObject(name);
		// Parenting keeps the world pose and adjusts the locals, so rotation and scale are reset
		// to make the child follow its parent's frame.
		if (parent) { g.transform.parent = parent.transform; g.transform.localRotation = Quaternion.identity; g.transform.localScale = Vector3.one; }
		// Set after parenting, so coordinates are local: RoadAEnd at (0,0,23) under RoadA (z 6,
		// turned 90°) lands at world (23,0,6).
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static Texture Tex(string n) { return new Texture { name = n }; }
	static AudioClip Clip(string n, float length = 1) { return new AudioClip { name = n, length = length }; }
	/// <summary>
	/// Each clip made this way is one second long.
	/// </summary>
	static AudioClip[] Clips(params string[] n) { return Array.ConvertAll(n, x => Clip(x)); }

	// A mesh and a material with a texture, all named n.
	static MeshRenderer Look(GameObject g, string n, bool on = true)
	{
		Add<MeshFilter>(g).mesh = new Mesh { name = n };
		var r = Add<MeshRenderer>(g);
		r.sharedMaterial = new Material { name = n, mainTexture = Tex(n) };
		// Pass on=false for parts that scripts show later, such as the pad buttons and the gun
		// looks.
		r.enabled = on;
		return r;
	}

	static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger = true, float cy = -1)
	{
		var b = Add<BoxCollider>(g);
		b.size = new Vector3(x, y, z);
		// A negative cy means the default, half the height, so the box rests on the origin; cy 0
		// centres it, and other negative centres cannot be asked for.
		b.center = new Vector3(0, cy < 0 ? y / 2 : cy, 0);
		// Boxes are triggers unless trigger is false, as for the ground and houses.
		b.isTrigger = trigger;
		return b;
	}

	static Animation Anim(GameObject g, float length, params string[] clips)
	{
		var a = Add<Animation>(g);
		// Each clip is stored under its own name, all with the same length.
		foreach (string c in clips) a.AddClip(new AnimationClip { name = c, length = length }, c);
		return a;
	}

	// A pool prefab: inactive (not in play, as an asset), an Item with a trigger box and a look.
	static GameObject Prefab(string n, float sx, float sz, ItemType type = ItemType.Item)
	{
		var g = new GameObject(n);
		// Inactive from the start, so the pool's copies begin outside play.
		g.SetActive(false);
		Add<Item>(g).itemType = type;
		// sx 0 skips the box; the explosion gets a sphere collider instead.
		if (sx > 0) Box(g, sx, 1, sz);
		// The look is named in lower case, e.g. "segway" for the Segway prefab.
		Look(g, n.ToLower());
		return g;
	}

	static Food Pickup(GameObject g, FoodType f, GunType gun = GunType.None)
	{
		var x = Add<Food>(g);
		x.foodType = f;
		x.gunType = gun;
		return x;
	}

	/// <summary>
	/// Returns its params array as is, so Glyphs() is an empty prefix.
	/// </summary>
	static int[] Glyphs(params int[] g) { return g; }

	// Labelers draw glyphs 0-9 (digits), 10/11 speaker on/off, 12 pause, 13 multiplier sign.
	static Labeler Label(string n, Camera ui, float bx, float by, bool auto, int[] prefix, bool renderer = true)
	{
		// The label object starts at y -2000, away from the rest of the scene.
		var g = Obj(n, 0, -2000, 0);
		Look(g, "font", renderer);
		var l = Add<Labeler>(g);
		l.uiCam = ui;
		l.blPositionOnScreen = l.initBlPosition = new Vector3(bx, by, 0);
		l.prefix = l.initPrefix = prefix;
		l.autoCreate = auto;
		l.number = 0;
		// One kerning entry for each of the 14 glyphs, all zero.
		l.preKerning = new int[14];
		l.postKerning = new int[14];
		// 26/320 = 0.08125 world units per pixel, the same scale as the level1 camera, so a
		// 24-pixel letter is 1.95 units.
		l.pixelSize = 26f / 320;
		l.letterRect = new Rect(0, 0, 24 * l.pixelSize, 24 * l.pixelSize);
		// The font texture holds the 14 glyphs side by side, each 1/14 of its width.
		l.textureLetterRect = new Rect(0, 0, 1 / 14f, 1);
		return l;
	}

	// ---- examples: the platform client and its sample windows ----
	// The client's components sit on one object (drClient looks them up there); the button bar and the five
	// windows on another, since the bar's SetActive disables every other script on its own object.
	static void Examples()
	{
		// apiUrl is static, so it is set on the class rather than on the instance made below.
		drClient.apiUrl = settings.apiUrl;
		var c = new GameObject("drClient");
		var dc = Add<drClient>(c);
		dc.solvoBexVersionId = settings.versionId;
		dc.solvoBexVersionSecretKey = settings.secretKey;
		dc.testUsername = settings.testUsername;
		dc.testPassword = settings.testPassword;
		foreach (Type t in new[] { typeof(drErrorConsole), typeof(drProfiles), typeof(drLeaderboards), typeof(drSocialPublishing), typeof(drDataStore), typeof(drAchievements) })
			c.AddComponent(t);
		var e = new GameObject("drExamples");
		Add<drExamplesButtons>(e);
		foreach (Type t in new[] { typeof(drProfilesExample), typeof(drLeaderboardExample), typeof(drSocialPublishingExample), typeof(drDataStoreExample), typeof(drAchievementsExample) })
			((Behaviour)e.AddComponent(t)).enabled = false;
	}

	// ---- level1 ----
	// Top-down orthographic camera at (0,50,0), size 13: world x = (X-240)*0.08125, z = (160-Y)*0.08125 for GUI
	// pixel (X,Y). Road A (z 4..8) runs east, road B (z -8..-4) west; garbage lies in three bands between and
	// beside them; a block with a house stands in the top left and one in the bottom right.
	static void Level1()
	{
		// Euler(90,0,0) turns a camera to look straight down -y.
		var down = Quaternion.Euler(90, 0, 0);
		var camGo = Obj("Main Camera", 0, 50, 0);
		camGo.tag = "MainCamera";
		camGo.transform.rotation = down;
		var cam = Add<Camera>(camGo);
		// Half-height 13 units over a 320-pixel-high screen gives 26/320 units a pixel; GUI pixel
		// (240,160) is world (0,0).
		cam.orthographicSize = 13;
		// The UI camera sits 500 units up, unrotated, apart from the level.
		var ui = Add<Camera>(Obj("UICamera", 0, 500, 0));
		ui.orthographicSize = 13;
		var followGo = Obj("FollowCamera", 0, 50, 0);
		followGo.transform.rotation = down;
		Add<Camera>(followGo).orthographicSize = 13;
		var follow = Add<CameraFollow>(followGo);

		// The level object.
		var lg = new GameObject("Level");
		var level = Add<Level>(lg);
		// Taken from Scenes.gameType, so a test can set the mode before building level1.
		level.gameType = gameType;
		level.version = "1.0";
		level.mainCam = cam;
		level.cameraFollow = follow;
		level.highscoreVox = Clip("vox_new_highscore");
		var props = Add<LevelProperties>(lg);
		// Car makers raise and Car.Die lowers these counts, indexed by car type.
		props.numberOfCars = new int[3];
		props.maxNumberOfCars = new int[3];
		props.streakInterval = 2;
		var pm = Add<PrefabManager>(lg);
		var am = Add<AchievementManager>(lg);
		Add<LevelCommand>(lg);
		var cc = Add<CarControl>(lg);

		// Pool slots, numbered by PrefabType.
		var prefabs = new GameObject[12];
		// Slots follow PrefabType: 0 garbage, 1-3 vehicles, 4 bullet, 5 shield, 6 explosion, 8, 10
		// and 11 guns.
		var g = prefabs[0] = Prefab("Garbage", 0.8f, 0.8f);
		Pickup(g, FoodType.Food);
		Add<ScoreTimer>(g).barTransform = Obj("Bar", 0, 1, 0, g).transform;
		for (int k = 1; k <= 3; k++)
		{
			// By k: Segway 0.8 by 1.2, Motorcycle 0.8 by 1.8, Car 1.4 by 2.6; index 0 of each
			// array is unused.
			g = prefabs[k] = Prefab(new[] { "", "Segway", "Motorcycle", "Car" }[k], k == 3 ? 1.4f : 0.8f, new[] { 0, 1.2f, 1.8f, 2.6f }[k]);
			Add<Car>(g).carType = k == 3 ? CarType.Car : (CarType)k;
		}
		// prefabs[2].renderer is the MeshRenderer Look just added to the motorcycle.
		Add<IsoProxifier>(prefabs[2]).renderers = new[] { (MeshRenderer)prefabs[2].renderer };
		g = prefabs[4] = Prefab("Bullet", 0.4f, 0.8f);
		((Item)g.GetComponent(typeof(Item))).speed = 0.8f;
		var bullet = Add<Bullet>(g);
		bullet.bulletRenderer = g.renderer;
		bullet.auraRenderer = Look(Obj("Aura", 0, 0, 0, g), "bullet_aura");
		// The shield slot carries a Mine and the Pickup item type.
		g = prefabs[5] = Prefab("ShieldPickup", 1, 1, ItemType.Pickup);
		Add<Mine>(g);
		g = prefabs[6] = Prefab("Explosion", 0, 0);
		var sphere = Add<SphereCollider>(g);
		sphere.radius = 2;
		sphere.isTrigger = true;
		var boom = Add<MineExplosion>(g);
		boom.timeToLive = 1;
		boom.sfx = Clip("explosion");
		boom.uvAnimator = Add<UVAnimator>(g);
		// Slots 7 and 9 stay null; their amounts below are 0.
		prefabs[8] = Prefab("MiniGunPickup", 1, 1);
		Pickup(prefabs[8], FoodType.Gun, GunType.MiniGun);
		prefabs[10] = Prefab("PistolPickup", 1, 1);
		Pickup(prefabs[10], FoodType.Gun, GunType.Pistol);
		prefabs[11] = Prefab("DoubleMiniGunPickup", 1, 1);
		Pickup(prefabs[11], FoodType.Gun, GunType.DoubleMiniGun);
		pm.prefabs = prefabs;
		// Copies per slot, in slot order: e.g. 24 garbage, 12 cars, 20 bullets, one of each gun
		// pickup.
		pm.amounts = new[] { 24, 10, 5, 12, 20, 2, 12, 0, 1, 0, 1, 1 };
		// Parking place for pooled items out of use.
		pm.offScreen = new Vector3(1000, -1000, 0);
		// Ordered Pistol, MiniGun, DoubleMiniGun, as GunType 1 to 3 are in the gun loop below.
		props.gunPrefabs = new[] { prefabs[10], prefabs[8], prefabs[11] };

		// Ground (layer 8, what TouchIn's ray hits), ball park, roads with their lanes and makers.
		var ground = Obj("Ground", 0, -1, 0);
		ground.layer = 8;
		// A solid 120-unit square centred on y -1, so it spans y -1.9 to -0.1.
		Box(ground, 120, 1.8f, 120, false, 0);
		var park = Obj("BallPark", 0, 0, 0);
		park.transform.localScale = new Vector3(34, 1, 24);
		level.ballpark = park.transform;
		// The visible area is the ground's own collider.
		level.visibleArea = ground.collider;
		var cars = new CarMaker[4];
		var motos = new MotorcycleMaker[4];
		var segways = new MotorcycleMaker[4];
		// Road 0 at z 6 turned 90° (its forward is +x), road 1 at z -6 turned -90° (forward -x).
		for (int r = 0; r < 2; r++)
		{
			var road = Obj(r == 0 ? "RoadA" : "RoadB", 0, 0, r == 0 ? 6 : -6);
			road.transform.rotation = Quaternion.Euler(0, r == 0 ? 90 : -90, 0);
			Add<Item>(road);
			Add<Road>(road);
			Look(road, "road");
			var end = Obj(road.name + "End", 0, 0, 23, road);
			Box(end, 4, 2, 2);
			Add<Destroyer>(end);
			for (int k = 0; k < 2; k++)
			{
				// Lanes sit one unit to each side of the road line; turned 90°, local x -1 and 1
				// become world z 7 and 5 on RoadA.
				var lane = Obj(road.name + "Lane" + k, k * 2 - 1, 0, 0, road);
				Add<Item>(lane);
				var l = Add<Lane>(lane);
				// The start is a child of the road, not the lane, at the lane's x and 23 units
				// back, e.g. world x -23 on RoadA.
				l.instantiationPosition = Obj(lane.name + "Start", k * 2 - 1, 0, -23, road).transform;
				// r*2+k runs 0 to 3, one slot per lane across both roads.
				int i = r * 2 + k;
				(cars[i] = Add<CarMaker>(lane)).lane = l;
				(motos[i] = Add<MotorcycleMaker>(lane)).lane = l;
				(segways[i] = Add<MotorcycleMaker>(lane)).lane = l;
				// Each lane has two MotorcycleMakers; the first keeps the default Motorcycle, the
				// second makes segways.
				segways[i].carType = CarType.Segway;
			}
		}
		cc.carMakers = cars;
		cc.motorcycleMakers = motos;
		cc.segwayMakers = segways;
		var corner = Obj("Corner", 17, 0, 6);
		Add<Item>(corner);
		Add<Turn>(corner);

		// Blocks with houses; food areas (x/z extents by scale) with the FoodMaker; the garbage looks.
		for (int b = 0; b < 2; b++)
		{
			// Block 0 at (-11, 10.5), block 1 at (11, -10.5).
			var block = Obj("Block" + b, b == 0 ? -11 : 11, 0, b == 0 ? 10.5f : -10.5f);
			Add<Item>(block);
			Add<Block>(block);
			// A 6 by 3 trigger box; Block reads its bounds into myRect.
			Box(block, 6, 1, 3);
			Look(block, "block");
			var house = Obj("House" + b, 0, 0, 0, block);
			// The house is solid and a child of the block, where Block finds it.
			Box(house, 2, 2, 1.5f, false);
			Look(house, "house");
			Add<House>(house);
		}
		var fm = Add<FoodMaker>(new GameObject("FoodMaker"));
		fm.prefabType = 0;
		fm.avaliableAreas = new Transform[3];
		// Four numbers per area: x, z, x scale, z scale. Area 0 spans x -15..15, z -2.5..2.5
		// between the roads, since MakeSpecial picks local points within ±0.5.
		float[] area = { 0, 0, 30, 5, 6, 10.5f, 18, 2, -6, -10.5f, 18, 2 };
		for (int a = 0; a < 3; a++)
		{
			var t = Obj("FoodArea" + a, area[a * 4], 0, area[a * 4 + 1]).transform;
			t.localScale = new Vector3(area[a * 4 + 2], 1, area[a * 4 + 3]);
			fm.avaliableAreas[a] = t;
		}
		level.foodMaker = fm;
		// Four garbage meshes, by name only.
		Add<GarbageManager>(new GameObject("GarbageManager")).meshes = Array.ConvertAll(new[] { "can", "bottle", "bag", "box" }, n => new Mesh { name = n });

		// Input: the pointer as finger 0, the finger on the ground plane, the 4-button pad (bottom left).
		var touch = Add<TouchControl>(new GameObject("TouchControl"));
		var finger = Obj("Finger", 0, 0, 0);
		var touchIn = Add<TouchIn>(finger);
		touchIn.cam = cam;
		touchIn.cameraBased = true;
		// GUI pixels: pause covers x 0-45, mute x 45-90, both y 270-320, the top of a 320-high
		// screen.
		touchIn.pauseButtonRect = new Rect(0, 270, 45, 50);
		touchIn.muteButtonRect = new Rect(45, 270, 45, 50);
		level.relativeFinger = finger.transform;
		// The pad sits at (-17,0,-9); its four button looks are two units from it and hidden.
		var pad = Add<TouchInputIsometric4Buttons>(Obj("Pad", -17, 0, -9));
		// The fire area is the 80-pixel square at the top right of a 480-wide screen.
		pad.fireButton = new Rect(400, 0, 80, 80);
		pad.backButton = Look(Obj("PadBack", 0, 0, -2, pad.gameObject), "pad", false);
		pad.frontButton = Look(Obj("PadFront", 0, 0, 2, pad.gameObject), "pad", false);
		pad.leftButton = Look(Obj("PadLeft", -2, 0, 0, pad.gameObject), "pad", false);
		pad.rightButton = Look(Obj("PadRight", 2, 0, 0, pad.gameObject), "pad", false);

		// The person: skater with wheels, shield, three guns and their flares.
		var pg = Obj("Person", -14, 0.5f, 0);
		// The person starts at x -14 facing +x.
		pg.transform.rotation = Quaternion.Euler(0, 90, 0);
		Add<Item>(pg);
		Box(pg, 1, 1, 1, true, 0);
		Look(pg, "skater");
		var person = Add<Person>(pg);
		var step = Add<PersonSelectedStep>(pg);
		step.ballParkTransform = park.transform;
		step.speed = 1;
		person.personSelectedStep = step;
		person.deadSfx = Clip("dead");
		person.deathVox = Clips("vox_ouch");
		person.startVox = Clips("vox_lets_roll");
		person.armedVox = Clips("vox_locked_and_loaded");
		Add<Health>(pg).image = Tex("health");
		var sk = Add<SkateboarderAnimator>(pg);
		sk.backWheel = Obj("BackWheel", 0, -0.5f, -0.4f, pg).transform;
		sk.frontWheel = Obj("FrontWheel", 0, -0.5f, 0.4f, pg).transform;
		// Thirteen clips, each one second long.
		sk.animations = Anim(pg, 1, "idle", "Jump", "S360", "FloorKick", "Dance", "Stop", "Start", "MiniGunStand", "MiniGunFire", "DoubleMiniGunFire", "Death", "Jump360", "HandStand");
		sk.sfx = Clips("sfx_jump");
		sk.clickSfx = Clip("sfx_board_click");
		var shield = Obj("Shield", 0, 0, 0, pg);
		Look(shield, "shield");
		person.shieldRenderer = Add<ShieldRenderer>(shield);
		string[] gunNames = { "", "Pistol", "MiniGun", "DoubleMiniGun" };
		for (int k = 1; k <= 3; k++)
		{
			var gg = Obj(gunNames[k], 0.4f, 0.3f, 0.6f, pg);
			var gun = Add<Gun>(gg);
			gun.type = (GunType)k;
			// The pistol fires every 0.3 s with 10 bullets; the other two every 0.1 s with 20.
			gun.timeBetweenBullets = k == 1 ? 0.3f : 0.1f;
			gun.armedBullets = k == 1 ? 10 : 20;
			gun.fireAnimation = k == 3 ? SkaterAnimation.DoubleMiniGunFire : SkaterAnimation.MiniGunFire;
			gun.poseAnimation = SkaterAnimation.MiniGunStand;
			gun.sfx = Clip("sfx_" + gunNames[k].ToLower());
			// Only the DoubleMiniGun gets a second barrel, 0.8 units to its left.
			if (k == 3) gun.secondaryFireTransform = Obj("Barrel2", -0.8f, 0, 0, gg).transform;
			// The pistol gets no gun look or flare.
			if (k == 1) continue;
			var gr = Look(gg, "gun", false);
			var fl = Look(Obj("Flare" + (k - 1), 0, 0, 0.5f, gg), "flare", false);
			// MiniGun fills gun1 and flare1, DoubleMiniGun gun2 and flare2.
			if (k == 2) { sk.gun1 = gr; sk.flare1 = fl; } else { sk.gun2 = gr; sk.flare2 = fl; }
		}
		level.person = person;
		var walkers = Add<PersonMaker>(Obj("Pedestrians", 16, 0, 11));
		walkers.prefab = new GameObject("Pedestrian");
		// The pedestrian prefab stays inactive; at most 2 walk at once, started every 2 to 4 s.
		walkers.prefab.SetActive(false);
		Add<Item>(walkers.prefab);
		Look(walkers.prefab, "pedestrian");
		walkers.maxAmount = 2;
		walkers.minInterval = 2;
		walkers.maxInterval = 4;

		// A tree drawn as a sprite (SpriteConstructor lifts it one level up, out of its holder).
		Add<SpriteManager>(new GameObject("SpriteManager"));
		// Nested Trees, TreeHolder, Tree, so the holder can be left behind when the tree is
		// lifted.
		var tree = Obj("Tree", 0, 0, 0, Obj("TreeHolder", 0, 0, 0, Obj("Trees", 15, 0, -11)));
		Add<Item>(tree);
		Look(tree, "tree");
		var sc = Add<SpriteConstructor>(tree);
		sc.dimentions = new Vector2[5];
		sc.pixelDimentions = new Vector2[5];
		sc.bottomLeft = new Vector2[5];
		// Five frames of 64 by 96 pixels side by side: frame 2 starts at (128, 96).
		for (int k = 0; k < 5; k++) { sc.dimentions[k] = new Vector2(2, 3); sc.pixelDimentions[k] = new Vector2(64, 96); sc.bottomLeft[k] = new Vector2(64 * k, 96); }
		var sparkle = new GameObject("Sparkle");
		// The sparkle is inactive and handed to InsTest.
		sparkle.SetActive(false);
		Look(sparkle, "sparkle");
		Add<UVAnimator>(sparkle);
		Add<insTest>(new GameObject("InsTest")).ins = sparkle;

		// Services: sound, the OpenFeint bridge, an intro voice that lets its clip go and then goes.
		var ss = new GameObject("SoundSystem");
		var music = Add<AudioSource>(ss);
		// The music source loops.
		music.loop = true;
		Add<SoundSystem>(ss).musicAudioSource = music;
		Add<OpenFeint>(new GameObject("OpenFeint"));
		var intro = new GameObject("Intro");
		Add<AudioSource>(intro).clip = Clip("vox_intro", 3);
		Add<FreeMemTest>(intro);
		// The intro clip is 3 s long and the object goes after 6 s.
		Add<Autodestruct>(intro).time = 6;

		// Labels (on the UI camera), the points popup (in the world), the HUD shown 2 s into a round.
		var score = Label("Score", ui, 465, 280, true, Glyphs(), false);
		var pause = Label("Pause", ui, 10, 280, true, Glyphs(12), false);
		// With prefixOnly only the glyph shows, not the number, as Program.Show also reports.
		pause.prefixOnly = true;
		var mute = Label("Mute", ui, 50, 280, true, Glyphs(10), false);
		mute.prefixOnly = true;
		mute.offsetDigitsLeft = pause.offsetDigitsLeft = false;
		// The multiplier shows glyph 13 before its number, and its renderer starts on.
		var multi = Label("Multiplier", ui, 465, 250, false, Glyphs(13));
		var time = Label("Time", ui, 265, 10, false, Glyphs());
		var points = Label("Points", ui, 0, 0, false, Glyphs());
		// Not fixed, so Program.Show places the points popup through the main camera instead of
		// the UI camera.
		points.fixedPosition = false;
		level.pointsIndicator = Add<PointsIndicator>(points.gameObject);
		level.pointsIndicator.labeler = points;
		Add<HUDShower>(ui.gameObject).renderers = new[] { score.renderer, pause.renderer, mute.renderer };
		level.scoreLabeler = score;
		level.multiLabeler = multi;
		level.timeLabeler = time;

		// The GUI: GuiScript on the camera, its group of boards in front of it.
		var gs = Add<GuiScript>(camGo);
		// Ten units along the camera's forward, which points down, so the group is at world y 40.
		var grp = Obj("GuiGroup", 0, 0, 10, camGo);
		var menu = Obj("Menu", 0, 0, 0, grp);
		Look(menu, "menu");
		gs.mainMenuAnimation = Anim(menu, 0.5f, "Start", "Play", "ModeIn", "HowTo", "OpenFeint", "ModeOut");
		var ts = Add<TextureSelector>(menu);
		ts.menuTextures = new[] { Tex("menu_classic"), Tex("menu_blitz"), Tex("menu_timebend") };
		// The menu's own shared material is the one whose texture is switched.
		ts.materialsToSwitch = new[] { menu.renderer.sharedMaterial };
		Add<AnimationPlaya>(menu).anim = gs.mainMenuAnimation;
		gs.twitterRenderer = Look(Obj("Twitter", 17, -11.8f, 0, menu), "twitter");
		gs.OpenFeintRenderer = Look(Obj("OpenFeintBadge", 12, -6, 0, menu), "openfeint");
		var over = Obj("EndMenu", 0, 0, 0, grp);
		var graph = Obj("DifficultyGraph", -10, -4, 0, over);
		Add<MeshMaker>(graph).floatArray = new float[30];
		gs.endMenuHider = Add<RenderersDisplayer>(over);
		// The end menu hides and shows two renderers: its board and the difficulty graph.
		gs.endMenuHider.renderers = new[] { Look(over, "end_menu"), Look(graph, "graph") };
		gs.endMenuAnimation = Anim(over, 0.5f, "TimesUp", "enter", "BlitzNothingPressed", "menu", "BlitzMenu", "play", "BlitzPlay");
		gs.endMenuTransform = over.transform;
		var loading = Obj("Loading", 0, 0, 0, grp);
		Look(loading, "loading");
		var timesUp = Obj("TimesUp", 0, 4, 0, grp);
		// The times-up board starts hidden; Blinker.Play flips it 2n times.
		Look(timesUp, "times_up", false);
		level.timesUpBlinker = Add<Blinker>(timesUp);
		var gr2 = Obj("GreatReward", 0, 6, 0, grp);
		Look(gr2, "great", false);
		var great = Add<GreatReward>(gr2);
		great.anim = Anim(gr2, 0.5f, "reward");
		great.meshes = Array.ConvertAll(new[] { "great", "awesome", "insane", "punk", "eco_punk" }, n => new Mesh { name = n });
		great.sfx = Clips("vox_great", "vox_awesome", "vox_insane", "vox_punk", "vox_eco_punk");
		great.onMat = new Material { name = "reward_on" };
		// The off material is fully transparent.
		great.offMat = new Material { name = "reward_off", color = new Color(1, 1, 1, 0) };
		Add<Item>(gr2);
		Add<Reward>(gr2);
		am.greatReward = great;
		gs.menuObject = menu;
		gs.guiGroup = grp.transform;
		gs.loading = loading.transform;
		gs.scoreLabeler = score;
		gs.pauseLabeler = pause;
		gs.muteLabeler = mute;
		gs.multiLabeler = multi;
		gs.timeLabeler = time;
		gs.touchControl = touch;
		// The leaderboard id is a string.
		gs.leaderboardId = "9";
		gs.pauseMenuTexture = Tex("pause_menu");
		gs.appStoreBadgeTexture = Tex("app_store_badge");
		gs.howToTexture = Tex("how_to");
		gs.pressEscTexture = Tex("press_esc");
		gs.lockedModeTexture = Tex("locked_mode");
		gs.speakerTexture = Tex("speaker");
		gs.bgMusic = Clip("music_bg", 120);
		gs.deadMusic = Clip("music_dead", 30);
		gs.clickSfx = Clip("sfx_click");
		gs.click2Sfx = Clip("sfx_click2");
		level.guiScript = gs;
	}
}
