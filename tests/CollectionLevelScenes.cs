// Test helper: the objects a collection level's scene holds (CollectionLevel_Forest, _City,
// _Desert), built as the scene would: the calendar, the maze generator with its block prefabs and
// iterativeUpdate off, the level controller with its pools, prefabs and parents, the starting
// objects (player, gate, gatekeeper, waypoints, camera rig), the HUD and the overlay.
// Register() adds the three scenes; each load builds them anew and leaves the handles in Current.
// To enter a camp's level as the game does: PlayerInfo.CampSite = n, GameSkeleton.LoadScene
// ("CollectionLevel"), then run until Current.calendar's object is inactive.
using System.Collections.Generic;
using UnityEngine;
using static GameTest;

public static class CollectionLevelScenes
{
	/// <summary>The handles of the level last built.</summary>
	public class Level
	{
		public LevelGenerator generator;
		public CollectionLevelController controller;
		public CalendarController calendar;
		public GameObject currentDayPage, nextDayPage;
		public HUD2DOverlay hud;
		public Player_Selrora player;
		public Gatekeeper gatekeeper;
		public DynamicGate gate;
		public Transform startingObjects;
		public CameraOrienter orienter;
		public ShadowController blobShadow;
		public Material forestShadow, cityShadow, desertShadow;
		public HeartScript topHeart, bottomHeart;
		public Transform compassNeedle;
		public UILabel statsName, statsDay, statsCamp, statsCampName, statsCampType, tip;
		public GameObject packButton, fuelGauge;
	}

	public static Level Current;
	/// <summary>Generator sizes (their size fields), as small as the generators allow.</summary>
	public static int forestSize = 11, citySize = 6;
	/// <summary>Whether the forest scene carves with the ants generator.</summary>
	public static bool forestAnts;
	/// <summary>Without the calendar nothing starts the level: the host sends GenerateDungeon and spawns itself.</summary>
	public static bool withCalendar = true;
	public const int UILayer = 5, TileLayer = 8, PickableLayer = 9;
	/// <summary>Glyph colour of a character on the calendar's font: red = code / 255.</summary>
	public static Color GlyphColor(char c) { return new Color(c / 255f, 0f, 0f, 1f); }

	/// <summary>Adds the scenes CollectionLevel_Forest, _City and _Desert.</summary>
	public static void Register()
	{
		Host.SetLayerName(TileLayer, "Tiles");
		Host.SetLayerName(PickableLayer, "Pickable");
		foreach (string type in new[] { "Forest", "City", "Desert" })
		{
			string t = type;
			Host.AddScene("CollectionLevel_" + t, () => Current = Build(t, withCalendar));
		}
	}

	// ---- helpers ----

	/// <summary>A block prefab (tiles are oriented blocks): walkable ones are open trigger tiles that register with the level controller.</summary>
	static Block Tile(string name, bool walkable, bool registers = true)
	{
		Block block = null;
		Host.Prefab(name, g =>
		{
			g.layer = TileLayer;
			block = g.AddComponent<OrientedBlock>();
			block.actAsEmptyBlock = walkable;
			BoxCollider box = g.AddComponent<BoxCollider>();
			box.isTrigger = walkable;
			if (walkable && registers)
				g.AddComponent<MapCellEntryTrigger>().box = box;
			if (name == "GateBlock")
				block.variations = new[] { Child(g, "Sand"), Child(g, "Asphalt") };
		});
		return block;
	}

	// ---- the scene ----

	/// <summary>Builds the objects of scene CollectionLevel_(type) now; call it as a scene builder or inside Host.Build.</summary>
	public static Level Build(string type, bool calendar)
	{
		Level l = new Level();
		l.forestShadow = new Material(Shader.Find("Diffuse")) { name = "ForestShadow" };
		l.cityShadow = new Material(Shader.Find("Diffuse")) { name = "CityShadow" };
		l.desertShadow = new Material(Shader.Find("Diffuse")) { name = "DesertShadow" };
		l.hud = GameTest.BuildHud();
		BuildTouch();
		// The calendar comes first: each frame it looks at the generator before the generator goes
		// on, so it starts spawning a frame after the map is made, once the new tiles have started.
		if (calendar)
			BuildCalendar(l);
		BuildGenerator(l, type);
		BuildController(l);
		BuildHud(l);
		return l;
	}

	/// <summary>The generator with its block prefabs, the starting objects it moves to the gate, and the floor.</summary>
	public static void BuildGenerator(Level l, string type)
	{
		GameObject start = new GameObject("StartingObjects");
		l.startingObjects = start.transform;
		BuildStartingObjects(l, start);

		GameObject gen = new GameObject("MazeGenerator");
		BoxCollider floor = Child<BoxCollider>(null, "Floor");
		floor.size = new Vector3(400f, 0.05f, 400f);
		BoxCollider ground = Child<BoxCollider>(null, "GroundTouch");
		ground.size = floor.size;
		ground.gameObject.layer = PickableLayer;
		ground.gameObject.AddComponent<CollectionLevel_GroundTouch>();
		if (type == "Forest")
		{
			LevelGenerator g = forestAnts ? (LevelGenerator)gen.AddComponent<MazeGen_ForestGeneratorAnts>() : gen.AddComponent<MazeGen_ForestGenerator>();
			Block grass = Tile("GrassBlock", true), tree = Tile("TreeBlock", false);
			Block gate = Tile("GateBlock", true), walled = Tile("WalledBlock", true);
			// The two forest generators have the same fields.
			dynamic f = g;
			f.GrassBlock = grass;
			f.TreeBlock = tree;
			f.GateBlock = gate;
			f.WalledBlock = walled;
			f.mapWidth = forestSize;
			f.mapLength = forestSize;
			f.WantedFloorCount = forestSize * forestSize / 2;
			f.iterativeUpdate = false;
			f.StartingObjects = start.transform;
			f.floorCollision = floor;
			f.floorTouchable = ground;
			l.generator = g;
		}
		else if (type == "City")
		{
			MazeGen_CityGenerator c = gen.AddComponent<MazeGen_CityGenerator>();
			c.EmptyBlock = Tile("EmptyBlock", true, false);
			c.RoadBlock = Tile("RoadBlock", true);
			c.BlockedRoadBlock = Tile("BlockedRoadBlock", false);
			c.TreeBlock = Tile("TreeBlock", false);
			c.GateBlock = Tile("GateBlock", true);
			c.CityBlocks = new List<Block> { Tile("OfficeBlock", false), Tile("ShopBlock", false), Tile("HouseBlock", false) };
			c.minCityWidth = c.minCityLength = citySize;
			c.numberOfDesiredMerges = 2;
			c.iterativeUpdate = false;
			c.StartingObjects = start.transform;
			l.generator = c;
		}
		else
		{
			MazeGen_DesertGenerator d = gen.AddComponent<MazeGen_DesertGenerator>();
			d.RoadBlock = Tile("RoadBlock", true);
			d.CanyonBlock = Tile("CanyonBlock", false);
			d.WalledRoadBlock = Tile("WalledRoadBlock", true);
			d.GateBlock = Tile("GateBlock", true);
			d.minCityWidth = d.minCityLength = citySize;
			d.numberOfDesiredMerges = 2;
			d.iterativeUpdate = false;
			d.StartingObjects = start.transform;
			l.generator = d;
		}
	}

	/// <summary>What the generator moves to the gate: the player, the gate, the gatekeeper, their waypoints and the camera rig.</summary>
	static void BuildStartingObjects(Level l, GameObject start)
	{
		GameObject p = Child(start, "Player");
		p.tag = "Player";
		p.AddComponent<CharacterController>();
		p.AddComponent<CharacterMotor>();
		TouchSensor touch = p.AddComponent<TouchSensor>();
		touch.TouchingList = new List<GameObject>();
		touch.CanTouchLayer = 1 << PickableLayer;
		p.AddComponent<CapsuleCollider>();
		p.AddComponent<Rigidbody>().isKinematic = true;
		Model(p);
		l.player = p.AddComponent<Player_Selrora>();
		l.blobShadow = Shadow(l, p);

		// The gate stands at the start cell; the gatekeeper walks in from outside it.
		GameObject gate = Child(start, "Gate");
		l.gate = gate.AddComponent<DynamicGate>();
		l.gate.latch = Child<RotateBetweenTwo>(gate, "Latch");
		l.gate.leftDoor = Child<RotateBetweenTwo>(gate, "LeftDoor", new Vector3(-1f, 0f, 0f));
		l.gate.rightDoor = Child<RotateBetweenTwo>(gate, "RightDoor", new Vector3(1f, 0f, 0f));
		Child<BoxCollider>(gate, "Blocker").size = new Vector3(4f, 4f, 0.5f);
		// Inside the gate cell, and the cell outside it.
		Child<Waypoint>(start, "NPCGateWaypoint", new Vector3(1.5f, 0f, 0f));
		Child<Waypoint>(start, "PlayerGateWaypoint", new Vector3(0f, 0f, 1f));
		Child<Waypoint>(start, "WPlayMeOffPianoCat", new Vector3(0f, 0f, -3f));
		GameObject keeper = Child(start, "GateKeeper", new Vector3(1.5f, 0f, -10f));
		keeper.AddComponent<CharacterController>();
		Child(keeper, "Model").AddComponent<Animation>();
		Awareness aware = Child<Awareness>(keeper, "Awareness");
		aware.AwarenessList = new List<GameObject>();
		aware.AwareOfLayer = 1 << 0;
		SphereCollider sense = aware.gameObject.AddComponent<SphereCollider>();
		sense.isTrigger = true;
		sense.radius = 1f;
		l.gatekeeper = keeper.AddComponent<Gatekeeper>();
		l.gatekeeper.GamekeeperDialogue = Data("GatekeeperDialogue.tsv");

		// The camera rig: the rail follower carries the orienter, which turns the camera.
		GameObject rig = Child(start, "CameraRig");
		rig.AddComponent<SmoothFollow>();
		l.orienter = Child<CameraOrienter>(rig, "CameraOrienter");
		rig.AddComponent<RailFollow>().camOrient = l.orienter;
		GameObject cam = Child(l.orienter.gameObject, "CollectionLevelCamera", new Vector3(0f, 12f, -9f));
		cam.tag = "MainCamera";
		cam.transform.localRotation = Quaternion.Euler(50f, 0f, 0f);
		cam.AddComponent<Camera>();
		cam.AddComponent<solriniaTouchRepeater>().PickableLayer = 1 << PickableLayer;
	}

	/// <summary>The blob shadow under a player or a pickup: it pulses, and takes the level's shadow material.</summary>
	static ShadowController Shadow(Level l, GameObject parent)
	{
		GameObject shadow = Child(parent, "BlobShadow");
		shadow.AddComponent<MeshRenderer>();
		shadow.AddComponent<ShadowConstraint>();
		ShadowController c = shadow.AddComponent<ShadowController>();
		c.ForestShadowMat = l.forestShadow;
		c.CityShadowMat = l.cityShadow;
		c.DesertShadowMat = l.desertShadow;
		return c;
	}

	/// <summary>The level controller, its parents, pools (inactive members made ahead) and prefabs.</summary>
	static void BuildController(Level l)
	{
		GameObject go = new GameObject("CollectionLevelController");
		CollectionLevelController c = go.AddComponent<CollectionLevelController>();
		l.controller = c;
		c.SpawnOnStart = false;
		c.ZombiesParent = Child(go, "Zombies").transform;
		c.PickupsParent = Child(go, "Pickups").transform;
		c.ZombiePrefab = Host.Prefab("Zombie", z => z.AddComponent<SeedRoot>());
		c.HealthPrefab = PickupPrefab(l, "Meds", Pickup.PickupType.Health);
		c.FoodPrefab = PickupPrefab(l, "Food", Pickup.PickupType.Food);
		c.PartsPrefab = PickupPrefab(l, "Parts", Pickup.PickupType.Parts);
		c.GasPrefab = PickupPrefab(l, "Gas", Pickup.PickupType.Gas);
		c.zombiePool = Pool(go, "ZombiePool", c.ZombiePrefab, 20);
		c.medsPool = Pool(go, "MedsPool", c.HealthPrefab, 6);
		c.foodPool = Pool(go, "FoodPool", c.FoodPrefab, 6);
		c.partsPool = Pool(go, "PartsPool", c.PartsPrefab, 6);
		c.gasPool = Pool(go, "GasPool", c.GasPrefab, 6);
		// The quest objects are plain markers here; their own scripts belong to the quests.
		c.Reagan = Marker("Reagan");
		c.ReaganSS = Marker("ReaganSS");
		c.CampElder = Marker("CampElder");
		c.CamperA = Marker("CamperA");
		c.CamperB = Marker("CamperB");
		c.CamperC = Marker("CamperC");
		c.Camp8_Camper = Marker("Camp8_Camper");
		c.ZombieTrap = Marker("ZombieTrap");
		c.Alien = Marker("Alien");
		// The forest generators switch the controller on when the maze is done.
		if (l.generator is MazeGen_ForestGenerator || l.generator is MazeGen_ForestGeneratorAnts)
		{
			go.SetActive(false);
			((dynamic)l.generator).collectionLevelController = go;
		}
	}

	static GameObject Marker(string name) { return Host.Prefab(name, g => { }); }

	static GameObject PickupPrefab(Level l, string name, Pickup.PickupType type)
	{
		return Host.Prefab(name, g =>
		{
			g.layer = PickableLayer;
			g.tag = "pickup";
			g.AddComponent<Pickup>().Type = type;
			g.AddComponent<SphereCollider>();
			g.AddComponent<Rigidbody>();
			Shadow(l, g);
		});
	}

	static PrefetchPool Pool(GameObject parent, string name, GameObject prefab, int count)
	{
		PrefetchPool pool = Child<PrefetchPool>(parent, name);
		pool.PoolMembers = new List<GameObject>();
		for (int i = 0; i < count; i++)
		{
			GameObject member = (GameObject)UnityEngine.Object.Instantiate(prefab);
			member.transform.parent = pool.transform;
			member.SetActive(false);
			pool.PoolMembers.Add(member);
		}
		return pool;
	}

	/// <summary>The calendar: its page-turn animation, the two pages, the loading text with the tip, and its font.</summary>
	static void BuildCalendar(Level l)
	{
		GameObject root = new GameObject("Calendar");
		Animation anim = root.AddComponent<Animation>();
		anim.AddClip(Host.MakeAnimationClip("CalendarPageTurn", 1f), "CalendarPageTurn");
		CalendarController cal = root.AddComponent<CalendarController>();
		cal.anim = anim;
		cal.PageFlipSound = Host.MakeAudioClip("PageFlip", 0.3f);
		cal.PageRipSound = Host.MakeAudioClip("PageRip", 0.3f);
		CalendarSoundEvents sounds = root.AddComponent<CalendarSoundEvents>();
		sounds.PageFlipSound = cal.PageFlipSound;
		sounds.PageRipSound = cal.PageRipSound;
		cal.Calendar = Child(root, "CalendarModel");
		l.currentDayPage = cal.CurrentDayPage = Child(cal.Calendar, "CurrentDayPage");
		l.nextDayPage = cal.NextDayPage = Child(cal.Calendar, "NextDayPage");
		cal.CurrentDayPage.AddComponent<MeshRenderer>();
		cal.NextDayPage.AddComponent<MeshRenderer>();
		cal.LoadingText = Child(root, "LoadingText");
		TipScript tip = Child<TipScript>(cal.LoadingText, "Tip");
		l.tip = tip.spriteFont = tip.gameObject.AddComponent<UILabel>();
		tip.sheet = Data("Tips.tsv");
		cal.y_DAY = 80;
		cal.y_Digits = 30;
		cal.uiFont = Child<UIFont>(root, "TypewriterFont");
		BuildFont(cal.uiFont, "DAY0123456789");
		l.calendar = cal;
	}

	/// <summary>A font whose glyphs are solid 10x12 blocks, each of its own colour (GlyphColor).</summary>
	static void BuildFont(UIFont font, string chars)
	{
		const int w = 10, h = 12;
		font.texture = new Texture2D(chars.Length * w, h);
		for (int i = 0; i < chars.Length; i++)
		{
			BMGlyph g = font.bmFont.GetGlyph(chars[i], true);
			g.x = i * w;
			g.y = 0;
			g.width = w;
			g.height = h;
			Color[] block = new Color[w * h];
			for (int k = 0; k < block.Length; k++)
				block[k] = GlyphColor(chars[i]);
			font.texture.SetPixels(i * w, 0, w, h, block);
		}
	}

	/// <summary>The level HUD: hearts, compass and pack button (collection parts), fuel gauge (driving part), stats panel, and the HUD camera that picks its buttons.</summary>
	static void BuildHud(Level l)
	{
		GameObject root = new GameObject("Hud3dRoot");
		GameHUD gameHud = root.AddComponent<GameHUD>();
		gameHud.Hud3dRoot = root;
		GameObject cam = Child(root, "HUDCamera", new Vector3(0f, -1000f, 0f));
		Camera hudCamera = cam.AddComponent<Camera>();
		hudCamera.orthographic = true;
		hudCamera.orthographicSize = 1f;
		cam.AddComponent<solriniaTouchRepeater>().PickableLayer = 1 << UILayer;

		HeartController hearts = Child<HeartController>(root, "Hearts");
		hearts.TopHeart = l.topHeart = Heart(hearts.gameObject, "TopHeart");
		hearts.BottomHeart = l.bottomHeart = Heart(hearts.gameObject, "BottomHeart");
		CompassScript compass = Child<CompassScript>(root, "Compass");
		compass.Needle = l.compassNeedle = Child(compass.gameObject, "Needle").transform;
		// The pack button sits at the lower left of the screen, (60, 60) in pixels.
		l.packButton = Child(root, "PackMenuButton");
		l.packButton.transform.position = hudCamera.ScreenToWorldPoint(new Vector3(60f, 60f, 5f));
		l.packButton.layer = UILayer;
		l.packButton.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		l.packButton.AddComponent<HudPackMenuBttn>();
		l.fuelGauge = Child(root, "FuelGauge");
		gameHud.CollectionLevelObjects = new List<GameObject> { hearts.gameObject, compass.gameObject, l.packButton };
		gameHud.DrivingLevelObjects = new List<GameObject> { l.fuelGauge };

		StatsHud stats = Child<StatsHud>(root, "Stats");
		stats.PlayerName = l.statsName = Child<UILabel>(stats.gameObject, "Name");
		stats.DaysElapsed = l.statsDay = Child<UILabel>(stats.gameObject, "Day");
		stats.CampNum = l.statsCamp = Child<UILabel>(stats.gameObject, "Camp");
		stats.CampName = l.statsCampName = Child<UILabel>(stats.gameObject, "CampName");
		stats.CampType = l.statsCampType = Child<UILabel>(stats.gameObject, "CampType");
	}

	static HeartScript Heart(GameObject parent, string name)
	{
		HeartScript h = Child<HeartScript>(parent, name);
		h.LeftHealthy = Child(h.gameObject, "LeftHealthy");
		h.LeftHurt = Child(h.gameObject, "LeftHurt");
		h.RightHealthy = Child(h.gameObject, "RightHealthy");
		h.RightHurt = Child(h.gameObject, "RightHurt");
		return h;
	}

	// ---- reading a level ----

	/// <summary>The map as text, one row of block-name initials a line, from the top row down.</summary>
	public static string Layout(LevelGenerator g)
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		for (int y = g.sh.Length - 1; y >= 0; y--)
		{
			for (int x = 0; x < g.sh.Width; x++)
			{
				Block b = g.sh.GetRealBlock(x, y);
				s.Append(b == null ? '?' : b.name[0]);
			}
			s.Append('\n');
		}
		return s.ToString();
	}

	/// <summary>The active objects under a parent.</summary>
	public static List<GameObject> Children(Transform parent)
	{
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < parent.childCount; i++)
			if (parent.GetChild(i).gameObject.activeSelf)
				list.Add(parent.GetChild(i).gameObject);
		return list;
	}
}
