// Stand-in for PreviewLabs' FastPlayerPrefs asset: typed keys held in memory and written to a file
// under Application.persistentDataPath only on Flush, then read back on the next run.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace PreviewLabs
{
	public static class FastPlayerPrefs
	{
		static readonly PrefsFile file = new PrefsFile("FastPlayerPrefs.txt");
		static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		static Dictionary<string, string> Values { get { return file.Values; } }

		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Flush() { file.Write(); }

		public static bool GetBool(string key) { return GetBool(key, false); }
		public static bool GetBool(string key, bool defaultValue) { string v = Get(key); return v == null ? defaultValue : v == "True"; }
		public static void SetBool(string key, bool value) { Values[key] = value ? "True" : "False"; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, Invariant); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(Invariant); }

		public static float GetFloat(string key, float defaultValue) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, Invariant); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", Invariant); }

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static Vector3 GetVector3(string key) { string v = Get(key); return v == null ? Vector3.zero : ParseVector3(v); }
		public static void SetVector3(string key, Vector3 value) { Values[key] = FormatVector3(value); }

		public static Vector3[] GetVector3Array(string key)
		{
			string v = Get(key);
			return string.IsNullOrEmpty(v) ? new Vector3[0] : v.Split(';').Select(ParseVector3).ToArray();
		}
		public static void SetVector3Array(string key, Vector3[] value) { Values[key] = string.Join(";", value.Select(FormatVector3)); }

		public static int[] GetIntArray(string key)
		{
			string v = Get(key);
			return string.IsNullOrEmpty(v) ? new int[0] : v.Split(';').Select(s => int.Parse(s, Invariant)).ToArray();
		}
		public static void SetIntArray(string key, int[] value) { Values[key] = string.Join(";", value.Select(i => i.ToString(Invariant))); }

		static string FormatVector3(Vector3 v)
		{
			return v.x.ToString("R", Invariant) + "," + v.y.ToString("R", Invariant) + "," + v.z.ToString("R", Invariant);
		}

		static Vector3 ParseVector3(string s)
		{
			string[] p = s.Split(',');
			return new Vector3(float.Parse(p[0], Invariant), float.Parse(p[1], Invariant), float.Parse(p[2], Invariant));
		}
	}
}
