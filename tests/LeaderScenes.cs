// Scene builders and helpers for the camp-leader tests: a camp or collection-level scene as it holds
// the touch hub, the camera with its touch repeater, the walkable ground, the pause system, the NPC
// and player dialog boxes and the player; the leader (CampLeader and its awareness trigger), Reagan,
// the elder and the dead campers as the scenes hold or spawn them; and the player's input: walking by
// a tap on the ground, a tap to go on past a line, a click on an answer.
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class LeaderTest : GameTest
{
	protected const int PlayerLayer = 8, GroundLayer = 9;
	protected static readonly Vector3 Near = new Vector3(0, 0, 2.5f), Away = new Vector3(0, 0, -6f);
	protected NPCDialog npcBox;
	protected PlayerDialog playerBox;
	protected Player_Selrora player;
	DialogueSheetReader lines;

	protected static TextAsset Dialogue(int camp) { return Data("CampLeader" + camp + "Dialogue.tsv"); }

	/// <summary>What every playable scene holds; the player stands at `at`.</summary>
	void Common(Vector3 at)
	{
		BuildTouch();
		new GameObject("PauseSystem").AddComponent<PauseSystem>();
		TouchCamera("CollectionLevelCamera", new Vector3(0, 12, -14), Quaternion.Euler(40, 0, 0), 0f, 1 << GroundLayer);
		Ground(new Vector3(0, -0.05f, 0), new Vector3(40, 0.1f, 40), GroundLayer);

		npcBox = Dialog<NPCDialog>("NPCDialog");
		playerBox = PlayerBox();

		GameObject p = PlayerObject(at, PlayerLayer);
		p.AddComponent<CharacterController>();
		p.AddComponent<Rigidbody>().isKinematic = true;
		p.AddComponent<CapsuleCollider>();
		p.AddComponent<TouchSensor>();
		Animation anim = Model(p);
		foreach (string clip in new[] { "idle", "walk", "run" })
			anim.AddClip(Host.MakeAnimationClip(clip, 1f, WrapMode.Loop), clip);
		anim.AddClip(Host.MakeAnimationClip("pickup_holdUp", 1f, WrapMode.ClampForever), "pickup_holdUp");
		anim.AddClip(Host.MakeAnimationClip("pickup_holdDown", 1f), "pickup_holdDown");
		player = p.AddComponent<Player_Selrora>();
		player.rightArm = Child(anim.gameObject, "RightArm").transform;
		player.GotPageSound = Host.MakeAudioClip("GotPage", 2f);
		player.GameJournal = Host.Prefab("GameJournal", go =>
		{
			GameJournal journal = go.AddComponent<GameJournal>();
			journal.texture = Child(go, "Page").AddComponent<UITexture>();
		});
	}

	/// <summary>A character with its model's animation and its awareness trigger of the given radius, aware of the player.</summary>
	protected static GameObject Npc(string name, Vector3 at, string idleClip, float radius)
	{
		GameObject go = Obj(name, at);
		go.AddComponent<Animation>().AddClip(Host.MakeAnimationClip(idleClip, 2f, WrapMode.Loop), idleClip);
		GameObject aware = Child(go, "Awareness");
		aware.AddComponent<Awareness>().AwareOfLayer = 1 << PlayerLayer;
		SphereCollider trigger = aware.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = radius;
		return go;
	}

	/// <summary>Loads camp N's scene (CampSiteN) with its leader; the player stands away from him.</summary>
	protected void LoadCamp(int camp)
	{
		PlayerInfo.CampSite = camp;
		lines = new DialogueSheetReader(Dialogue(camp));
		Host.AddScene("CampSite" + camp, () =>
		{
			Common(Away);
			CampLeader leader = Npc("CampLeader", new Vector3(0, 0, 4), "npcidle", 2f).AddComponent<CampLeader>();
			leader.CampDialogues = Enumerable.Range(2, 17).Select(Dialogue).ToList();
		});
		Host.StartScene("CampSite" + camp);
		Host.Step();
	}

	/// <summary>Loads camp N's collection level with what it spawns for the camp's quest, built by `spawn`.</summary>
	protected void LoadCollectionLevel(int camp, System.Action spawn)
	{
		PlayerInfo.CampSite = camp;
		lines = new DialogueSheetReader(Dialogue(camp));
		Host.AddScene("CollectionLevel_Forest", () =>
		{
			Common(Away);
			spawn();
		});
		Host.StartScene("CollectionLevel_Forest");
		Host.Step();
	}

	protected static Reagan SpawnReagan()
	{
		Reagan r = Npc("Reagan", new Vector3(0, 0, 4), "idle", 2f).AddComponent<Reagan>();
		r.CampLeader2Dialogue = Dialogue(2);
		return r;
	}

	protected static CampElder SpawnElder()
	{
		CampElder e = Npc("CampElder", new Vector3(0, 0, 4), "idle", 2f).AddComponent<CampElder>();
		e.CampLeader4Dialogue = Dialogue(4);
		return e;
	}

	/// <summary>A body lying at `at`: a trigger with a touch sensor that feels the player.</summary>
	protected static GameObject Body(string name, Vector3 at)
	{
		GameObject go = Obj(name, at);
		Box(go, new Vector3(1, 0.5f, 1), 0).isTrigger = true;
		go.AddComponent<TouchSensor>().CanTouchLayer = 1 << PlayerLayer;
		return go;
	}

	/// <summary>The current camp's sheet line.</summary>
	protected string Line(string id) { return lines.Line(id); }

	/// <summary>The player taps the ground at `point` and walks until there or until something stops the game.</summary>
	protected void WalkTo(Vector3 point)
	{
		Host.Tap(Camera.main.WorldToScreenPoint(point));
		Assert.True(Host.RunUntil(() => PauseSystem.IsPaused || (player.transform.position - point).magnitude < 0.3f, 10f), "did not get there");
	}

	/// <summary>Walks out of the leader's reach and back to him.</summary>
	protected void Approach()
	{
		WalkTo(Away);
		WalkTo(Near);
	}

	/// <summary>Waits until a box shows the line `id`, checks the speaker's name, and taps to go on.</summary>
	protected void Hear(string id, string speaker = null)
	{
		string text = Line(id);
		Assert.True(Host.RunUntil(() => Shown(npcBox) == text || Shown(playerBox) == text, 5f), "never shown: " + id);
		if (speaker != null)
			Assert.Equal(speaker + ":", (Shown(npcBox) == text ? npcBox : (TextDialog)playerBox).nameLabel.text);
		Host.Run(0.5f);
		Host.Tap(new Vector2(512, 50));
	}

	/// <summary>The answers the player's box offers now, top to bottom.</summary>
	protected string[] Offered() { return Offered(playerBox); }

	/// <summary>Waits for the answers, clicks the one reading line `id` (NGUI sends its toggle OnClick), and returns what was offered.</summary>
	protected string[] Choose(string id)
	{
		string text = Line(id);
		Assert.True(Host.RunUntil(() => Offered().Contains(text), 5f), "never offered: " + id);
		string[] offered = Offered();
		new[] { playerBox.labelA, playerBox.labelB, playerBox.labelC }.First(l => l.text == text && l.gameObject.activeInHierarchy)
			.GetComponentInParent<UIToggle>().SendMessage("OnClick");
		Host.Run(0.6f);
		return offered;
	}

	protected string[] Lines(params string[] ids) { return ids.Select(Line).ToArray(); }

	/// <summary>Waits for the talk to end: the game runs again and both boxes are closed.</summary>
	protected void TalkEnds()
	{
		Assert.True(Host.RunUntil(() => !PauseSystem.IsPaused, 3f), "talk did not end");
		Host.Step();
		Assert.Null(Shown(npcBox));
		Assert.Null(Shown(playerBox));
	}

	/// <summary>The page the player holds up stays up until a tap, then goes down.</summary>
	protected void PutPageAway()
	{
		Host.Run(2f);
		Assert.NotNull(HeldPage());
		Host.Tap(new Vector2(512, 50));
		Host.Run(1.5f);
		Assert.Null(HeldPage());
	}

	/// <summary>The page the player holds up, or null.</summary>
	protected GameJournal HeldPage()
	{
		return player.rightArm.GetComponentInChildren<GameJournal>();
	}
}
