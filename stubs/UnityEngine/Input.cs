// Stand-in for UnityEngine.Input and LayerMask (Unity is not on these machines). The one finger
// (or mouse button 0) is pressed, moved and released by the host; a press or release shows as
// "down" or "up" during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static bool held, pressPending, releasePending, downNow, upNow;
		static Vector3 point;

		public static Vector3 mousePosition { get { return point; } }
		public static bool GetMouseButton(int button) { return button == 0 && (held || upNow); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downNow; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upNow; }

		internal static void Press(Vector2 position)
		{
			point = position;
			held = true;
			pressPending = true;
		}
		internal static void Move(Vector2 position) { point = position; }
		internal static void Release()
		{
			held = false;
			releasePending = true;
		}

		internal static void NextFrame()
		{
			downNow = pressPending;
			upNow = releasePending;
			pressPending = releasePending = false;
		}

		internal static void Clear() { held = pressPending = releasePending = downNow = upNow = false; }
	}

	public struct LayerMask
	{
		internal static List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		int mask;

		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator LayerMask(int i) { LayerMask m; m.mask = i; return m; }
	}
}
