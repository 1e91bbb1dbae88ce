// Stand-in for UnityEngine's rendering types the scripts touch (Renderer, MeshRenderer, Material,
// Shader, GUIText, Gizmos) (Unity is not on these machines). Nothing is drawn: a material keeps its
// shader, colours, numbers and textures as data, a renderer keeps its material (a per-renderer copy
// made the first time a script reads `material`, as Unity does), a GUIText keeps its text and
// layout, and Gizmos draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		/// <summary>Whether `shared` is this renderer's own material: a copy it made, or one a script assigned.</summary>
		[NonSerialized] bool own;

		/// <summary>The material as the scene gave it, shared with other renderers; never copied.</summary>
		public Material sharedMaterial
		{
			get { return shared; }
			set
			{
				shared = value;
				own = false;
			}
		}

		/// <summary>
		/// This renderer's own material: the first read copies the shared one (a renderer the scene
		/// gave none gets a default white one), so edits reach this renderer only. A material a script
		/// assigns is used as it is, so edits to it show on every renderer it was assigned to.
		/// </summary>
		public Material material
		{
			get
			{
				if (shared == null)
				{
					shared = new Material(Shader.Find("Diffuse"));
					shared.name = "Default-Diffuse";
					own = true;
				}
				else if (!own)
				{
					Material copy = new Material(shared);
					copy.name = shared.name + " (Instance)";
					shared = copy;
					own = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				own = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		Shader(string name) { objectName = name; }

		/// <summary>The shader of that name: the same object for every call with the same name.</summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!known.TryGetValue(name, out s))
			{
				s = new Shader(name);
				known[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		Shader materialShader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			materialShader = shader;
			objectName = shader != null ? shader.name : string.Empty;
			colors["_Color"] = Color.white;
		}

		/// <summary>A copy: same shader and the same property values, changed apart from then on.</summary>
		public Material(Material source)
		{
			materialShader = source.materialShader;
			objectName = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Shader shader
		{
			get { return materialShader; }
			set { materialShader = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		/// <summary>A colour never set reads as (0, 0, 0, 0).</summary>
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : default(Color);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public enum TextAlignment { Left = 0 }

	/// <summary>A screen text: it keeps what it shows and where, nothing is drawn.</summary>
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public int fontSize;
	}

	/// <summary>Editor drawing aids: the colour and matrix are kept, the shapes are not drawn.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
