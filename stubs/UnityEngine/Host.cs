// Host side of the engine stand-in: what Unity itself does for a game and the scripts never call.
// The start (example/) and the tests use it to build scenes, supply resources, step frames and
// touch the screen. Every member here is host side.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>Host side: every line the game logged, oldest first.</summary>
		public static List<string> log = new List<string>();
		/// <summary>Host side: whether the log is also printed to the console.</summary>
		public static bool echoLog = true;
		/// <summary>Host side: exceptions the scripts threw (Unity logs them and goes on).</summary>
		public static List<Exception> exceptions = new List<Exception>();
		/// <summary>Host side: what Resources.Load returns for a path, before any file.</summary>
		public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		/// <summary>Host side: the folder Resources.Load reads files from.</summary>
		public static string resourcesFolder;
		internal static int generation;

		/// <summary>Host side: the objects a scene holds, built each time the scene loads.</summary>
		public static void AddScene(string name, Action builder)
		{
			Engine.sceneBuilders[name] = builder;
			Engine.SceneIndex(name);
		}

		/// <summary>Host side: forgets every scene's builder, for a host that sets up another game.</summary>
		public static void ClearScenes() { Engine.sceneBuilders.Clear(); }

		/// <summary>Host side: loads the first scene at once, as the player starts the game.</summary>
		public static void StartScene(string name) { Engine.LoadNow(name, false); }

		/// <summary>Host side: builds objects as a scene load does: Awake and OnEnable run once the builder is done.</summary>
		public static void Build(Action builder) { Engine.Build(builder); }

		/// <summary>Host side: a prefab, an object kept out of the scene that Instantiate copies.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			Engine.assetDepth++;
			try
			{
				GameObject go = new GameObject(name);
				build(go);
				return go;
			}
			finally
			{
				Engine.assetDepth--;
			}
		}

		/// <summary>Host side: runs one frame of 1/30 s.</summary>
		public static void Step() { Engine.Step(1f / 30f); }

		/// <summary>Host side: runs frames of 1/30 s for the given game time.</summary>
		public static void Run(float seconds)
		{
			float end = Time.time + seconds - 1e-4f;
			while (Time.time < end)
				Engine.Step(1f / 30f);
		}

		/// <summary>Host side: runs frames until the condition holds or the time is up; tells which.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time.time + maxSeconds;
			while (!condition())
			{
				if (Time.time >= end)
					return false;
				Engine.Step(1f / 30f);
			}
			return true;
		}

		/// <summary>Host side: a finger goes down at a screen point (pixels, y up).</summary>
		public static void Press(Vector2 screenPoint) { Input.Press(screenPoint); }
		/// <summary>Host side: the finger moves.</summary>
		public static void Move(Vector2 screenPoint) { Input.Move(screenPoint); }
		/// <summary>Host side: the finger lifts.</summary>
		public static void Release() { Input.Release(); }
		/// <summary>Host side: a short tap: press, a frame, release, a frame.</summary>
		public static void Tap(Vector2 screenPoint)
		{
			Press(screenPoint);
			Step();
			Release();
			Step();
		}

		/// <summary>Host side: names a layer, as the project's tag manager does.</summary>
		public static void SetLayerName(int layer, string name)
		{
			while (LayerMask.names.Count <= layer)
				LayerMask.names.Add(string.Empty);
			LayerMask.names[layer] = name;
		}

		/// <summary>Host side: ends the game and starts afresh: no objects, no time, and prefs read again from their files as by a new process.</summary>
		public static void Restart()
		{
			Engine.Reset();
			generation++;
			exceptions.Clear();
			log.Clear();
		}
	}
}
