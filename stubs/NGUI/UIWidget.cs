// Stand-in for the NGUI asset's widgets (UIWidget with its top anchor, UILabel, UITexture,
// UISprite): a widget keeps its colour, pivot, size and content as data and knows its rectangle
// in the world; nothing is drawn. A widget whose top anchor has a target keeps its top edge on
// that target each frame, its bottom edge staying where it is.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	/// <summary>An edge anchor: the edge follows the target's rectangle (0 its bottom, 1 its top) plus absolute pixels.</summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 1f;
		public int absolute;
	}

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	/// <summary>Size in the widget's local units (pixels under a UIRoot).</summary>
	public int width = 100;
	public int height = 100;
	public AnchorPoint topAnchor = new AnchorPoint();

	/// <summary>Where the pivot sits in the rectangle: (0,0) bottom left, (1,1) top right.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			float x = pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft ? 0f
				: pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight ? 1f : 0.5f;
			float y = pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight ? 0f
				: pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight ? 1f : 0.5f;
			return new Vector2(x, y);
		}
	}

	/// <summary>The rectangle's corners in world space: bottom left, top left, top right, bottom right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector2 p = pivotOffset;
			float x0 = -p.x * width, y0 = -p.y * height, x1 = x0 + width, y1 = y0 + height;
			return new Vector3[]
			{
				transform.TransformPoint(new Vector3(x0, y0, 0f)),
				transform.TransformPoint(new Vector3(x0, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	/// <summary>Takes up the anchor targets again and applies them at once.</summary>
	public void ResetAnchors() { UpdateAnchors(); }

	/// <summary>Marks the geometry as changed: the rectangle is worked out again from the anchors now.</summary>
	public void SetDirty() { UpdateAnchors(); }

	void Update() { UpdateAnchors(); }

	void UpdateAnchors()
	{
		if (topAnchor.target == null)
			return;
		Vector3 point = topAnchor.target.position;
		UIWidget other = topAnchor.target.GetComponent<UIWidget>();
		if (other != null)
		{
			Vector3[] c = other.worldCorners;
			point = Vector3.LerpUnclamped(c[0], c[1], topAnchor.relative);
		}
		float top = transform.InverseTransformPoint(point).y + topAnchor.absolute;
		float pivotY = pivotOffset.y;
		float bottom = -pivotY * height;
		int newHeight = Mathf.Max(2, Mathf.RoundToInt(top - bottom));
		if (newHeight == height)
			return;
		float shift = pivotY * (newHeight - height);
		transform.position = transform.TransformPoint(new Vector3(0f, shift, 0f));
		height = newHeight;
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	/// <summary>The part of the texture shown, in 0..1 texture coordinates.</summary>
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

/// <summary>A widget showing a sprite of an atlas; the scripts use only what every widget has.</summary>
public class UISprite : UIWidget
{
}
