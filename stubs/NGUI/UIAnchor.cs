// Stand-in for the NGUI asset's layout components (UIRoot, UIAnchor, UIStretch): the root scales
// its children so that one local unit is one screen pixel (as seen by an orthographic camera of
// size 1); an anchor keeps its object at a point of the screen each frame; a stretch sizes its
// widget to a share of the screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	void Update()
	{
		float scale = 2f / Screen.height;
		transform.localScale = new Vector3(scale, scale, scale);
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	/// <summary>The camera that sees the UI; the main camera when none is set.</summary>
	public Camera uiCamera;
	public Side side = Side.Center;
	/// <summary>An offset in screen sizes: (0.5, -0.25) is half the width right and a quarter of the height down.</summary>
	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		Camera cam = uiCamera != null ? uiCamera : Camera.main;
		if (cam == null)
			return;
		float w = Screen.width, h = Screen.height;
		float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
			: side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? w : w / 2f;
		float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
			: side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? h : h / 2f;
		float depth = cam.WorldToScreenPoint(transform.position).z;
		transform.position = cam.ScreenToWorldPoint(new Vector3(x + relativeOffset.x * w, y + relativeOffset.y * h, depth));
	}
}

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Horizontal, Vertical, Both }

	/// <summary>The camera that sees the UI.</summary>
	public Camera uiCamera;
	public Style style = Style.None;
	/// <summary>The share of the screen's width and height the widget takes.</summary>
	public Vector2 relativeSize = Vector2.one;

	void Update()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null)
			return;
		if (style == Style.Horizontal || style == Style.Both)
			widget.width = Mathf.RoundToInt(Screen.width * relativeSize.x);
		if (style == Style.Vertical || style == Style.Both)
			widget.height = Mathf.RoundToInt(Screen.height * relativeSize.y);
	}
}
