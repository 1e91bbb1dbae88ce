// Stand-in for UnityEngine.PlayerPrefs (Unity is not on these machines): keys kept in a file under
// Application.persistentDataPath, written on every change as Unity writes them by quit time, so
// they survive a restart.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly PrefsFile file = new PrefsFile("PlayerPrefs.txt");

		static Dictionary<string, string> Values { get { return file.Values; } }

		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void Save() { file.Write(); }

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	/// <summary>
	/// A prefs file under Application.persistentDataPath: one key and value a line, tab between,
	/// with tabs, newlines and backslashes escaped. Read again when the folder changes or the host
	/// restarts.
	/// </summary>
	internal class PrefsFile
	{
		readonly string fileName;
		Dictionary<string, string> values;
		string loadedFrom;
		int loadedGeneration;

		internal PrefsFile(string fileName) { this.fileName = fileName; }

		string FilePath { get { return Path.Combine(Application.persistentDataPath, fileName); } }

		internal Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath || loadedGeneration != Host.generation)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
					loadedFrom = FilePath;
					loadedGeneration = Host.generation;
				}
				return values;
			}
		}

		internal void Write()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(Escape(pair.Key) + "\t" + Escape(pair.Value));
			File.WriteAllLines(FilePath, lines);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
					b.Append(s[i]);
			}
			return b.ToString();
		}
	}
}
