// Test helper: each test starts the game afresh on the engine stand-in, with its save folder in a
// temporary directory, the level sheet from data/ and the GameSkeleton prefab supplied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly string Root = FindRoot();
	protected static readonly TextAsset Sheet = new TextAsset(File.ReadAllText(Path.Combine(Root, "data", "LevelData.tsv")));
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

	/// <summary>The HUD overlay as the scenes hold it: a texture and a label, each with its colour tween.</summary>
	protected static HUD2DOverlay BuildHud()
	{
		return Build(() =>
		{
			HUD2DOverlay hud = new GameObject("HUD2DOverlay").AddComponent<HUD2DOverlay>();
			GameObject texture = new GameObject("Texture");
			texture.transform.parent = hud.transform;
			hud.texture = texture.AddComponent<UITexture>();
			hud.textureTween = texture.AddComponent<TweenColor>();
			hud.textureTween.enabled = false;
			GameObject label = new GameObject("Label");
			label.transform.parent = hud.transform;
			hud.label = label.AddComponent<UILabel>();
			hud.labelTween = label.AddComponent<TweenColor>();
			hud.labelTween.enabled = false;
			return hud;
		});
	}

	protected static solriniaTouch BuildTouch()
	{
		return Build(() => new GameObject("solriniaTouch").AddComponent<solriniaTouch>());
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
