// Stand-in for UnityEngine.Resources, TextAsset and Texture (Unity is not on these machines;
// Texture2D is in Textures.cs). Resources.Load returns what the host supplied for a path, else a
// file found under Host.resourcesFolder: a picture becomes a Texture2D, a text file a TextAsset.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object found;
			if (Host.resources.TryGetValue(path, out found))
				return type.IsInstanceOfType(found) ? found : null;
			if (Host.resourcesFolder == null)
				return null;
			string dir = Path.Combine(Host.resourcesFolder, Path.GetDirectoryName(path) ?? string.Empty);
			if (!Directory.Exists(dir))
				return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null)
				return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Object asset = ext == ".png" || ext == ".jpg" ? (Object)new Texture2D(file) : new TextAsset(File.ReadAllText(file));
			asset.name = Path.GetFileName(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		readonly string content;

		/// <summary>Host side: a text asset the host reads from data/ and hands to a script's field.</summary>
		public TextAsset(string text) { content = text; }

		public string text { get { return content; } }
		public override string ToString() { return content; }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}
}
