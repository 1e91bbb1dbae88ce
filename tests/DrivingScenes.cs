// Test helper: the driving level as its scene holds it. The road generator with its four segment
// sets and obstacle groups; the truck ("PlayerTruck", tag Player) with its rigidbody, joint, touch
// sensor, locomotion, damage, fuel, animation and audio, and the survivor in its cab; the camera
// rig that follows the truck with the camera, the road touch box, the truck's target and the
// generator's markers; the exit signs; the HUD's fuel gauge, warning light, overlay and player
// dialog box; and the prefabs the scripts instantiate. Pieces are laid turned 180 degrees, so a
// child's local x and z are the world's negated.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene base for driving tests: a test sets levelTime, obstacles and extra, calls
/// LoadDrivingLevel, then StartTruck. The three settings must be set before LoadDrivingLevel,
/// because its scene builder reads them when Host.StartScene runs it at the end of that call.
/// </summary>
public abstract class DrivingScene : GameTest
{
	/// <summary>
	/// LoadDrivingLevel names layers 8 to 11 Road, Player, Zombie and Obstacle, in that order.
	/// Masks are built as 1 &lt;&lt; layer; for example PlayerLayer 9 gives 512.
	/// </summary>
	protected const int RoadLayer = 8, PlayerLayer = 9, ZombieLayer = 10, ObstacleLayer = 11;
	/// <summary>
	/// The background colours handed to the camera's DrivingCameraBackgroundColor in BuildRig.
	/// </summary>
	protected static readonly Color ForestColor = new Color(0f, 0.5f, 0f, 1f), CityColor = new Color(0.5f, 0.5f, 0.5f, 1f), DesertColor = new Color(0.9f, 0.8f, 0.5f, 1f);

	/// <summary>
	/// Filled by BuildTruck, BuildRig, BuildHudParts and MakePrefabs. gauge must be set before
	/// BuildTruck reads it for TruckFuel.FuelGauge.
	/// </summary>
	protected TruckLocomotion truck;
	protected DrivingLevelGenerator generator;
	protected Transform rig;
	protected FuelGaugeScript gauge;
	protected WarningLightScript warningLight;
	protected ExitSignsController signs;
	protected PlayerDialog dialog;
	protected GameObject zombiePrefab, explosionPrefab, barrelPrefab, fuelCanPrefab;
	/// <summary>How long the generator's exits are apart (the scene's IdealLevelTime).</summary>
	protected float levelTime = 1f;
	/// <summary>Whether the road carries obstacle groups.</summary>
	protected bool obstacles = true;
	/// <summary>More objects the scene holds, built with it.</summary>
	protected Action extra;

	/// <summary>
	/// Every clip made here is 0.5 long. The ignition clip uses Host.MakeAudioClip directly to get
	/// a length of 1.
	/// </summary>
	protected static AudioClip Clip(string name) { return Host.MakeAudioClip(name, 0.5f); }

	/// <summary>
	/// The parent is set before localPosition, so `local` is measured from the parent.
	/// </summary>
	protected static GameObject Child(string name, Transform parent, Vector3 local)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = local;
		return go;
	}

	protected static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.center = center;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>
	/// maximumForce is float.MaxValue, so spring and damper alone shape the drive.
	/// </summary>
	static JointDrive Drive(JointDriveMode mode, float spring, float damper)
	{
		JointDrive d = new JointDrive();
		d.mode = mode;
		d.positionSpring = spring;
		d.positionDamper = damper;
		d.maximumForce = float.MaxValue;
		return d;
	}

	/// <summary>A piece prefab; `build` adds its children, placed by world offsets from the piece.</summary>
	static DrivingLevelPiece Piece(string name, Action<Transform> build)
	{
		// Returns the component the callback adds. It stays null unless Host.Prefab runs the
		// callback before it returns.
		DrivingLevelPiece piece = null;
		Host.Prefab(name, go =>
		{
			piece = go.AddComponent<DrivingLevelPiece>();
			go.AddComponent<MeshRenderer>();
			if (build != null)
				build(go.transform);
		});
		return piece;
	}

	/// <summary>
	/// Maps a world offset to a child's local position on a 180-degree-turned piece. Ahead(0.2, 4)
	/// gives local (-0.2, 0, -4), which lands 0.2 along world x and 4 along world z from the piece.
	/// </summary>
	static Vector3 Ahead(float x, float z) { return new Vector3(-x, 0f, -z); }

	/// <summary>
	/// The middle piece is always the only entry in Pieces. Start and end are added only when start
	/// is non-null, so an end passed without a start is dropped.
	/// </summary>
	static DrivingLevelSegment Segment(DrivingLevelPiece start, DrivingLevelPiece middle, DrivingLevelPiece end)
	{
		DrivingLevelSegment s = new DrivingLevelSegment();
		s.StartPieces = new List<DrivingLevelPiece>();
		s.Pieces = new List<DrivingLevelPiece> { middle };
		s.EndPieces = new List<DrivingLevelPiece>();
		if (start != null)
		{
			s.StartPieces.Add(start);
			s.EndPieces.Add(end);
		}
		return s;
	}

	/// <summary>
	/// Each rail starts with an empty AvailableSegments list.
	/// </summary>
	static DrivingLevelGenerator.SegmentRail Rail()
	{
		DrivingLevelGenerator.SegmentRail r = new DrivingLevelGenerator.SegmentRail();
		r.AvailableSegments = new List<DrivingLevelSegment>();
		return r;
	}

	/// <summary>A road region: verges and road, each rail one single-piece segment.</summary>
	static DL_SegmentSet Region(string name, DrivingLevelSegment exit, bool verges)
	{
		// With verges false, as for the city, LeftSegments and RightSegments stay empty. Each call
		// builds its own CityStart and CityEnd prefabs, so three regions make three prefabs of
		// each name.
		DL_SegmentSet set = new DL_SegmentSet();
		set.LeftSegments = new List<DrivingLevelSegment>();
		set.RightSegments = new List<DrivingLevelSegment>();
		if (verges)
		{
			set.LeftSegments.Add(Segment(null, Piece(name + "Left", null), null));
			set.RightSegments.Add(Segment(null, Piece(name + "Right", null), null));
		}
		set.RoadSegments = new List<DrivingLevelSegment> { Segment(null, Piece(name + "Road", null), null) };
		set.ExitSegment = exit;
		set.CityStartSegment = Segment(null, Piece("CityStart", null), null);
		set.CityEndSegment = Segment(null, Piece("CityEnd", null), null);
		return set;
	}

	/// <summary>
	/// The exit: a start piece whose gate across the road opens the exit lane on the right; two
	/// middles along the lane, each with the lane's detector and a waypath off the road (its last
	/// node loads the camp); and an end piece with the gate that closes the lane again and the
	/// off-ramp sign to tap.
	/// </summary>
	static DrivingLevelSegment Exit()
	{
		// The entrance gate is a trigger 2.6 wide, centred 0.2 right of the piece and 4 ahead, so
		// it spans the road.
		DrivingLevelPiece start = Piece("ExitStart", p =>
		{
			GameObject gate = Child("Entrance", p, Ahead(0.2f, 4f));
			Box(gate, Vector3.zero, new Vector3(2.6f, 1f, 0.5f), true);
			gate.AddComponent<RightColliderDetection>().detectionType = RightColliderDetection.DetectionType.Entrance;
		});
		DrivingLevelPiece middle = Piece("ExitMiddle", p =>
		{
			// The lane detector is an 8-long trigger 1.7 to the right. It hands the truck
			// ExitNode1, whose NextWaypoint is ExitNode2, the node carrying
			// ExitWaypathFinalNodeCollider.
			GameObject lane = Child("ExitLane", p, Ahead(1.7f, 4f));
			Box(lane, Vector3.zero, new Vector3(1f, 1f, 8f), true);
			GameObject last = Child("ExitNode2", p, Ahead(4f, 16f));
			Box(last, Vector3.zero, new Vector3(1f, 1f, 1f), true);
			last.AddComponent<ExitWaypathFinalNodeCollider>();
			Waypoint first = Child("ExitNode1", p, Ahead(2.5f, 10f)).AddComponent<Waypoint>();
			first.NextWaypoint = last.AddComponent<Waypoint>();
			lane.AddComponent<DrivingLevelCarDetector>().TruckExitPathStart = first;
		});
		DrivingLevelPiece end = Piece("ExitEnd", p =>
		{
			GameObject gate = Child("ExitGate", p, Ahead(0f, 1f));
			Box(gate, Vector3.zero, new Vector3(1.8f, 1f, 0.5f), true);
			gate.AddComponent<RightColliderDetection>().detectionType = RightColliderDetection.DetectionType.Exit;
			// The off-ramp is on RoadLayer so the camera's touch repeater, which picks only that
			// layer, can pick it. Its 1x1x1 box is raised 0.5 to sit on the ground.
			GameObject ramp = Child("Offramp", p, Ahead(2.5f, 6f));
			ramp.layer = RoadLayer;
			Box(ramp, new Vector3(0f, 0.5f, 0f), Vector3.one, true);
			ramp.AddComponent<DrivingLevelOfframp>();
		});
		return Segment(start, middle, end);
	}

	void MakePrefabs()
	{
		// The explosion is made first, because the zombie, barrel and fuel-can prefabs each store
		// it.
		explosionPrefab = Host.Prefab("Explosion", go =>
		{
			Explosion e = go.AddComponent<Explosion>();
			// A zero countdown means the explosion does not wait before exploding.
			e.CountDownTime = 0f;
			e.KillSelfDelay = 0.5f;
			e.ExplodeSound = Clip("Boom");
			e.ExplosionSphere = Child("Sphere", go.transform, Vector3.zero);
			e.ExplosionSphere.AddComponent<MeshRenderer>();
			// The visible sphere starts inactive.
			e.ExplosionSphere.SetActive(false);
			GameObject aware = Child("Awareness", go.transform, Vector3.zero);
			aware.AddComponent<SphereCollider>().radius = 2f;
			aware.GetComponent<SphereCollider>().isTrigger = true;
			// The kinematic rigidbody lets the trigger sphere report colliders that have none,
			// such as barrels, without falling under gravity.
			aware.AddComponent<Rigidbody>().isKinematic = true;
			Awareness a = aware.AddComponent<Awareness>();
			a.verbose = false;
			// The mask is 512 | 1024 | 2048 = 3584, covering the player, zombie and obstacle
			// layers.
			a.AwareOfLayer = (1 << PlayerLayer) | (1 << ZombieLayer) | (1 << ObstacleLayer);
		});
		zombiePrefab = Host.Prefab("DrivingZombie", go =>
		{
			go.tag = "zombie";
			go.layer = ZombieLayer;
			Rigidbody rb = go.AddComponent<Rigidbody>();
			// High drag and angular drag damp the zombie's rigidbody. Its box is a trigger 0.8
			// tall, lifted 0.4 so it stands on the ground.
			rb.drag = 10f;
			rb.angularDrag = 10f;
			Box(go, new Vector3(0f, 0.4f, 0f), new Vector3(0.3f, 0.8f, 0.3f), true);
			go.AddComponent<DrivingLevelZombie>().explosionPrefab = explosionPrefab;
		});
		barrelPrefab = Host.Prefab("Barrel", go =>
		{
			go.tag = "DrivingObstacle";
			go.layer = ObstacleLayer;
			// Barrels have a solid, non-trigger box and no rigidbody.
			Box(go, new Vector3(0f, 0.3f, 0f), new Vector3(0.4f, 0.6f, 0.4f), false);
			go.AddComponent<Explodable>().ExplosionPrefab = explosionPrefab;
		});
		fuelCanPrefab = Host.Prefab("FuelCan", go =>
		{
			go.tag = "DrivingObstacle";
			go.layer = ObstacleLayer;
			Box(go, new Vector3(0f, 0.2f, 0f), new Vector3(0.3f, 0.4f, 0.3f), false);
			// The can's sensor reacts only to the Player layer (mask 512). Its ExplodingFuel
			// starts disabled.
			go.AddComponent<TouchSensor>().CanTouchLayer = 1 << PlayerLayer;
			ExplodingFuel f = go.AddComponent<ExplodingFuel>();
			f.ExplosionPrefab = explosionPrefab;
			f.ExplodeOnTouch = true;
			f.enabled = false;
		});
	}

	/// <summary>One obstacle slot: its trigger box, what it may place, and the scene's flags.</summary>
	protected ObstacleSpawner Slot(Transform parent, Vector3 local, GameObject obstacle, bool forceObstacle)
	{
		// A single flag sets both ForceSpawn and ForceSpawnObstacle. The slot's trigger box is 0.5
		// by 0.6 by 0.5, lifted 0.3.
		GameObject go = Child("Slot", parent, local);
		ObstacleSpawner s = go.AddComponent<ObstacleSpawner>();
		s.b = Box(go, new Vector3(0f, 0.3f, 0f), new Vector3(0.5f, 0.6f, 0.5f), true);
		s.ObstaclePrefabs = new List<GameObject> { obstacle };
		s.Zombieprefab = zombiePrefab;
		s.explosionPrefab = explosionPrefab;
		s.ForceSpawn = forceObstacle;
		s.ForceSpawnObstacle = forceObstacle;
		return s;
	}

	GameObject SpawnerGroup()
	{
		return Host.Prefab("Spawners8m", go =>
		{
			go.AddComponent<ObstacleSpawnerGroup>();
			// Three slots, 4 ahead: lane -1, 0 and 1 give x offsets -0.6, 0 and 0.6, laid through
			// Ahead like the road pieces.
			for (int lane = -1; lane <= 1; lane++)
				Slot(go.transform, Ahead(lane * 0.6f, 4f), barrelPrefab, false);
		});
	}

	void BuildTruck()
	{
		GameObject t = new GameObject("PlayerTruck");
		t.tag = "Player";
		t.layer = PlayerLayer;
		Box(t, new Vector3(0f, 0.25f, 0f), new Vector3(0.5f, 0.5f, 1f), false);
		// The truck body is kinematic and carries a ConfigurableJoint. Its z drive is
		// velocity-driven, its x drive springs toward a position, and the yaw limit is 30 degrees.
		t.AddComponent<Rigidbody>().isKinematic = true;
		ConfigurableJoint j = t.AddComponent<ConfigurableJoint>();
		j.zDrive = Drive(JointDriveMode.Velocity, 0f, 10f);
		j.xDrive = Drive(JointDriveMode.Position, 0.2f, 50f);
		j.angularYZDrive = Drive(JointDriveMode.Position, 9f, 3f);
		j.angularYMotion = ConfigurableJointMotion.Limited;
		j.angularYLimit.limit = 30f;
		TouchSensor sensor = t.AddComponent<TouchSensor>();
		// The truck's sensor reacts to zombies, including non-physical ones.
		sensor.CanTouchLayer = 1 << ZombieLayer;
		sensor.OnlyAwareOfPhysical = false;
		// The truck is not a turned piece, so this box is offset in the truck's own axes: 0.9 to
		// the side, 1.5 forward, 4 long.
		Box(Child("RoadColliderRight", t.transform, Vector3.zero), new Vector3(0.9f, 0.25f, 1.5f), new Vector3(0.2f, 0.5f, 4f), false);

		GameObject truckRig = Child("TruckRig", t.transform, Vector3.zero);
		GameObject pristine = Child("Truck_Pristine", truckRig.transform, Vector3.zero);
		GameObject dinged = Child("Truck_Dinged", truckRig.transform, Vector3.zero);
		GameObject damaged = Child("Truck_Damaged", truckRig.transform, Vector3.zero);
		foreach (GameObject model in new[] { pristine, dinged, damaged })
			model.AddComponent<MeshRenderer>();
		GameObject smoke = Child("Smoke", truckRig.transform, Vector3.zero), fire = Child("Fire", truckRig.transform, Vector3.zero);

		GameObject sounds = Child("TruckAudio", t.transform, Vector3.zero);
		TruckAudioController audio = sounds.AddComponent<TruckAudioController>();
		audio.miscSFX = Child("Misc", sounds.transform, Vector3.zero).AddComponent<AudioSource>();
		audio.slowLoop = Child("Slow", sounds.transform, Vector3.zero).AddComponent<AudioSource>();
		audio.fastLoop = Child("Fast", sounds.transform, Vector3.zero).AddComponent<AudioSource>();
		audio.slowLoop.clip = Clip("SlowLoop");
		audio.fastLoop.clip = Clip("FastLoop");
		audio.Accel = Clip("Accel");
		audio.Decel = Clip("Decel");

		truck = t.AddComponent<TruckLocomotion>();
		truck.truckAudioController = audio;
		truck.miscSoundSource = t.AddComponent<AudioSource>();
		truck.startSound = Host.MakeAudioClip("Ignition", 1f);
		truck.OutOfGasSound = Clip("OutOfGas");
		truck.LongScreechSounds = new List<AudioClip> { Clip("LongScreech") };
		truck.ShortScreechSounds = new List<AudioClip> { Clip("ShortScreech") };
		truck.explosionPrefab = explosionPrefab;
		// MainTX and truckRig are the same TruckRig child, which holds the three damage models and
		// the smoke and fire effects.
		truck.MainTX = truckRig.transform;
		truck.truckRig = truckRig;

		TruckDamage damage = t.AddComponent<TruckDamage>();
		damage.Truck_Pristine = pristine;
		damage.Truck_Dinged = dinged;
		damage.Truck_Damaged = damaged;
		damage.lowDamageFX = new List<GameObject> { smoke };
		damage.highDamageFX = new List<GameObject> { fire };
		damage.crashSounds = new List<AudioClip> { Clip("Crash") };

		TruckFuel fuel = t.AddComponent<TruckFuel>();
		// The gauge comes from BuildHudParts, which the scene builder runs before this method.
		fuel.FuelGauge = gauge;
		fuel.lowOnGasWarning = Clip("LowGas");
		fuel.FuelWarningFlashColor = Color.yellow;

		// the survivor seated in the cab speaks the first-time lines; her motor is off, so she rides along
		GameObject driver = Child("Player_Selrora", t.transform, new Vector3(-0.15f, 0.3f, 0.1f));
		driver.AddComponent<CharacterController>();
		driver.AddComponent<CharacterMotor>().enabled = false;
		GameObject body = Child("Model", driver.transform, Vector3.zero);
		body.AddComponent<MeshRenderer>();
		body.AddComponent<Animation>().AddClip(Host.MakeAnimationClip("idle", 1f, WrapMode.Loop), "idle");
		driver.AddComponent<Player_Selrora>();

		// TruckStates drives the Animation on TruckRig. Its five clips are each 0.5 long.
		TruckStates states = t.AddComponent<TruckStates>();
		states.loco = truck;
		states.anim = truckRig.AddComponent<Animation>();
		foreach (string clip in new[] { "Rolling", "LeftTurnA", "LeftTurnRecover", "RightTurnA", "RightTurnRecover" })
			states.anim.AddClip(Host.MakeAnimationClip(clip, 0.5f), clip);
	}

	/// <summary>The camera rig follows the truck; the camera looks down the road ahead of it.</summary>
	void BuildRig()
	{
		// Reads truck, so BuildTruck must run first.
		rig = new GameObject("CameraRig").transform;
		rig.gameObject.AddComponent<PointConstraint>().Target = truck.gameObject;
		// The camera sits 6 up and 4 behind the rig, pitched down 50 degrees.
		GameObject cam = Child("Main Camera", rig, new Vector3(0f, 6f, -4f));
		cam.tag = "MainCamera";
		cam.transform.localRotation = Quaternion.Euler(50f, 0f, 0f);
		cam.AddComponent<Camera>();
		DrivingCameraBackgroundColor colour = cam.AddComponent<DrivingCameraBackgroundColor>();
		colour.ForestColor = ForestColor;
		colour.CityColor = CityColor;
		colour.DesertColor = DesertColor;
		cam.AddComponent<solriniaTouchRepeater>().PickableLayer = 1 << RoadLayer;
		MoveBetweenTwo move = cam.AddComponent<MoveBetweenTwo>();
		move.PositionA = cam.transform.localPosition;
		// MoveBetweenTwo travels between the starting camera spot and a spot 0.8 to its side.
		move.PositionB = cam.transform.localPosition + new Vector3(0.8f, 0f, 0f);

		Transform target = Child("TruckTarget", rig, new Vector3(0f, 0f, 4f)).transform;
		GameObject road = Child("RoadTouch", rig, new Vector3(0f, -0.3f, 8f));
		road.layer = RoadLayer;
		// The box centre is 8 - 6 = 2 along the rig's z. With a length of 12 it covers z from -4
		// to 8 and is 3 wide. It sits at y -0.3 with a height of 0.2, so its top face is at -0.2.
		Box(road, new Vector3(0f, 0f, -6f), new Vector3(3f, 0.2f, 12f), false);
		DrivingLevelRoadTouch touch = road.AddComponent<DrivingLevelRoadTouch>();
		touch.truck = truck;
		touch.TruckTarget = target;
	}

	void BuildHudParts()
	{
		GameObject hud = new GameObject("DrivingHUD");
		GameObject dial = Child("FuelGauge", hud.transform, Vector3.zero);
		dial.AddComponent<MeshRenderer>();
		// The FuelGaugeScript is on the Needle, not on the dial.
		gauge = Child("Needle", dial.transform, Vector3.zero).AddComponent<FuelGaugeScript>();
		GameObject light = Child("WarningLight", hud.transform, Vector3.zero);
		warningLight = light.AddComponent<WarningLightScript>();
		warningLight.onIcon = Child("On", light.transform, Vector3.zero);
		warningLight.offIcon = Child("Off", light.transform, Vector3.zero);
		WarningLightBlinker blinker = light.AddComponent<WarningLightBlinker>();
		blinker.onWidget = warningLight.onIcon;
		blinker.offWidget = warningLight.offIcon;
		// One clip serves for blinker on, blinker off and the engine warning. The blinker starts
		// disabled and is linked to the light both ways.
		blinker.blinkerOn = blinker.blinkerOff = blinker.engineWarning = Clip("Blink");
		blinker.wls = warningLight;
		blinker.enabled = false;
		warningLight.wlb = blinker;

		// The PlayerDialog is built the same way as in the other scenes, with answers A to C.
		dialog = PlayerBox();

		GameObject sign = new GameObject("ExitSigns");
		signs = sign.AddComponent<ExitSignsController>();
		GameObject boards = Child("RoadSigns", sign.transform, Vector3.zero);
		Child("centerCity", boards.transform, Vector3.zero);
		Child("centerCamp", boards.transform, Vector3.zero);
		// CampName and Exit are labels directly under ExitSigns, while centerCity and centerCamp
		// sit under RoadSigns.
		signs.CampName = Child("CampName", sign.transform, Vector3.zero).AddComponent<UILabel>();
		signs.Exit = Child("Exit", sign.transform, Vector3.zero).AddComponent<UILabel>();
		signs.roadSignsDeployedPosition = new GameObject("SignsDeployed").transform;
		// The deployed spot for the road signs is a free object 2 below the origin.
		signs.roadSignsDeployedPosition.position = new Vector3(0f, -2f, 0f);
	}

	/// <summary>
	/// Starts the driving level (or its variant named `scene`) at a camp for a returning player
	/// (the first-time lines off), as the game loads it; the truck waits for StartTruck.
	/// </summary>
	protected void LoadDrivingLevel(int camp, string scene = "DrivingLevel")
	{
		PlayerInfo.CampSite = camp;
		PlayerInfo.FirstDrive = PlayerInfo.FirstExit = PlayerInfo.FirstTruckDamage = PlayerInfo.FirstLowGasTank = false;
		// Layer 8 maps to index 0, "Road", through to layer 11 and "Obstacle".
		for (int layer = 8; layer <= 11; layer++)
			Host.SetLayerName(layer, new[] { "Road", "Player", "Zombie", "Obstacle" }[layer - 8]);
		// Prefabs and region sets are built once per call, outside the scene builder. All three
		// regions share one exit segment, and the city set serves as both ForestCitySet and
		// DesertCitySet.
		MakePrefabs();
		DrivingLevelSegment exit = Exit();
		DL_SegmentSet forest = Region("Forest", exit, true), desert = Region("Desert", exit, true);
		DL_SegmentSet city = Region("City", exit, false);
		GameObject spawners = SpawnerGroup();
		// Build order matters: the HUD before the truck (gauge), the truck before the rig (truck),
		// and the rig before the markers parented to it.
		Host.AddScene(scene, () =>
		{
			new GameObject("solriniaTouch").AddComponent<solriniaTouch>();
			BuildHudParts();
			BuildTruck();
			BuildRig();
			// The markers ride with the rig, 10 behind it and 24 ahead of it.
			GameObject rear = Child("RearMarker", rig, new Vector3(0f, 0f, -10f));
			rear.AddComponent<RearMarker>();
			generator = new GameObject("DrivingLevelGenerator").AddComponent<DrivingLevelGenerator>();
			generator.ForestSet = forest;
			generator.DesertSet = desert;
			generator.ForestCitySet = city;
			generator.DesertCitySet = city;
			generator.RearMarker = rear;
			generator.ForwardMarker = Child("ForwardMarker", rig, new Vector3(0f, 0f, 24f));
			generator.TruckLoco = truck;
			// With obstacles false, Spawners8m is an empty list, not null.
			generator.Spawners8m = obstacles ? new List<GameObject> { spawners } : new List<GameObject>();
			generator.IdealLevelTime = levelTime;
			generator.LeftRail = Rail();
			generator.RoadRail = Rail();
			generator.RightRail = Rail();
			// Runs last, so it can use the truck, the rig and the generator.
			if (extra != null)
				extra();
		});
		Host.StartScene(scene);
	}

	/// <summary>Starts the engine as the calendar does once the level is shown.</summary>
	protected void StartTruck()
	{
		// Host.Run(0.6f) advances the game 0.6 after the message, which is a little longer than
		// the 0.5 clips.
		truck.SendMessage("StartTruck");
		Host.Run(0.6f);
	}

	/// <summary>The screen point of the road `ahead` units in front of the rig, `x` across.</summary>
	protected Vector2 RoadPoint(float x, float ahead)
	{
		// At y -0.2, the point lies on the top face of the RoadTouch box, which spans -0.4 to -0.2
		// in height. For example, RoadPoint(0, 2) aims at the centre of that box.
		Vector3 p = Camera.main.WorldToScreenPoint(rig.position + new Vector3(x, -0.2f, ahead));
		return new Vector2(p.x, p.y);
	}

	protected static List<GameObject> Named(string name)
	{
		List<GameObject> found = new List<GameObject>();
		// Only objects named with the "(Clone)" suffix match, so the prefab templates themselves
		// are left out.
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
			if (((Transform)o).gameObject.name == name + "(Clone)")
				found.Add(((Transform)o).gameObject);
		return found;
	}
}
