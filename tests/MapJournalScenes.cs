// Scene builders for the map, journal, tutorial and final-level tests: each builds the objects the
// scene holds, with the fields the scene sets, and keeps handles for the test to read.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class MapJournalTest : GameTest
{
	/// <summary>
	/// Each kind of collider has its own layer, so camera pick masks and sensors name their sets as
	/// ored 1 &lt;&lt; Layer bits.
	/// </summary>
	protected const int PlayerLayer = 8, PickupLayer = 9, ZombieLayer = 10, GroundLayer = 11, NpcLayer = 12;
	protected Camera cam;
	protected NPCDialog npc;
	protected PlayerDialog pd;
	protected Player_Selrora player;

	/// <summary>
	/// Marks each listed camp complete by setting its static CampNCompleted property through
	/// reflection.
	/// </summary>
	protected static void SetCompleted(params int[] camps)
	{
		foreach (int camp in camps)
			typeof(PlayerInfo).GetProperty("Camp" + camp + "Completed").SetValue(null, true);
	}

	/// <summary>The touch hub and a camera whose repeater forwards taps to the colliders on the given layers.</summary>
	protected void Touch(Vector3 camAt, Quaternion camRot, float size, int pickable)
	{
		// The camera is orthographic, so size is half the visible height in world units. The
		// repeater forwards taps only to colliders on the layers in `pickable`.
		BuildTouch();
		GameObject c = Obj("CollectionLevelCamera", camAt);
		c.transform.rotation = camRot;
		cam = c.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = size;
		c.AddComponent<solriniaTouchRepeater>().PickableLayer = pickable;
	}

	protected void TapAt(Vector3 world)
	{
		// Projects the world point through the camera set by Touch and drops the depth, so the tap
		// lands where the point shows on screen.
		Vector3 p = cam.WorldToScreenPoint(world);
		Host.Tap(new Vector2(p.x, p.y));
	}

	protected void TapOn(GameObject go) { TapAt(go.transform.position); }

	// ---- the map ----

	protected MapController map;

	/// <summary>The map: camp i sits at x = 10i, with its arriving point just before and its leaving point just after.</summary>
	protected void AddMapScene()
	{
		Host.AddScene("MapScene", () =>
		{
			// MapTap is registered directly as a receiver of the touch hub rather than reached
			// through a camera repeater.
			solriniaTouch touch = BuildTouch();
			GameObject tap = new GameObject("MapTap");
			tap.AddComponent<MapTap>();
			touch.receiverObjects.Add(tap);
			map = new GameObject("MapController").AddComponent<MapController>();
			map.CameraRig = new GameObject("CameraRig").transform;
			map.Truck = new GameObject("Truck").transform;
			map.CampSites = new List<MapSceneCampSite>();
			map.Arriving = new List<Transform>();
			map.Leaving = new List<Transform>();
			// Camp i sits at x = 10i, with its arriving point at 10i - 2 and leaving point at 10i
			// + 2; camp 3 sits at 30, with 28 and 32. All three lists hold camp i at index i - 1.
			for (int i = 1; i <= 18; i++)
			{
				MapSceneCampSite site = Obj("Camp" + i, new Vector3(i * 10, 0, 0)).AddComponent<MapSceneCampSite>();
				site.CampNumber = i;
				site.CampFireFX = Child(site.gameObject, "CampFireFX");
				Child(site.gameObject, "journalOffset");
				map.CampSites.Add(site);
				map.Arriving.Add(Obj("Arriving" + i, new Vector3(i * 10 - 2, 0, 0)).transform);
				map.Leaving.Add(Obj("Leaving" + i, new Vector3(i * 10 + 2, 0, 0)).transform);
			}
			// Sign returns the sign and hands back its CampName label through the out parameter.
			// Both signs start from the same point, (0, 20, 0).
			map.LeavingFromSign = Sign("LeavingFromSign", out map.LeavingFromCampName);
			map.ArrivingAtSign = Sign("ArrivingAtSign", out map.ArrivingAtCampName);
			map.LeavingFromStartPosition = Obj("LeavingFromStart", new Vector3(0, 20, 0)).transform;
			map.ArrivingAtStartPosition = Obj("ArrivingAtStart", new Vector3(0, 20, 0)).transform;
		});
	}

	static GameObject Sign(string name, out UILabel campName)
	{
		// Each sign holds RoadSigns with centerCity and centerCamp children, which Shown reads by
		// path.
		GameObject sign = Obj(name, new Vector3(0, 5, 0));
		GameObject roadSigns = Child(sign, "RoadSigns");
		Child(roadSigns, "centerCity");
		Child(roadSigns, "centerCamp");
		campName = Child(sign, "CampName").AddComponent<UILabel>();
		return sign;
	}

	/// <summary>
	/// Reads activeSelf, the child's own flag, regardless of whether its parents are active.
	/// </summary>
	protected bool Shown(GameObject sign, string part) { return sign.transform.FindChild("RoadSigns/" + part).gameObject.activeSelf; }

	// ---- the journal ----

	protected JournalScript journal;
	protected GameObject next, previous, menu, picture, examineRoot;

	protected void AddJournalScenes()
	{
		Host.AddScene("JournalScene", () =>
		{
			// Pick mask 1 is layer 0, the layer on which Box puts the page, button and picture
			// colliders here.
			Touch(new Vector3(0, 0, -10), Quaternion.identity, 5, 1);
			journal = new GameObject("Journal").AddComponent<JournalScript>();
			journal.CurrentPageLabel = Obj("PageLabel", new Vector3(0, 4, 0)).AddComponent<UILabel>();
			// The label starts at "Page 1/5".
			journal.CurrentPageLabel.text = "Page 1/5";
			UITexture[] pages = new UITexture[4];
			GameObject[] slots = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// The slots form a 2×2 grid: A upper left at (-3, 1.5), B upper right, C lower
				// left and D lower right. Each letter comes from "ABCD"[i].
				slots[i] = Obj("Q" + "ABCD"[i], new Vector3(i % 2 == 0 ? -3 : 3, i < 2 ? 1.5f : -1.5f, 0));
				GameObject page = Child(slots[i], "Page" + "ABCD"[i]);
				Box(page, new Vector3(4, 2.5f, 0.1f), 0);
				// PageOffset runs 1 to 4 for A to D.
				page.AddComponent<JournalExaminePage>().PageOffset = i + 1;
				pages[i] = page.AddComponent<UITexture>();
			}
			journal.PageA = pages[0]; journal.PageB = pages[1]; journal.PageC = pages[2]; journal.PageD = pages[3];
			journal.QA = slots[0]; journal.QB = slots[1]; journal.QC = slots[2]; journal.QD = slots[3];
			next = Obj("Next", new Vector3(5.5f, -4, 0));
			Box(next, Vector3.one, 0);
			next.AddComponent<JournalNextPage>().Journal = journal;
			previous = Obj("Previous", new Vector3(-5.5f, -4, 0));
			Box(previous, Vector3.one, 0);
			previous.AddComponent<JournalPreviousPage>().Journal = journal;
			menu = Obj("Menu", new Vector3(0, -4, 0));
			Box(menu, Vector3.one, 0);
			menu.AddComponent<JournalMenu>();
			// The examine root sits at z = -1, in front of the pages as this camera sees them,
			// with an 8×8 picture box. It starts inactive.
			examineRoot = Obj("ExamineRoot", new Vector3(0, 0, -1));
			journal.ExamineRoot = examineRoot;
			journal.BlackBG = Child(examineRoot, "BlackBG");
			journal.BlackBG.AddComponent<MeshRenderer>();
			picture = Child(examineRoot, "ExaminedPicture");
			picture.AddComponent<MeshRenderer>();
			Box(picture, new Vector3(8, 8, 0.1f), 0);
			picture.AddComponent<JournalExaminedPicture>();
			journal.ExaminedPicture = picture;
			examineRoot.SetActive(false);
		});
	}

	/// <summary>A camp scene (or any level) with the HUD's journal button.</summary>
	protected GameObject journalButton;

	protected void AddJournalButtonScene(string name, bool withPlayer)
	{
		Host.AddScene(name, () =>
		{
			Touch(new Vector3(0, 0, -10), Quaternion.identity, 5, 1);
			// At (4, 3) the button is within a size-5 view centred on the origin. A scene with a
			// player also gets the dialogs, and the player stands far off at z = 20.
			journalButton = Obj("JournalButton", new Vector3(4, 3, 0));
			Box(journalButton, Vector3.one, 0);
			journalButton.AddComponent<JournalButton>();
			if (withPlayer)
			{
				Dialogs();
				player = Player(new Vector3(0, 0, 20));
			}
		});
	}

	// ---- characters and dialogs ----

	protected void Dialogs()
	{
		// Both boxes get a camera mount named "Mount". The player box's three answers are anchors,
		// each with a label whose own object carries the toggle.
		npc = Dialog<NPCDialog>("NPCDialog", "Mount");
		pd = Dialog<PlayerDialog>("PlayerDialog", "Mount");
		GameObject mount = pd.CameraMountRoot.gameObject;
		pd.anchorA = Child(mount, "AnchorA").AddComponent<UIAnchor>();
		pd.anchorB = Child(mount, "AnchorB").AddComponent<UIAnchor>();
		pd.anchorC = Child(mount, "AnchorC").AddComponent<UIAnchor>();
		pd.labelA = Child(pd.anchorA.gameObject, "Label").AddComponent<UILabel>();
		pd.labelB = Child(pd.anchorB.gameObject, "Label").AddComponent<UILabel>();
		pd.labelC = Child(pd.anchorC.gameObject, "Label").AddComponent<UILabel>();
		pd.choiceA = pd.labelA.gameObject.AddComponent<UIToggle>();
		pd.choiceB = pd.labelB.gameObject.AddComponent<UIToggle>();
		pd.choiceC = pd.labelC.gameObject.AddComponent<UIToggle>();
	}

	protected static Player_Selrora Player(Vector3 at)
	{
		GameObject go = PlayerObject(at, PlayerLayer);
		go.AddComponent<CharacterController>();
		go.AddComponent<CharacterMotor>();
		go.AddComponent<CapsuleCollider>();
		go.AddComponent<Rigidbody>().isKinematic = true;
		// The player's touch sensor feels only the pickup layer.
		go.AddComponent<TouchSensor>().CanTouchLayer = 1 << PickupLayer;
		Model(go, "idle", "walk", "run", "shove", "pickup", "pickup_holdUp", "pickup_holdDown");
		Player_Selrora p = go.AddComponent<Player_Selrora>();
		p.rightArm = Child(go, "RightArm").transform;
		p.PickupSound = Host.MakeAudioClip("pickup", 0.5f);
		// The sound lists are empty but not null.
		p.ShoveSounds = new List<AudioClip>();
		p.DeathSounds = new List<AudioClip>();
		p.HurtGruntSounds = new List<AudioClip>();
		return p;
	}

	protected static GameObject PickupItem(string name, Pickup.PickupType type, Vector3 at)
	{
		GameObject go = Obj(name, at);
		MakePickup(go, type);
		return go;
	}

	protected static void MakePickup(GameObject go, Pickup.PickupType type)
	{
		// A pickup is tagged "pickup", gets a box collider on PickupLayer, a non-kinematic
		// Rigidbody and a shadow child with a renderer. PickupItem wraps this at a position, and
		// Ash's prefabs use it directly.
		go.tag = "pickup";
		Box(go, Vector3.one, PickupLayer);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Pickup>().Type = type;
		Child(go, "Shadow").AddComponent<ShadowController>().gameObject.AddComponent<MeshRenderer>();
	}

	/// <summary>A collection level's ground, a top-down camera and the touch hub.</summary>
	protected void Field()
	{
		// The camera looks straight down from 50 units with size 30 and picks pickups, zombies and
		// ground. The ground's top face is at y = -1.2 (centre -1.7, height 1).
		Touch(new Vector3(0, 50, 10), Quaternion.Euler(90, 0, 0), 30, 1 << PickupLayer | 1 << ZombieLayer | 1 << GroundLayer);
		Ground(new Vector3(0, -1.7f, 0), new Vector3(200, 1, 200), GroundLayer);
		Dialogs();
	}

	// ---- the tutorial ----

	protected Tutorial_Ash ash;
	protected Zombie zombie;
	protected GameObject horde, fuelCan, parts;
	protected DynamicGate gate;

	protected void AddTutorialScene()
	{
		Host.AddScene("CollectionLevel_TutorialScene", () =>
		{
			Field();
			player = Player(new Vector3(0, 0, -5));
			Obj("RailCamera", new Vector3(0, 10, -5)).AddComponent<SmoothFollow>();
			GameObject g = Obj("Gate", new Vector3(-8, 0, 5));
			gate = g.AddComponent<DynamicGate>();
			gate.latchOpenSound = Host.MakeAudioClip("latch", 0.2f);
			gate.latch = Child(g, "Latch").AddComponent<RotateBetweenTwo>();
			gate.rightDoor = Child(g, "RightDoor").AddComponent<RotateBetweenTwo>();
			gate.leftDoor = Child(g, "LeftDoor").AddComponent<RotateBetweenTwo>();
			Box(Child(g, "Blocker"), new Vector3(1, 2, 4), 0);
			fuelCan = PickupItem("FuelCan", Pickup.PickupType.Gas, new Vector3(-5, 0, 10));
			parts = PickupItem("Parts", Pickup.PickupType.Parts, new Vector3(25, 0, 15));
			GameObject z = Obj("LoneZombie", new Vector3(0, 0, 28));
			z.tag = "zombie";
			z.layer = ZombieLayer;
			z.AddComponent<CharacterController>();
			Model(z, "idle", "walk", "shovedOver");
			zombie = z.AddComponent<Zombie>();
			// The lone zombie starts Frozen, and the horde object starts inactive.
			zombie.state = Zombie.State.Frozen;
			horde = Obj("ZombieHorde", new Vector3(0, 0, 40));
			horde.SetActive(false);

			GameObject a = Obj("Ash", new Vector3(10, 0, 5));
			a.layer = NpcLayer;
			a.AddComponent<CharacterController>();
			Model(a, "idle", "walk");
			// Senses gets 3 and the player's layer mask; the motel gets 2 and the explosion sphere
			// 0.5 with the zombie mask.
			Senses(a, 3, 1 << PlayerLayer, a.layer);
			ash = a.AddComponent<Tutorial_Ash>();
			ash.AshDialogue = Data("AshDialogue.tsv");
			ash.state = Tutorial_Ash.State.StageA;
			// The prefabs Ash spawns are built by these callbacks. Spawned later tells their
			// copies apart from scene items.
			ash.MedicalCrate = Host.Prefab("MedicalCrate", go => MakePickup(go, Pickup.PickupType.Health));
			ash.FoodPickup = Host.Prefab("FoodPickup", go => MakePickup(go, Pickup.PickupType.Food));
			ash.FuelCanFireBomb = Host.Prefab("FuelCanFireBomb", go =>
			{
				Explosion boom = go.AddComponent<Explosion>();
				boom.ExplodeSound = Host.MakeAudioClip("boom", 1f);
				boom.ExplosionSphere = Child(go, "ExplosionSphere");
				boom.ExplosionSphere.AddComponent<MeshRenderer>();
				Senses(boom.ExplosionSphere, 0.5f, 1 << ZombieLayer, boom.ExplosionSphere.layer);
				boom.ExplosionSphere.SetActive(false);
			});
			ash.FuelCan = fuelCan;
			ash.Parts = parts;
			ash.LoneZombie = zombie;
			ash.ZombieHorde = horde;
			// Waypoints are given as x and z. A nested Wp passes a second point, as Fuel leads to
			// Fuel2.
			ash.StageA_SelroraWaitWP = Wp("SelroraWait", 0, 0);
			ash.StageA_AshEntranceWP = Wp("AshEntrance", 5, 0);
			ash.StageA_FuelWaypoint = Wp("Fuel", 5, 10, Wp("Fuel2", 0, 14));
			ash.StageB_SpotZombieWayWP = Wp("SpotZombie", 0, 20);
			ash.StageB_MoveToKillZombieWayWP = Wp("KillZombie", 0, 25);
			ash.StageB_PlayerFleeExplosionWP = Wp("PlayerFlee", -6, 20);
			ash.StageB_AshFleeExplosionWP = Wp("AshFlee", 6, 20);
			ash.StageB_FleeZombieWayWP = Wp("FleeZombie", 10, 25);
			ash.DropWaypathStart = Wp("Drop", 15, 25, Wp("Drop2", 20, 25));
			ash.PartsWaypoint = Wp("PartsWp", 25, 25);
			ash.HeadStartBack = Wp("HeadStartBack", 25, 20);
			ash.ReturnTripStart = Wp("ReturnTrip", 20, 15);
			ash.ReturnApproachIntersectionStart = Wp("ReturnApproach", 10, 10);
			ash.LeadZombiesAwayPath = Wp("LeadAway", 10, 0, Wp("LeadAway2", 10, -10));
			ash.ExitWayPathStart = Wp("Exit", 5, 5, Wp("Exit2", 0, 5));
			ash.TutorialExitDirectionWP = Wp("ExitDirection", -5, 5);
		});
	}

	/// <summary>
	/// The text of the NPC box's label.
	/// </summary>
	protected string Said { get { return npc.textLabel.text; } }

	protected static GameObject Spawned(Pickup.PickupType type)
	{
		// Returns the first pickup of the type whose name ends in "(Clone)", the suffix Unity
		// gives instantiated copies, so items placed by the scene are skipped. Returns null if
		// there is none.
		foreach (Pickup p in UnityEngine.Object.FindObjectsOfType<Pickup>())
			if (p.Type == type && p.gameObject.name.EndsWith("(Clone)"))
				return p.gameObject;
		return null;
	}

	/// <summary>The player taps the ground beside Ash.</summary>
	protected void Meet() { TapAt(ash.transform.position + new Vector3(-1.5f, 0, 0)); }

	// ---- the final level ----

	protected OrezomMotel motel;
	protected HighScores scores;
	protected HUD2DOverlay hud;

	protected void AddFinalLevel()
	{
		Host.AddScene("CollectionLevel_FinalLevel", () =>
		{
			Field();
			hud = BuildHud();
			player = Player(Vector3.zero);
			scores = new GameObject("HighScores").AddComponent<HighScores>();
			GameObject rig = Obj("RailCamera", new Vector3(0, 10, 0));
			rig.AddComponent<RailFollow>();
			// The rail camera is constrained to the player.
			rig.AddComponent<PointConstraint>().Target = player.gameObject;
			rig.AddComponent<SmoothFollow>();
			Child(rig, "CameraOrienter").AddComponent<CameraOrienter>();
			GameObject m = Obj("OrezomMotel", new Vector3(0, 0, 15));
			m.layer = NpcLayer;
			Senses(m, 2, 1 << PlayerLayer, m.layer);
			motel = m.AddComponent<OrezomMotel>();
			motel.EndGameData = Data("MotelEnding.tsv");
			motel.CameraRoot = rig;
			// Death and HellWayPoint lie far off, near (100, 0, 100).
			motel.death = Obj("Death", new Vector3(102, 0, 100)).AddComponent<Death>();
			motel.HellWayPoint = Obj("HellWayPoint", new Vector3(100, 0, 100));
			motel.SignLocation = Obj("SignLocation", new Vector3(0, 5, 20));
			motel.WalkOffInit = Wp("WalkOffInit", 0, 14);
			motel.WalkOffStart = Wp("WalkOffStart", 0, 18, Wp("WalkOffStart2", 3, 18));
			motel.FadeWaypoint = Wp("Fade", 6, 18);
		});
	}

	/// <summary>The player walks up to the motel, and the ending plays with a tap whenever it waits for one.</summary>
	protected bool PlayEnding()
	{
		// Done once DrivingLevel_EndGame is loaded, within 120 seconds. While player input is
		// disabled it taps the bottom strip; otherwise it taps the ground at (0, 0, 14), just
		// before the motel at z = 15.
		return Play(() => Application.loadedLevelName == "DrivingLevel_EndGame", 120, () =>
		{
			if (PauseSystem.DisablePlayerInput)
				Host.Tap(new Vector2(512, 40));
			else
				TapAt(new Vector3(0, 0, 14));
		});
	}

	/// <summary>
	/// Runs frames until done holds: a dialog line waiting for a touch gets a tap in the screen's
	/// bottom strip (where the ground takes no touch), otherwise act runs about once a second.
	/// </summary>
	protected bool Play(Func<bool> done, float maxSeconds, Action act = null)
	{
		// Times are in game seconds. nextAct starts at 0, so act runs on the first pass that has
		// no typing box.
		float end = Time.time + maxSeconds, nextAct = 0f;
		while (!done())
		{
			// Returns false once the time limit passes, and true as soon as done holds.
			if (Time.time > end)
				return false;
			// The null check covers scenes built without Dialogs. A typing box gets 0.4 seconds
			// and then a tap.
			if (npc != null && (npc.isTyping || pd.isTyping))
			{
				Host.Run(0.4f);
				Host.Tap(new Vector2(512, 40));
			}
			else if (act != null && Time.time >= nextAct)
			{
				// act runs at most once per game second; in between, Host.Step advances one frame.
				act();
				nextAct = Time.time + 1f;
			}
			else
				Host.Step();
		}
		return true;
	}
}
