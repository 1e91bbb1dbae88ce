// Stand-in for Unity's immediate-mode GUI: GUI, GUILayout, GUIStyle and GUISkin (Unity is not on
// these machines). Once a frame, after LateUpdate, every live script that has started gets OnGUI.
// Nothing is drawn: what the pass shows (window titles, buttons, labels, field texts) is kept in
// Host.guiTexts, and a button reports a press in the pass after the host clicked its text.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class GUIStyle { }

	public class GUISkin : ScriptableObject
	{
		public GUIStyle box = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin currentSkin;
		static bool inPass;
		static string clickNow, typeNow;
		internal static string pendingClick, pendingType;

		public static GUISkin skin
		{
			get
			{
				if (currentSkin == null)
					currentSkin = new GUISkin();
				return currentSkin;
			}
			set { currentSkin = value; }
		}

		/// <summary>Runs as the stubs assembly loads: puts the GUI pass into the engine's frame.</summary>
#pragma warning disable CA2255 // a library's module initializer is just what is wanted here
		[ModuleInitializer]
		internal static void Hook() { Engine.guiPass += Pass; }
#pragma warning restore CA2255

		/// <summary>The GUI pass: OnGUI on every live, started script, with the host's click and typing for this pass.</summary>
		static void Pass()
		{
			clickNow = pendingClick;
			typeNow = pendingType;
			pendingClick = pendingType = null;
			Host.guiTexts = new List<string>();
			inPass = true;
			try
			{
				foreach (MonoBehaviour b in Engine.behaviours.ToArray())
					if (b.live && b.started && !b.destroyed && Engine.HasMethod(b, "OnGUI"))
						Engine.Call(b, "OnGUI");
			}
			finally
			{
				inPass = false;
				clickNow = typeNow = null;
			}
		}

		internal static void Shown(string text)
		{
			if (!inPass)
				throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
			Host.guiTexts.Add(text);
		}

		/// <summary>A button: true in the pass after the host clicked a button with this text (the first one drawn).</summary>
		internal static bool Pressed(string text)
		{
			Shown(text);
			if (clickNow == null || clickNow != text)
				return false;
			clickNow = null;
			return true;
		}

		/// <summary>A text field: shows the text, or what the host typed into the first field of the pass.</summary>
		internal static string Field(string text)
		{
			if (typeNow != null)
			{
				text = typeNow;
				typeNow = null;
			}
			Shown(text);
			return text;
		}

		public static bool Button(Rect position, string text) { return Pressed(text); }

		/// <summary>Runs the window's contents at once; the window stays where it is put.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Shown(text);
			func(id);
			return clientRect;
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text) { return GUI.Pressed(text); }
		public static string TextField(string text) { return GUI.Field(text); }
		public static void Label(string text) { GUI.Shown(text); }
		/// <summary>The list scrolls by nothing: the scroll position comes back as it was.</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
	}

	public static partial class Host
	{
		/// <summary>Host side: what the last GUI pass showed, in order: window titles, button and label texts, text field contents.</summary>
		public static List<string> guiTexts = new List<string>();

		/// <summary>Host side: clicks the immediate-mode GUI button with this text; the next GUI pass reports it pressed.</summary>
		public static void ClickButton(string text) { GUI.pendingClick = text; }

		/// <summary>Host side: types this text into the first text field of the next GUI pass, in place of what it held.</summary>
		public static void TypeText(string text) { GUI.pendingType = text; }
	}
}
