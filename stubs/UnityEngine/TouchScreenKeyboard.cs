// Stand-in for UnityEngine.TouchScreenKeyboard (Unity is not on these machines): the on-screen
// keyboard a script opens with a text; the host types into it, finishes it or cancels it.
using System;

namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		/// <summary>The keyboard on screen: the last one opened, until it is finished or cancelled.</summary>
		internal static TouchScreenKeyboard current;

		string content;
		bool finished, canceled;

		TouchScreenKeyboard(string text) { content = text ?? string.Empty; }

		public static TouchScreenKeyboard Open(string text)
		{
			current = new TouchScreenKeyboard(text);
			return current;
		}

		public string text
		{
			get { return content; }
			set { content = value ?? string.Empty; }
		}

		/// <summary>True once the player finished the input, or cancelled it.</summary>
		public bool done { get { return finished || canceled; } }
		public bool wasCanceled { get { return canceled; } }

		static TouchScreenKeyboard OnScreen()
		{
			if (current == null || current.done)
				throw new InvalidOperationException("No on-screen keyboard is open");
			return current;
		}

		internal static void Type(string text, bool finish)
		{
			TouchScreenKeyboard k = OnScreen();
			k.text = text;
			k.finished = finish;
		}

		internal static void Cancel() { OnScreen().canceled = true; }
	}

	public static partial class Host
	{
		/// <summary>Host side: the player types into the open keyboard, so its text becomes this; with `done` the input is finished.</summary>
		public static void SetKeyboardText(string text, bool done) { TouchScreenKeyboard.Type(text, done); }

		/// <summary>Host side: the player cancels the open keyboard.</summary>
		public static void CancelKeyboard() { TouchScreenKeyboard.Cancel(); }
	}
}
