// Scene builders for the camp-supply tests: a camp (gatekeeper, mechanic, pack and truck dialogs,
// supply counters, backpack, sign, fire, tutorial supplies), a collection level by the gate and a
// main menu, built as those scenes hold them; plus the host's taps on world points and NGUI's click
// on an answer. One camera looks straight down on the ground; the HUD's buttons sit between them.
using System;
using UnityEngine;

/// <summary>
/// Builds the scenes the tests load. The constructor registers one builder per scene name with
/// Host, and each builder fills the static fields below, so those fields always point at the
/// objects of the scene built last.
/// </summary>
public abstract class CampSupplyTest : GameTest
{
	/// <summary>
	/// Used both as object layers and as bit masks of the form 1 &lt;&lt; layer for the cameras,
	/// the player's touch sensor and the NPCs' awareness; for example, PickupLayer 11 gives the
	/// mask 2048.
	/// </summary>
	protected const int PlayerLayer = 8, UILayer = 9, GroundLayer = 10, PickupLayer = 11;
	/// <summary>
	/// Every name starting with CampSite goes to the same Camp builder, so the three camps share
	/// one layout and differ only in the PlayerInfo values the tests set.
	/// </summary>
	static readonly string[] Scenes = { "CampSite1", "CampSite3", "CampSite7", "CollectionLevel_Forest", "MainMenuScene" };
	/// <summary>
	/// The tests place their approach points one unit from these positions, which is inside the 1.5
	/// radius that Npc gives each awareness trigger.
	/// </summary>
	protected static readonly Vector3 GatekeeperHome = new Vector3(0, 0, 5), MechanicHome = new Vector3(-6, 0, 0);

	// What the tests reach in the scene last built.
	protected static Player_Selrora player;
	protected static Gatekeeper gatekeeper;
	/// <summary>
	/// The camp counters belong to the HUD and show supply counts, while the pack counters are
	/// children of packModel and show or hide with the pack dialog.
	/// </summary>
	protected static GameObject campFood, campParts, campMeds, packFood, packParts, packOk, packCancel, packModel;
	protected static GameObject truckOk, truckCancel, backpackButton, menuButton, continueButton, ashButton;
	protected static GameObject medsSupply, camp1Supplies, citySign, campSign, flameShadow, embers;
	protected static GameObject cameraRig, playerTruck;
	protected static UILabel signName, signExit;
	/// <summary>Two boxes of a radio group, then one on its own.</summary>
	protected static DialogCheckBox[] checkBoxes;

	protected CampSupplyTest()
	{
		// Each scene name maps to one builder: any CampSite name to Camp, MainMenuScene to
		// MainMenu, and every other name (here only the collection level) to Collection.
		foreach (string s in Scenes)
			Host.AddScene(s, s.StartsWith("CampSite") ? (Action)Camp : s == "MainMenuScene" ? (Action)MainMenu : Collection);
	}

	/// <summary>
	/// Makes a named object, as a child of parent when one is given and at the root otherwise, and
	/// hands it to the base class's Box with a 1.5 by 0.5 by 1.5 size on the given layer.
	/// </summary>
	static GameObject Box(string name, Vector3 at, int layer, GameObject parent = null)
	{
		GameObject go = parent != null ? Child(parent, name, at) : Obj(name, at);
		Box(go, new Vector3(1.5f, 0.5f, 1.5f), layer);
		return go;
	}

	/// <summary>
	/// Every sound in these scenes is a half-second clip made by the host and named after its use.
	/// </summary>
	static AudioClip Clip(string name) { return Host.MakeAudioClip(name, 0.5f); }

	// ---- host side ----

	protected static Vector2 ScreenOf(Vector3 world)
	{
		// Projects through Camera.main and drops the depth, because a tap needs only the screen x
		// and y.
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		return new Vector2(s.x, s.y);
	}

	protected static void TapAt(Vector3 world) { Host.Tap(ScreenOf(world)); }
	/// <summary>
	/// Taps the object's transform position, which for every box here is also the centre of its
	/// box.
	/// </summary>
	protected static void Tap(GameObject button) { TapAt(button.transform.position); }
	/// <summary>A tap on open ground, as the player does to dismiss a line once it shows (a line takes no touch for its first 0.35 s).</summary>
	protected static void TapAway()
	{
		// Lets 0.4 s pass so the tap comes after the 0.35 s in which a new line ignores touch.
		Host.Run(0.4f);
		Host.Tap(new Vector2(900, 300));
	}
	/// <summary>
	/// Reads the first UILabel under the counter, which for objects made by Counter is the label on
	/// its Count child.
	/// </summary>
	protected static string Count(GameObject counter) { return counter.GetComponentInChildren<UILabel>().text; }

	protected static string NpcLine() { return Shown(UnityEngine.Object.FindObjectOfType<NPCDialog>()); }

	static UILabel AnswerLabel(string text)
	{
		PlayerDialog d = UnityEngine.Object.FindObjectOfType<PlayerDialog>();
		// Only labels active in the hierarchy are matched, so a hidden answer that still holds old
		// text is not found. The text must match exactly, and the method returns null when no
		// shown answer matches.
		foreach (UILabel l in new[] { d.labelA, d.labelB, d.labelC })
			if (l.gameObject.activeInHierarchy && l.text == text)
				return l;
		return null;
	}

	protected static string[] Answers() { return Offered(UnityEngine.Object.FindObjectOfType<PlayerDialog>()); }

	protected static bool Asked(string text) { return AnswerLabel(text) != null; }

	/// <summary>NGUI's input sends OnClick to the answer's toggle, which holds the label.</summary>
	protected static void Answer(string text) { AnswerLabel(text).transform.parent.SendMessage("OnClick"); }

	/// <summary>Once the player may move, taps open ground at the point and lets him walk until the condition holds.</summary>
	protected static bool WalkUntil(Vector3 point, Func<bool> until)
	{
		// The result of this wait is ignored, so the tap still happens if input stays disabled
		// past 5 s.
		Host.RunUntil(() => !PauseSystem.IsPlayerInputDisabled, 5f);
		TapAt(point);
		// Returns whether the condition held within 15 s, which the callers assert.
		return Host.RunUntil(until, 15f);
	}

	// ---- scenes ----

	static void World(Vector3 playerAt)
	{
		new GameObject("PauseSystem").AddComponent<PauseSystem>();
		BuildTouch();
		// The camera is 30 units above the origin and turned 90 degrees about x to look straight
		// down. Its mask (1<<9)|(1<<10)|(1<<11) = 3584 takes UI, ground and pickups but not the
		// player layer.
		TouchCamera("CollectionLevelCamera", new Vector3(0, 30, 0), Quaternion.Euler(90, 0, 0), 10f, (1 << UILayer) | (1 << GroundLayer) | (1 << PickupLayer));
		// The centre is lowered by 0.5, half of the 1-unit height, so the ground's top face lies
		// at y 0.
		Ground(Vector3.zero, new Vector3(100, 1, 100), GroundLayer).center = new Vector3(0, -0.5f, 0);
		Dialog<NPCDialog>("NPCDialog");
		PlayerBox();

		GameObject p = PlayerObject(playerAt, PlayerLayer);
		// The arm is a child of the player's model, and the player is given it as rightArm.
		GameObject arm = Child(Model(p).gameObject, "RightArm");
		p.AddComponent<Rigidbody>().isKinematic = true;
		p.AddComponent<CapsuleCollider>();
		p.AddComponent<CharacterMotor>();
		// The sensor's mask holds only the pickup layer, which medsSupply is placed on.
		p.AddComponent<TouchSensor>().CanTouchLayer = 1 << PickupLayer;
		player = p.AddComponent<Player_Selrora>();
		player.rightArm = arm.transform;
		player.PickupSound = Clip("pickup");
	}

	/// <summary>
	/// Each NPC gets a Model child with an Animation, an Awareness child with a 1.5-radius trigger
	/// sphere masked to the player layer, and a motor, then the script T itself, which is returned.
	/// </summary>
	static T Npc<T>(string name, Vector3 at) where T : Character
	{
		GameObject go = Obj(name, at);
		Child(go, "Model").AddComponent<Animation>();
		GameObject aware = Child(go, "Awareness");
		SphereCollider s = aware.AddComponent<SphereCollider>();
		s.isTrigger = true;
		s.radius = 1.5f;
		aware.AddComponent<Awareness>().AwareOfLayer = 1 << PlayerLayer;
		go.AddComponent<CharacterMotor>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The latch and the left door turn to +90 degrees about y, and the right door turns to -90.
	/// Blocker is a thin 3 by 2 by 0.3 box collider on the gate.
	/// </summary>
	static void Gate(Vector3 at)
	{
		GameObject go = Obj("Gate", at);
		DynamicGate gate = go.AddComponent<DynamicGate>();
		gate.latch = Child(go, "Latch").AddComponent<RotateBetweenTwo>();
		gate.leftDoor = Child(go, "LeftDoor").AddComponent<RotateBetweenTwo>();
		gate.rightDoor = Child(go, "RightDoor").AddComponent<RotateBetweenTwo>();
		gate.latch.RotationB = gate.leftDoor.RotationB = new Vector3(0, 90, 0);
		gate.rightDoor.RotationB = new Vector3(0, -90, 0);
		gate.latchOpenSound = Clip("latchOpen");
		gate.latchCloseSound = Clip("latchClose");
		Child(go, "Blocker").AddComponent<BoxCollider>().size = new Vector3(3, 2, 0.3f);
	}

	static Gatekeeper Keeper(Vector3 at)
	{
		Gatekeeper g = Npc<Gatekeeper>("Gatekeeper", at);
		g.GamekeeperDialogue = Data("GatekeeperDialogue.tsv");
		g.countDownFinish = Clip("countDownFinish");
		return g;
	}

	/// <summary>
	/// Every type in scripts is added. Those that are ResourceScripts share the one Count label and
	/// the Red, Green and Gray children, while any other type is left as added.
	/// </summary>
	static GameObject Counter(string name, Vector3 at, GameObject parent, params Type[] scripts)
	{
		GameObject go = Box(name, at, UILayer, parent);
		UILabel label = Child(go, "Count").AddComponent<UILabel>();
		GameObject red = Child(go, "Red"), green = Child(go, "Green"), gray = Child(go, "Gray");
		foreach (Type t in scripts)
		{
			ResourceScript r = go.AddComponent(t) as ResourceScript;
			if (r == null)
				continue;
			r.textLabel = label;
			r.RedBG = red;
			r.GreenBG = green;
			r.GrayBG = gray;
		}
		// Each counter also gets a tap response with its own tap sound.
		go.AddComponent<UIResourceBttnTapResponse>().positiveTappedSound = Clip("tap");
		return go;
	}

	/// <summary>
	/// Sets the public instance field named dialog through reflection, so T must declare a field
	/// with exactly that name. Otherwise GetField returns null and SetValue throws.
	/// </summary>
	static T Button<T>(string name, Vector3 at, GameObject parent, DialogController dialog) where T : MonoBehaviour
	{
		T b = Box(name, at, UILayer, parent).AddComponent<T>();
		b.GetType().GetField("dialog").SetValue(b, dialog);
		return b;
	}

	static MoveBetweenTwo Slider(GameObject go, Vector3 a, Vector3 b)
	{
		MoveBetweenTwo m = go.AddComponent<MoveBetweenTwo>();
		m.PositionA = a;
		m.PositionB = b;
		// The object starts at a, which is also its world position when it has no parent.
		go.transform.localPosition = a;
		return m;
	}

	/// <summary>The HUD both scenes share: supply counters, the gatekeeper's pack dialog and the backpack.</summary>
	static void Hud()
	{
		UIResourcePlacer placer = new GameObject("HUD").AddComponent<UIResourcePlacer>();
		// All four HUD counters start at this far point. The tests expect the placer to move them
		// onto the mounts at x -10, -8, -6 and -4 along z 9, and they check the food counter at
		// MountB (-8,10,9) in camp.
		Vector3 away = new Vector3(0, 10, -40);
		// Each counter carries its supply's plain, camp and touch scripts together on one object.
		placer.Health = campMeds = Counter("Meds", away, null, typeof(MedsResource), typeof(CampMedsResource), typeof(HealthResourceTouch));
		placer.Food = campFood = Counter("Food", away, null, typeof(FoodResource), typeof(CampFoodResource), typeof(FoodResourceTouch));
		placer.Parts = campParts = Counter("Parts", away, null, typeof(PartsResource), typeof(CampPartsResource), typeof(PartsResourceTouch));
		placer.Fuel = Counter("Fuel", away, null, typeof(FuelResource), typeof(CampFuelResource), typeof(GasResourceTouch));
		placer.MountA = Child(placer.gameObject, "MountA", new Vector3(-10, 10, 9));
		placer.MountB = Child(placer.gameObject, "MountB", new Vector3(-8, 10, 9));
		placer.MountC = Child(placer.gameObject, "MountC", new Vector3(-6, 10, 9));
		placer.MountD = Child(placer.gameObject, "MountD", new Vector3(-4, 10, 9));
		placer.ResourceCountA = Child(placer.gameObject, "CountA");
		placer.ResourceCountB = Child(placer.gameObject, "CountB");
		placer.ResourceCountC = Child(placer.gameObject, "CountC");
		placer.ResourceCountD = Child(placer.gameObject, "CountD");

		GateKeeperPack pack = new GameObject("GateKeeperPack").AddComponent<GateKeeperPack>();
		packModel = pack.ModelRoot = Child(pack.gameObject, "PackModel");
		packModel.AddComponent<MeshRenderer>();
		packModel.AddComponent<AlphaObjectFader>().swapMaterial = new Material(Shader.Find("Transparent"));
		// The pack counters, and the Ok and Cancel buttons below them, are children of packModel,
		// so hiding packModel hides them all.
		packFood = Counter("PackFood", new Vector3(-8, 10, 7), packModel, typeof(FoodResource), typeof(FoodResourceTouchCampPack));
		packParts = Counter("PackParts", new Vector3(-6, 10, 7), packModel, typeof(PartsResource), typeof(PartsResourceTouchCampPack));
		Counter("PackMeds", new Vector3(-10, 10, 7), packModel, typeof(MedsResource), typeof(HealthResourceTouchCampPack));
		Counter("PackFuel", new Vector3(-4, 10, 7), packModel, typeof(FuelResource), typeof(GasResourceTouchCampPack));
		packOk = Button<DialogOkButton>("PackOk", new Vector3(6, 10, 7), packModel, pack).gameObject;
		packCancel = Button<DialogCancelButton>("PackCancel", new Vector3(8, 10, 7), packModel, pack).gameObject;
		// The pack dialog starts hidden, and the tests take packOk becoming active as the dialog
		// opening.
		packModel.SetActive(false);

		BackpackScript backpack = new GameObject("Backpack").AddComponent<BackpackScript>();
		// The backpack rests out at x 40 and slides in to x 6. With menuButton at local (0,0,-2)
		// it then reads (6,10,-2), the point the save test waits for.
		Slider(backpack.gameObject, new Vector3(40, 10, 0), new Vector3(6, 10, 0));
		menuButton = Box("MenuButton", new Vector3(0, 0, -2), UILayer, backpack.gameObject);
		menuButton.AddComponent<HudPackMenuBttn>();
		backpackButton = Button<DialogOpenButton>("HudPack", new Vector3(10, 10, 9), null, backpack).gameObject;
		// Its rest point is its current position (10,10,9), so a slide to B moves it 3 units along
		// z.
		Slider(backpackButton, backpackButton.transform.position, new Vector3(10, 10, 12));
		backpack.HudPack = backpackButton;
	}

	static void Camp()
	{
		World(Vector3.zero);
		Hud();
		gatekeeper = Keeper(GatekeeperHome);
		// NPCOutside is built first and its result is passed into the call that builds
		// NPCGateWaypoint.
		Wp("NPCGateWaypoint", 2, 7, Wp("NPCOutside", 2, 11));
		Wp("PlayerGateWaypoint", 1, 7);
		Wp("PlayerEnterFromScavenge", 1, 10);
		Wp("PlayerEnterCampFromScavenge", 1, 2);
		Wp("GateKeeper_EnterFromScavenge", 2, 9);
		Wp("GateKeeper_EnterFroMScavengeEnterCamp", 0, 5);
		Gate(new Vector3(1.5f, 0, 8));
		cameraRig = new GameObject("CameraRig");
		cameraRig.AddComponent<SmoothFollow>();
		// The first-arrival test expects the camera rig to come within 0.1 of this point.
		playerTruck = Obj("PLAYERTRUCK", new Vector3(-8, 0, -8));

		MechanicTruck truck = new GameObject("TruckStore").AddComponent<MechanicTruck>();
		// The store rests at z -40 and slides to z -6. With truckOk at local (6,0,0) it reads
		// (6,10,-6) once open, and the tests take a z below -30 as the store having slid back out.
		Slider(truck.gameObject, new Vector3(0, 10, -40), new Vector3(0, 10, -6));
		truckOk = Button<DialogOkButton>("TruckOk", new Vector3(6, 0, 0), truck.gameObject, truck).gameObject;
		truckCancel = Button<DialogCancelButton>("TruckCancel", new Vector3(8, 0, 0), truck.gameObject, truck).gameObject;
		Npc<Mechanic>("Mechanic", MechanicHome).MechanicDialogue = Data("MechanicDialogue.tsv");

		CampSignController sign = new GameObject("CampSign").AddComponent<CampSignController>();
		GameObject roadSigns = Child(sign.gameObject, "RoadSigns");
		citySign = Child(roadSigns, "centerCity");
		campSign = Child(roadSigns, "centerCamp");
		// The sign labels start empty; the tests read the camp name and exit text from them once
		// the camp scene has started.
		signName = Child(sign.gameObject, "Name").AddComponent<UILabel>();
		signExit = Child(sign.gameObject, "Exit").AddComponent<UILabel>();
		sign.CampName = signName;
		sign.Exit = signExit;

		Fireplace fire = new GameObject("Fireplace").AddComponent<Fireplace>();
		flameShadow = fire.Shadow = Child(fire.gameObject, "Shadow");
		fire.LightFlicker = Child(fire.gameObject, "Light");
		embers = fire.Embers = Child(fire.gameObject, "Embers");
		// Embers start with red at 0.5, the floor that the flicker test checks still holds after
		// the fire has run.
		embers.AddComponent<MeshRenderer>().material.color = new Color(0.5f, 0.2f, 0.1f, 1f);
		fire.Rocks = Child(fire.gameObject, "Rocks");
		fire.Rocks.AddComponent<MeshRenderer>();

		camp1Supplies = new GameObject("Camp1Supplies");
		camp1Supplies.AddComponent<TutorialSuppliesCamp1>();
		medsSupply = new GameObject("MedsSupply");
		// The tag, the pickup layer and the rigidbody with a 0.5 sphere make this object one the
		// player's touch sensor mask covers.
		medsSupply.tag = "pickup";
		medsSupply.layer = PickupLayer;
		medsSupply.transform.position = new Vector3(5, 1, -3);
		medsSupply.AddComponent<Rigidbody>();
		medsSupply.AddComponent<SphereCollider>().radius = 0.5f;
		medsSupply.AddComponent<Pickup>().Type = Pickup.PickupType.Health;
		medsSupply.AddComponent<TutorialSuppliesMeds>();
		GameObject shadow = Child(medsSupply, "Shadow");
		shadow.AddComponent<MeshRenderer>();
		shadow.AddComponent<ShadowController>();
		// A UI-layer box the tutorial test taps after taking the meds.
		ashButton = Box("Ash", new Vector3(10, 10, -9), UILayer);
		ashButton.AddComponent<_TempSetAshTalkedTo>().clip = Clip("talked");
	}

	static void Collection()
	{
		World(Vector3.zero);
		Hud();
		// Unlike the camp, this gate waypoint is built without an outside point after it.
		Wp("NPCGateWaypoint", 2, 7);
		Wp("PlayerGateWaypoint", 1, 7);
		Wp("WPlayMeOffPianoCat", 1, 10);
		Gate(new Vector3(1.5f, 0, 8));
		// The gatekeeper starts at (2,0,7), on the gate waypoint, rather than at GatekeeperHome.
		gatekeeper = Keeper(new Vector3(2, 0, 7));
		CollectionLevelController level = new GameObject("CollectionLevelController").AddComponent<CollectionLevelController>();
		// Spawning at start is turned off, and a Zombies object is given as the parent transform.
		level.SpawnOnStart = false;
		level.ZombiesParent = new GameObject("Zombies").transform;
		new GameObject("CameraRig").AddComponent<CameraOrienter>();
		new GameObject("RailCamera").AddComponent<RailFollow>();
		new GameObject("SmoothCamera").AddComponent<SmoothFollow>();
	}

	static void MainMenu()
	{
		BuildTouch();
		// This camera sees only the UI layer, mask 1 << 9 = 512.
		TouchCamera("MenuCamera", new Vector3(0, 30, 0), Quaternion.Euler(90, 0, 0), 10f, 1 << UILayer);
		continueButton = Box("Continue", new Vector3(0, 10, 0), UILayer);
		continueButton.AddComponent<ContinueButton>();
		GameObject options = new GameObject("Options");
		GameObject group = Child(options, "Difficulty");
		group.AddComponent<DialogRadioGroup>();
		checkBoxes = new DialogCheckBox[3];
		for (int i = 0; i < 3; i++)
		{
			// Boxes 0 and 1 go under the radio group and box 2 under Options, at x -4, 0 and 4
			// along z 5.
			GameObject box = Box("Box" + i, new Vector3(-4 + 4 * i, 10, 5), UILayer, i < 2 ? group : options);
			checkBoxes[i] = box.AddComponent<DialogCheckBox>();
			checkBoxes[i].Background = Child(box, "Background");
			checkBoxes[i].CheckMark = Child(box, "CheckMark");
		}
	}
}
