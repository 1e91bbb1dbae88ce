// Stand-in for UnityEngine.Camera (Unity is not on these machines). Nothing is drawn: a camera
// keeps its settings and projects between the world and the screen (pixels, y up, Screen's size)
// from its transform, by its field of view or, when orthographic, by its orthographic size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static List<Camera> cameras = new List<Camera>();

		/// <summary>Vertical field of view in degrees.</summary>
		public float fieldOfView = 60f;
		public bool orthographic;
		/// <summary>Half the view's height in world units, when orthographic.</summary>
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
		[NonSerialized] float fixedAspect;

		public Camera() { cameras.Add(this); }

		/// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				cameras.RemoveAll(c => c.destroyed || c.go != null && c.go.isAsset);
				foreach (Camera c in cameras)
					if (c.enabled && Physics.Live(c) && c.go.tag == "MainCamera")
						return c;
				return null;
			}
		}

		/// <summary>Width over height: the screen's unless set.</summary>
		public float aspect
		{
			get { return fixedAspect > 0f ? fixedAspect : Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
			set { fixedAspect = value; }
		}

		/// <summary>Half the view's size at one unit in front of the camera (perspective) or in world units (orthographic).</summary>
		Vector2 HalfView()
		{
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		/// <summary>The ray from the camera through a screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 half = HalfView();
			float x = (position.x / Screen.width * 2f - 1f) * half.x;
			float y = (position.y / Screen.height * 2f - 1f) * half.y;
			Quaternion rot = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + rot * new Vector3(x, y, 0f), rot * Vector3.forward);
			return new Ray(transform.position, rot * new Vector3(x, y, 1f));
		}

		/// <summary>A world point on the screen: pixels, y up; z is its distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView();
			float depth = orthographic ? 1f : local.z;
			if (Math.Abs(depth) < 1e-7f)
				depth = 1e-7f;
			float x = (local.x / depth / half.x + 1f) * 0.5f * Screen.width;
			float y = (local.y / depth / half.y + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, local.z);
		}

		/// <summary>The world point at a screen point (pixels, y up), z units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfView();
			float depth = orthographic ? 1f : position.z;
			float x = (position.x / Screen.width * 2f - 1f) * half.x * depth;
			float y = (position.y / Screen.height * 2f - 1f) * half.y * depth;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}
	}
}
