// Stand-in for UnityEngine.Resources, TextAsset, Texture and Texture2D (Unity is not on these
// machines). Resources.Load returns what the host supplied for a path, else a file found under
// Host.resourcesFolder: a picture becomes a Texture2D, a text file a TextAsset.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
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

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>A picture file: only its size is read (PNG header), the pixels are not decoded.</summary>
		internal Texture2D(string file)
		{
			byte[] head = new byte[24];
			using (FileStream s = File.OpenRead(file))
				s.Read(head, 0, head.Length);
			bool png = head[0] == 0x89 && head[1] == (byte)'P';
			width = png ? head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19] : 1;
			height = png ? head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23] : 1;
		}
	}
}
