// Test helper: a collection level's objects as the scene holds them (ground, camera rig with the
// touch repeater, HUD buttons on their own camera, the player, the player's dialog, hearts), the
// prefabs the scripts instantiate, and builders for zombies, pickups and the camp-10 trap tile.
using System;
using System.Collections.Generic;
using UnityEngine;
using static GameTest;

public class PlayLevel
{
	/// <summary>
	/// The first three layers are named by Load through Host.SetLayerName. Masks are built by
	/// shifting, so ZombieLayer 9 gives 1 &lt;&lt; 9 = 512 and PickupLayer 10 gives 1024. UILayer 5
	/// appears only in the HUD buttons' Box and in the HUD repeater's mask.
	/// </summary>
	public const int PlayerLayer = 8, ZombieLayer = 9, PickupLayer = 10, UILayer = 5;
	public const string Scene = "CollectionLevel_Forest";

	/// <summary>
	/// These scene fields are filled by Build inside the scene builder, not by Load directly, so
	/// they hold values only once Host has run that builder.
	/// </summary>
	public Player_Selrora player;
	public Camera cam, hudCam;
	public PlayerDialog dialog;
	public GameObject meds, gas, journal;
	public HeartScript bottomHeart;
	/// <summary>
	/// Load makes these prefabs before the scene is registered. Build hands them to the player and
	/// to the meds and gas buttons, and the tests place copies of them.
	/// </summary>
	public GameObject MedsPickup, FoodPickup, PartsPickup, FuelPickup, FirePit, Journal, Alien;
	public AudioClip footstep;

	/// <summary>Makes the prefabs, registers the level and loads it; `extras` adds what the test needs.</summary>
	public static PlayLevel Load(Vector3 playerAt, Action<PlayLevel> extras)
	{
		PlayLevel l = new PlayLevel();
		Host.SetLayerName(PlayerLayer, "Player");
		Host.SetLayerName(ZombieLayer, "Zombie");
		Host.SetLayerName(PickupLayer, "Pickup");
		// FirePit is made first because the FuelPickup builder reads l.FirePit for its Explodable.
		// The gas button also gets FirePit as its bomb.
		l.FirePit = Host.Prefab("FirePit", go => MakeExplosion(go));
		l.MedsPickup = Host.Prefab("MedsPickup", go => MakePickup(go, global::Pickup.PickupType.Health));
		l.FoodPickup = Host.Prefab("FoodPickup", go => MakePickup(go, global::Pickup.PickupType.Food));
		l.PartsPickup = Host.Prefab("PartsPickup", go => MakePickup(go, global::Pickup.PickupType.Parts));
		l.FuelPickup = Host.Prefab("FuelPickup", go => { MakePickup(go, global::Pickup.PickupType.Gas); go.AddComponent<Explodable>().ExplosionPrefab = l.FirePit; });
		l.Journal = Host.Prefab("GameJournal", go => go.AddComponent<GameJournal>().texture = Child(go, "Page").AddComponent<UITexture>());
		// The alien is a zombie prefab with awareness 3 and IsAlien set. The camp-15 test
		// instantiates it instead of building one with Zombie().
		l.Alien = Host.Prefab("Alien", go => MakeZombie(go, 3f).IsAlien = true);
		l.footstep = Host.MakeAudioClip("step", 0.1f);
		// The builder runs Build before extras, so the callback already sees the prefabs and the
		// player. The tests use it to add zombies, pickups, trap tiles or a fuel can as part of
		// the scene.
		Host.AddScene(Scene, () => { l.Build(playerAt); if (extras != null) extras(l); });
		Host.StartScene(Scene);
		// One Step runs after starting the scene before the test gets control, because the tests
		// read l's scene fields straight after Load.
		Host.Step();
		return l;
	}

	/// <summary>
	/// Every call makes a new 0.2-long clip. The footstep clip is made once in Load (0.1 long) so
	/// the walk test can compare it by reference.
	/// </summary>
	static AudioClip Clip(string name) { return Host.MakeAudioClip(name, 0.2f); }

	void Build(Vector3 playerAt)
	{
		new GameObject("PauseSystem").AddComponent<PauseSystem>();
		BuildTouch();
		Ground(new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), 0);

		// The camera rig follows the player; its camera looks straight down (screen up = world +z).
		GameObject rig = Obj("CameraRig", new Vector3(playerAt.x, 0, playerAt.z));
		rig.AddComponent<SmoothFollow>();
		GameObject camGo = Child(rig, "CollectionLevelCamera");
		camGo.tag = "MainCamera";
		camGo.transform.localPosition = new Vector3(0, 20, 0);
		camGo.transform.localRotation = Quaternion.Euler(90, 0, 0);
		cam = camGo.AddComponent<Camera>();
		cam.orthographic = true;
		// Orthographic size is half the view height, so this camera shows 24 world units top to
		// bottom around the rig.
		cam.orthographicSize = 12;
		// << binds tighter than |, so the mask is 1 | 512 | 1024 = 1537: Unity's Default layer 0
		// plus zombies and pickups. The player layer is left out.
		camGo.AddComponent<solriniaTouchRepeater>().PickableLayer = 1 | 1 << ZombieLayer | 1 << PickupLayer;

		// The HUD: its own camera whose repeater picks the UI layer; 1 unit = 1 pixel.
		GameObject hud = Obj("HudCamera", new Vector3(2000, 0, -10));
		// The HUD sits at x 2000, far outside the 100 × 100 ground, so this camera sees the
		// buttons and not the level. Size 384 covers 768 units vertically, and the 512 offset in
		// Button and On treats the screen as 1024 pixels wide at one unit per pixel.
		hudCam = hud.AddComponent<Camera>();
		hudCam.orthographic = true;
		hudCam.orthographicSize = 384;
		// 1 << 5 = 32, so this repeater picks only the HUD buttons.
		hud.AddComponent<solriniaTouchRepeater>().PickableLayer = 1 << UILayer;
		meds = Button("Meds", 100);
		HealthResourceTouch h = meds.AddComponent<HealthResourceTouch>();
		// The meds test expects a long press on this button to drop a copy of this prefab, found
		// later as "MedsPickup(Clone)".
		h.HealthPickup = MedsPickup;
		gas = Button("Gas", 200);
		GasResourceTouch g = gas.AddComponent<GasResourceTouch>();
		g.FirePit = FirePit;
		g.FuelPickup = FuelPickup;
		journal = Button("Journal", 300);
		journal.AddComponent<JournalButton>();
		HeartController hearts = new GameObject("Hearts").AddComponent<HeartController>();
		hearts.TopHeart = Heart(hearts.gameObject, "Top");
		// The chained assignment also keeps the bottom heart in a field, so the meds test can
		// watch its right healthy half.
		hearts.BottomHeart = bottomHeart = Heart(hearts.gameObject, "Bottom");

		BuildPlayer(playerAt);
		BuildDialog();
	}

	GameObject Button(string name, float x)
	{
		// This is the inverse of On: screen pixel (x, 50) becomes world (2000 + x - 512, 50 -
		// 384). The meds button, with x 100, sits at (1588, -334, 0).
		GameObject b = Obj(name, new Vector3(2000 + x - 512, 50 - 384, 0));
		// The 60 × 60 box on the UI layer spans screen y 20 to 80 and x ± 30 around its centre. A
		// tap at (700, 60) falls in that row but on no button.
		Box(b, new Vector3(60, 60, 1), UILayer);
		b.AddComponent<UIResourceBttnTapResponse>();
		return b;
	}

	/// <summary>A screen point in the HUD strip, over a button.</summary>
	public Vector2 On(GameObject button)
	{
		// This undoes Button's placement. World (1588, -334) gives screen (1588 - 2000 + 512, -334
		// + 384) = (100, 50).
		return new Vector2(button.transform.position.x - 2000 + 512, button.transform.position.y + 384);
	}

	/// <summary>
	/// Only the Healthy halves get a renderer and a FlashEffect through Half; the Hurt halves are
	/// bare children.
	/// </summary>
	HeartScript Heart(GameObject parent, string name)
	{
		HeartScript h = Child(parent, name).AddComponent<HeartScript>();
		h.LeftHealthy = Half(h.gameObject, "LeftHealthy");
		h.LeftHurt = Child(h.gameObject, "LeftHurt");
		h.RightHealthy = Half(h.gameObject, "RightHealthy");
		h.RightHurt = Child(h.gameObject, "RightHurt");
		return h;
	}

	GameObject Half(GameObject parent, string name)
	{
		GameObject half = Child(parent, name);
		half.AddComponent<MeshRenderer>();
		FlashEffect f = half.AddComponent<FlashEffect>();
		// The meds test expects a half that has just lit to use a material whose shader is named
		// "Outline".
		f.outlineShader = Shader.Find("Outline");
		f.StaminaBoostSound = Clip("flash");
		f.outlineSize = 0.01f;
		return half;
	}

	void BuildPlayer(Vector3 at)
	{
		GameObject p = PlayerObject(at, PlayerLayer);
		p.AddComponent<CharacterController>();
		p.AddComponent<CharacterMotor>();
		// A kinematic Rigidbody lets the player's colliders take part in trigger contacts without
		// physics moving the body. Movement stays with CharacterController and CharacterMotor.
		p.AddComponent<Rigidbody>().isKinematic = true;
		p.AddComponent<CapsuleCollider>();
		TouchSensor sensor = p.AddComponent<TouchSensor>();
		// The mask 1 << 10 = 1024 makes the sensor react to the pickup layer only.
		sensor.CanTouchLayer = 1 << PickupLayer;
		p.AddComponent<FootstepHandler>().sounds = new AudioClip[] { footstep };
		player = p.AddComponent<Player_Selrora>();
		GameObject model = Model(p).gameObject;
		player.skinSwapper = model.AddComponent<SelroraSkinSwapper>();
		BodyController body = model.AddComponent<BodyController>();
		// These are three biome bodies. The walk test expects DesertBody to be inactive in this
		// forest level.
		body.ForestBody = Child(model, "ForestBody");
		body.DesertBody = Child(model, "DesertBody");
		body.CityBody = Child(model, "CityBody");
		player.headNode = Child(model, "Head").transform;
		player.rightArm = Child(model, "RightArm").transform;
		player.HurtSound = Clip("hurt");
		player.PickupSound = Clip("pickup");
		player.StaminaBoostSound = Clip("boost");
		player.GotPageSound = Clip("page");
		// The grunt list is empty, while the shove and death lists each hold one clip.
		player.HurtGruntSounds = new List<AudioClip>();
		player.ShoveSounds = new List<AudioClip> { Clip("shove") };
		player.DeathSounds = new List<AudioClip> { Clip("death") };
		player.outlineShader = Shader.Find("Outline");
		player.MedsPickup = MedsPickup;
		player.FoodPickup = FoodPickup;
		player.PartsPickup = PartsPickup;
		player.FuelPickup = FuelPickup;
		player.GameJournal = Journal;
	}

	void BuildDialog()
	{
		dialog = Dialog<PlayerDialog>("PlayerDialog");
		// The anchors are created under the dialog's CameraMountRoot, which Dialog must have set
		// before this line dereferences it.
		GameObject mount = dialog.CameraMountRoot.gameObject;
		dialog.anchorA = Child<UIAnchor>(mount, "A");
		dialog.anchorB = Child<UIAnchor>(mount, "B");
		dialog.anchorC = Child<UIAnchor>(mount, "C");
	}

	/// <summary>What the player reads: the dialog's line while it is shown, else empty.</summary>
	public string Said { get { return dialog.textLabel.gameObject.activeInHierarchy ? dialog.textLabel.text : ""; } }

	// ---- things placed in the level ----

	static void MakePickup(GameObject go, global::Pickup.PickupType type)
	{
		// The pickup layer is what both the player's sensor mask and the world repeater's mask
		// include, so this line makes pickups touchable and tappable.
		go.tag = "pickup";
		go.layer = PickupLayer;
		go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		go.AddComponent<Rigidbody>();
		go.AddComponent<global::Pickup>().Type = type;
		GameObject shadow = Child(go, "Shadow");
		shadow.AddComponent<MeshRenderer>();
		shadow.AddComponent<ShadowController>();
	}

	/// <summary>A pickup lying in the level (named as its prefab, as a scene object is).</summary>
	public static GameObject PlacePickup(GameObject prefab, Vector3 at)
	{
		// Instantiate would name the copy "FuelPickup(Clone)". Renaming it to the prefab's name
		// lets GameObject.Find("FuelPickup") in the fire-bomb test find placed cans. Copies made
		// by the game keep the "(Clone)" suffix that the tests search for.
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
		go.name = prefab.name;
		return go;
	}

	/// <summary>The fire pit: a countdown, then a growing sphere whose awareness blows up what it meets.</summary>
	static void MakeExplosion(GameObject go)
	{
		global::Explosion e = go.AddComponent<global::Explosion>();
		e.ExplodeSound = Clip("boom");
		e.ExplosionSphere = Child(go, "ExplosionSphere");
		// The sphere starts at a tenth of a unit and inactive. The fire-bomb test waits for it to
		// switch on and later to be destroyed.
		e.ExplosionSphere.transform.localScale = Vector3.one * 0.1f;
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		e.ExplosionSphere.layer = 2;
		e.ExplosionSphere.AddComponent<MeshRenderer>();
		e.ExplosionSphere.AddComponent<SphereCollider>().isTrigger = true;
		Awareness a = e.ExplosionSphere.AddComponent<Awareness>();
		// The mask 512 | 1024 = 1536 makes the blast sense zombies and pickups, not the player.
		a.AwareOfLayer = 1 << ZombieLayer | 1 << PickupLayer;
		a.verbose = false;
		e.ExplosionSphere.SetActive(false);
		e.BlastMark = Child(go, "BlastMark");
		// The mark stays hidden until the blast. The fire-bomb test later finds it unparented with
		// an x scale of 1.6.
		e.BlastMark.SetActive(false);
	}

	static global::Zombie MakeZombie(GameObject z, float awareness)
	{
		z.tag = "zombie";
		z.layer = ZombieLayer;
		z.AddComponent<CharacterController>().radius = 0.4f;
		z.AddComponent<CharacterMotor>().Speed = 2f;
		global::Zombie zombie = z.AddComponent<global::Zombie>();
		GameObject models = Child(z, "Models");
		// This adds a one-second "shovedOver" clip. The shove tests check that it is playing once
		// the zombie is Confused.
		models.AddComponent<Animation>().AddClip(Host.MakeAnimationClip("shovedOver", 1f), "shovedOver");
		models.AddComponent<ZomSwitcher>();
		Child(models, "ZombieA");
		Child(models, "ZombieB");
		// awareness is the range handed to Senses against the player mask 1 << 8 = 256. For
		// example, a zombie 3 units away with awareness 4 notices the player in the bite test.
		Senses(z, awareness, 1 << PlayerLayer, 2);
		return zombie;
	}

	public static global::Zombie Zombie(string name, Vector3 at, float awareness)
	{
		// The zombie is built in place instead of from a prefab, so the object keeps the given
		// name without a "(Clone)" suffix.
		return MakeZombie(Obj(name, at), awareness);
	}

	/// <summary>The camp-10 tile: two traps with their lights and an alarm watching the tile.</summary>
	public static WarningAlertController TrapTile(Vector3 center, float halfWidth, Vector3 trapA, Vector3 trapB)
	{
		GameObject tile = Obj("TrapTile", center);
		WarningAlertController w = tile.AddComponent<WarningAlertController>();
		GameObject area = Child(tile, "TileAwareness");
		area.layer = 2;
		BoxCollider box = area.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// Full width is twice the half width. halfWidth 6 gives a 12 × 2 × 12 trigger, so a tile
		// centred at (0, 0, 5) spans x -6 to 6 and z -1 to 11.
		box.size = new Vector3(halfWidth * 2, 2, halfWidth * 2);
		w.TileAwareness = area.AddComponent<Awareness>();
		// The mask 256 | 512 = 768 makes the tile sense the player and zombies.
		w.TileAwareness.AwareOfLayer = 1 << ZombieLayer | 1 << PlayerLayer;
		w.TileAwareness.verbose = false;
		w.TrapA = Trap(tile, "TrapA", trapA);
		w.TrapB = Trap(tile, "TrapB", trapB);
		w.TrapLightA = Light(tile, "TrapLightA");
		w.TrapLightB = Light(tile, "TrapLightB");
		return w;
	}

	static ZombieTrap Trap(GameObject tile, string name, Vector3 at)
	{
		GameObject t = Child(tile, name);
		// The position is set in world space, so trapA and trapB are absolute positions, not
		// offsets from center.
		t.transform.position = at;
		ZombieTrap trap = t.AddComponent<ZombieTrap>();
		// Each trap senses zombies and the player with an awareness of 1.
		Senses(t, 1f, 1 << ZombieLayer | 1 << PlayerLayer, 2);
		return trap;
	}

	static TrapLight Light(GameObject tile, string name)
	{
		TrapLight l = Child(tile, name).AddComponent<TrapLight>();
		Child(l.gameObject, "Bulb").AddComponent<MeshRenderer>();
		return l;
	}

	// ---- input ----

	public Vector2 Screen(Vector3 world)
	{
		// WorldToScreenPoint puts depth in z, and this method drops it.
		Vector3 s = cam.WorldToScreenPoint(world);
		return new Vector2(s.x, s.y);
	}

	/// <summary>
	/// This projects through the camera as it is at the moment of the call. The rig follows the
	/// player, so the same world point maps to a different screen point after he moves; call it at
	/// the moment of the tap.
	/// </summary>
	public void TapWorld(Vector3 world) { Host.Tap(Screen(world)); }
}
