// Test helper: each test starts the game afresh on the engine stand-in, with its save folder in a
// temporary directory, the level sheet from data/ and the GameSkeleton prefab supplied; and the
// scene pieces the test scenes share (objects, ground, camera, player, dialog boxes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	public static readonly string Root = FindRoot();
	protected static readonly TextAsset Sheet = Data("LevelData.tsv");
	readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	/// <summary>The game's static fields as a new process has them, taken before any test ran.</summary>
	static readonly List<KeyValuePair<FieldInfo, object>> initialStatics = ReadStatics();

	protected GameTest()
	{
		Host.Restart();
		Host.ClearScenes();
		foreach (KeyValuePair<FieldInfo, object> field in initialStatics)
			field.Key.SetValue(null, Copy(field.Value));
		Host.echoLog = false;
		Application.persistentDataPath = saveFolder;
		Host.resourcesFolder = Path.Combine(Root, "Resources");
		Host.resources["GameSkeleton"] = Host.Prefab("GameSkeleton", go => go.AddComponent<GameSkeleton>().ExitSignsData = Sheet);
		Host.AddScene("SkeletonScene", () => new GameObject("GameSkeleton").AddComponent<GameSkeleton>().ExitSignsData = Sheet);
	}

	public void Dispose()
	{
		Host.Restart();
		if (Directory.Exists(saveFolder))
			Directory.Delete(saveFolder, true);
	}

	static List<KeyValuePair<FieldInfo, object>> ReadStatics()
	{
		List<KeyValuePair<FieldInfo, object>> fields = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type type in typeof(GameSkeleton).Assembly.GetTypes())
			if (!type.ContainsGenericParameters)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly)
						fields.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
		return fields;
	}

	/// <summary>A list or dictionary is copied, so what a test adds to it does not reach the next test.</summary>
	static object Copy(object value)
	{
		if (value is Array)
			return ((Array)value).Clone();
		if (value is IList || value is IDictionary)
		{
			object copy = Activator.CreateInstance(value.GetType());
			if (value is IList)
				foreach (object item in (IList)value)
					((IList)copy).Add(item);
			else
				foreach (DictionaryEntry entry in (IDictionary)value)
					((IDictionary)copy).Add(entry.Key, entry.Value);
			return copy;
		}
		return value;
	}

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "data", "LevelData.tsv")))
			dir = Path.GetDirectoryName(dir);
		return dir;
	}

	/// <summary>Starts the game as the player does: SkeletonScene, then the main menu.</summary>
	protected static void StartGame()
	{
		Host.StartScene("SkeletonScene");
		Host.RunUntil(() => Application.loadedLevelName == "MainMenuScene", 5f);
	}

	/// <summary>Builds objects as a scene would: Awake runs once the builder is done.</summary>
	protected static T Build<T>(Func<T> builder)
	{
		T built = default(T);
		Host.Build(() => built = builder());
		return built;
	}

	/// <summary>A data file of data/ as the scenes hold it.</summary>
	public static TextAsset Data(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(Root, "data", file)));
	}

	/// <summary>The HUD overlay as the scenes hold it: a texture and a label, each with its colour tween.</summary>
	public static HUD2DOverlay BuildHud()
	{
		return Build(() =>
		{
			HUD2DOverlay hud = new GameObject("HUD2DOverlay").AddComponent<HUD2DOverlay>();
			GameObject texture = Child(hud.gameObject, "Texture");
			hud.texture = texture.AddComponent<UITexture>();
			hud.textureTween = texture.AddComponent<TweenColor>();
			hud.textureTween.enabled = false;
			GameObject label = Child(hud.gameObject, "Label");
			hud.label = label.AddComponent<UILabel>();
			hud.labelTween = label.AddComponent<TweenColor>();
			hud.labelTween.enabled = false;
			return hud;
		});
	}

	/// <summary>The touch hub every scene holds.</summary>
	public static solriniaTouch BuildTouch()
	{
		return Build(() => new GameObject("solriniaTouch").AddComponent<solriniaTouch>());
	}

	// ---- scene pieces ----

	/// <summary>An object at a world point.</summary>
	public static GameObject Obj(string name, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		return go;
	}

	/// <summary>An object under a parent (none: at the top) at a local point.</summary>
	public static GameObject Child(GameObject parent, string name, Vector3 local = default(Vector3))
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = local;
		return go;
	}

	/// <summary>A component on a new object under a parent.</summary>
	public static T Child<T>(GameObject parent, string name, Vector3 local = default(Vector3)) where T : Component
	{
		return Child(parent, name, local).AddComponent<T>();
	}

	/// <summary>Puts the object on a layer with a box collider of the given size.</summary>
	public static BoxCollider Box(GameObject go, Vector3 size, int layer)
	{
		go.layer = layer;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	/// <summary>A waypoint on the ground, with the next one of its path.</summary>
	public static Waypoint Wp(string name, float x, float z, Waypoint next = null)
	{
		Waypoint wp = Obj(name, new Vector3(x, 0, z)).AddComponent<Waypoint>();
		wp.NextWaypoint = next;
		return wp;
	}

	/// <summary>The walkable ground: a box whose taps send the player walking.</summary>
	public static BoxCollider Ground(Vector3 at, Vector3 size, int layer)
	{
		GameObject go = Obj("Ground", at);
		BoxCollider box = Box(go, size, layer);
		go.AddComponent<CollectionLevel_GroundTouch>();
		return box;
	}

	/// <summary>The scene's main camera, orthographic when size is above 0, whose touch repeater picks the given layers.</summary>
	public static Camera TouchCamera(string name, Vector3 at, Quaternion rotation, float size, int pickable)
	{
		GameObject go = Obj(name, at);
		go.tag = "MainCamera";
		go.transform.rotation = rotation;
		Camera cam = go.AddComponent<Camera>();
		if (size > 0f)
		{
			cam.orthographic = true;
			cam.orthographicSize = size;
		}
		go.AddComponent<solriniaTouchRepeater>().PickableLayer = pickable;
		return cam;
	}

	/// <summary>The player's object, tagged Player, on its layer.</summary>
	public static GameObject PlayerObject(Vector3 at, int layer)
	{
		GameObject go = Obj("Player", at);
		go.tag = "Player";
		go.layer = layer;
		return go;
	}

	/// <summary>A character's model: a child with a renderer and an animation holding the given clips.</summary>
	public static Animation Model(GameObject owner, params string[] clips)
	{
		GameObject model = Child(owner, "Model");
		model.AddComponent<MeshRenderer>();
		Animation anim = model.AddComponent<Animation>();
		foreach (string clip in clips)
			anim.AddClip(Host.MakeAnimationClip(clip, 0.5f), clip);
		return anim;
	}

	/// <summary>A quiet awareness: a trigger sphere on a child of the owner, on the given layer, sensing the given layers.</summary>
	public static Awareness Senses(GameObject owner, float radius, int layers, int layer)
	{
		GameObject a = Child(owner, "Awareness");
		a.layer = layer;
		SphereCollider sphere = a.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = radius;
		Awareness aw = a.AddComponent<Awareness>();
		aw.AwareOfLayer = layers;
		aw.verbose = false;
		return aw;
	}

	/// <summary>A dialog box (NPCDialog, PlayerDialog): under its camera mount the background, thumbnail, name and text.</summary>
	public static T Dialog<T>(string name, string mount = "CameraMountRoot") where T : TextDialog
	{
		GameObject go = new GameObject(name);
		T d = go.AddComponent<T>();
		d.CameraMountRoot = Child(go, mount).transform;
		GameObject m = d.CameraMountRoot.gameObject;
		d.background = Child<UISprite>(m, "Background");
		d.thumbnail = Child<UISprite>(m, "Thumbnail");
		d.nameLabel = Child<UILabel>(m, "Name");
		d.textLabel = Child<UILabel>(m, "Text");
		return d;
	}

	/// <summary>The player's dialog box with its three answers: under each anchor a toggle holding the label and the check mark.</summary>
	public static PlayerDialog PlayerBox()
	{
		PlayerDialog d = Dialog<PlayerDialog>("PlayerDialog");
		d.anchorA = Choice(d, "A", out d.choiceA, out d.labelA, out d.checkA);
		d.anchorB = Choice(d, "B", out d.choiceB, out d.labelB, out d.checkB);
		d.anchorC = Choice(d, "C", out d.choiceC, out d.labelC, out d.checkC);
		return d;
	}

	/// <summary>The line a dialog box shows, or null while it is hidden or there is none.</summary>
	public static string Shown(TextDialog box)
	{
		return box != null && box.textLabel.gameObject.activeInHierarchy ? box.textLabel.text : null;
	}

	/// <summary>The answers the player's box offers now, top to bottom.</summary>
	public static string[] Offered(PlayerDialog box)
	{
		List<string> shown = new List<string>();
		foreach (UILabel l in new[] { box.labelA, box.labelB, box.labelC })
			if (l.gameObject.activeInHierarchy)
				shown.Add(l.text);
		return shown.ToArray();
	}

	static UIAnchor Choice(PlayerDialog d, string row, out UIToggle toggle, out UILabel label, out GameObject check)
	{
		UIAnchor anchor = Child<UIAnchor>(d.CameraMountRoot.gameObject, "Anchor" + row);
		toggle = Child<UIToggle>(anchor.gameObject, "Choice" + row);
		label = Child<UILabel>(toggle.gameObject, "Label");
		check = Child(toggle.gameObject, "Check");
		return anchor;
	}
}

/// <summary>Test helper: records the messages and calls it gets.</summary>
public class Recorder : MonoBehaviour, IPausable
{
	public List<string> calls = new List<string>();
	public List<Vector2> positions = new List<Vector2>();

	void Record(string name, Gesture gesture) { calls.Add(name); positions.Add(gesture.position); }
	void On_TouchStart(Gesture g) { Record("On_TouchStart", g); }
	void On_TouchDown(Gesture g) { Record("On_TouchDown", g); }
	void On_TouchUp(Gesture g) { Record("On_TouchUp", g); }
	void On_SimpleTap(Gesture g) { Record("On_SimpleTap", g); }
	void On_LongTapStart(Gesture g) { Record("On_LongTapStart", g); }
	void On_Swipe(Gesture g) { Record("On_Swipe", g); }
	public void Pause() { calls.Add("Pause"); }
	public void UnPause() { calls.Add("UnPause"); }
	public void Done() { calls.Add("Done"); }

	public System.Collections.IEnumerator WaitForTouch()
	{
		yield return StartCoroutine(solriniaTouch.instance.WaitForTouch());
		calls.Add("Touched");
	}
}
