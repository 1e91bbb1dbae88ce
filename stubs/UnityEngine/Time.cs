// Stand-in for UnityEngine.Time, Debug, Application and Screen (Unity is not on these machines).
// Time runs by the frames the host steps; the log goes to the console and to Host.log.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static Stopwatch clock = Stopwatch.StartNew();
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public static class Debug
	{
		static void Write(string kind, object message, Object context)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			Host.log.Add(line);
			if (Host.echoLog)
				Console.WriteLine(line);
		}

		public static void Log(object message) { Write(string.Empty, message, null); }
		public static void Log(object message, Object context) { Write(string.Empty, message, context); }
		public static void LogWarning(object message) { Write("Warning: ", message, null); }
		public static void LogError(object message) { Write("Error: ", message, null); }
		public static void LogException(Exception e)
		{
			Host.exceptions.Add(e);
			Write("Exception: ", e, null);
		}
	}

	public static class Application
	{
		static string savePath = Path.Combine(Path.GetTempPath(), "unity-standin-save");

		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		/// <summary>Where PlayerPrefs and FastPlayerPrefs keep their files; the host may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(savePath); return savePath; }
			set { savePath = value; }
		}

		/// <summary>Takes effect at the end of the frame; a later call in the same frame wins.</summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
			Engine.pendingAdditive = false;
		}
		public static void LoadLevelAdditive(string name)
		{
			Engine.pendingLevel = name;
			Engine.pendingAdditive = true;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}
}
