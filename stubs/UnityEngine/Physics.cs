// Stand-in for UnityEngine.Physics, Ray, RaycastHit, Bounds, ForceMode, Collision,
// ControllerColliderHit and CollisionFlags (Unity is not on these machines). Plain physics: rays
// find the nearest collider; each fixed step moves the rigidbodies by their velocity (their joints'
// drives first) and raises the trigger and collision messages of overlapping pairs. No gravity, no
// collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct Ray
	{
		Vector3 rayOrigin, rayDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			rayOrigin = origin;
			rayDirection = direction.normalized;
		}

		public Vector3 origin { get { return rayOrigin; } }
		public Vector3 direction { get { return rayDirection; } }
		public Vector3 GetPoint(float distance) { return rayOrigin + rayDirection * distance; }
		public override string ToString() { return "Origin: " + rayOrigin + ", Dir: " + rayDirection; }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;
		internal Vector3 hitPoint;
		internal float hitDistance;

		public Collider collider { get { return hitCollider; } }
		public Vector3 point { get { return hitPoint; } }
		public float distance { get { return hitDistance; } }
	}

	/// <summary>An axis-aligned box in world space.</summary>
	public struct Bounds
	{
		Vector3 boxCenter, boxExtents;

		public Bounds(Vector3 center, Vector3 size)
		{
			boxCenter = center;
			boxExtents = size * 0.5f;
		}

		public Vector3 min { get { return boxCenter - boxExtents; } }
		public Vector3 max { get { return boxCenter + boxExtents; } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			boxExtents = (max - min) * 0.5f;
			boxCenter = min + boxExtents;
		}
		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, oa = o.min, ob = o.max;
			return a.x <= ob.x && oa.x <= b.x && a.y <= ob.y && oa.y <= b.y && a.z <= ob.z && oa.z <= b.z;
		}
		public override string ToString() { return "Center: " + boxCenter + ", Extents: " + boxExtents; }
	}

	/// <summary>What OnCollisionEnter/Stay/Exit receive: the other side of the contact.</summary>
	public class Collision
	{
		internal Collider other;
		internal Rigidbody otherBody;
		internal Vector3 relative;

		public Collider collider { get { return other; } }
		/// <summary>The object hit: the other rigidbody's object, or the other collider's.</summary>
		public GameObject gameObject { get { return otherBody != null ? otherBody.gameObject : other.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>This side's velocity less the other side's.</summary>
		public Vector3 relativeVelocity { get { return relative; } }
	}

	/// <summary>What OnControllerColliderHit receives after a CharacterController.Move.</summary>
	public class ControllerColliderHit
	{
		internal Collider other;

		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
	}

	public static class Physics
	{
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Rigidbody> bodies = new List<Rigidbody>();
		internal static List<ConfigurableJoint> joints = new List<ConfigurableJoint>();
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
		static int stepCount;

		/// <summary>A pair that overlapped on a fixed step, with the kind of messages it raises.</summary>
		class Contact
		{
			internal Collider a, b;
			internal bool trigger;
			internal int step;
		}

		/// <summary>A collider taking part in this step, with what the pair tests need.</summary>
		class Entry
		{
			internal Collider c;
			internal float x0, y0, z0, x1, y1, z1;
			internal Rigidbody body;
			internal object key;
			internal bool dynamic;
			internal int index;
		}

		static Physics()
		{
			Engine.fixedStep += Step;
		}

		internal static void Register(Collider c) { colliders.Add(c); }
		internal static void Register(Rigidbody r) { bodies.Add(r); }
		internal static void Register(ConfigurableJoint j) { joints.Add(j); }

		/// <summary>Whether a component is a live part of the scene (not a prefab, not destroyed, active).</summary>
		internal static bool Live(Component c)
		{
			return !ReferenceEquals(c, null) && !c.destroyed && c.go != null && !c.go.isAsset && c.go.activeInHierarchy;
		}

		static bool Gone(Component c) { return c.destroyed || c.go != null && c.go.isAsset; }

		// ---- colliders near a box, for CharacterController.Move ----

		static int snapFrame = -1, snapCount = -1;
		static List<Collider> snapStatic = new List<Collider>(), snapDynamic = new List<Collider>();
		static List<float> snapList = new List<float>();
		static float[] snapBoxes = new float[0];

		/// <summary>
		/// The enabled live colliders whose bounds meet the box. The bounds of colliders without a
		/// body are taken once a frame (a new collider makes a new snapshot); those with a body or
		/// a CharacterController are looked at as they are now.
		/// </summary>
		internal static List<Collider> Near(Bounds box)
		{
			if (snapFrame != Engine.frame || snapCount != colliders.Count)
			{
				colliders.RemoveAll(Gone);
				snapFrame = Engine.frame;
				snapCount = colliders.Count;
				snapStatic.Clear();
				snapDynamic.Clear();
				snapList.Clear();
				foreach (Collider c in colliders)
				{
					if (c.go == null)
						continue;
					if (c is CharacterController || c.attachedRigidbody != null)
					{
						snapDynamic.Add(c);
						continue;
					}
					Bounds b = c.bounds;
					Vector3 lo = b.min, hi = b.max;
					snapStatic.Add(c);
					snapList.Add(lo.x);
					snapList.Add(lo.y);
					snapList.Add(lo.z);
					snapList.Add(hi.x);
					snapList.Add(hi.y);
					snapList.Add(hi.z);
				}
				snapBoxes = snapList.ToArray();
			}
			List<Collider> found = new List<Collider>();
			Vector3 min = box.min, max = box.max;
			for (int i = 0; i < snapStatic.Count; i++)
			{
				int k = i * 6;
				if (snapBoxes[k] > max.x || snapBoxes[k + 1] > max.y || snapBoxes[k + 2] > max.z
					|| snapBoxes[k + 3] < min.x || snapBoxes[k + 4] < min.y || snapBoxes[k + 5] < min.z)
					continue;
				Collider c = snapStatic[i];
				if (c.enabled && Live(c))
					found.Add(c);
			}
			foreach (Collider c in snapDynamic)
				if (c.enabled && Live(c) && c.bounds.Intersects(box))
					found.Add(c);
			return found;
		}

		// ---- rays ----

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in colliders.ToArray())
			{
				if (!c.enabled || !Live(c) || ((1 << c.gameObject.layer) & layerMask) == 0)
					continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, found ? hitInfo.distance : maxDistance))
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		// ---- the fixed step ----

		static void Step(float dt)
		{
			stepCount++;
			colliders.RemoveAll(Gone);
			bodies.RemoveAll(Gone);
			joints.RemoveAll(Gone);
			foreach (ConfigurableJoint j in joints.ToArray())
				if (Live(j))
					j.Drive(dt);
			foreach (Rigidbody r in bodies.ToArray())
				if (Live(r) && !r.isKinematic)
					r.Integrate(dt);
			foreach (ConfigurableJoint j in joints.ToArray())
				if (Live(j))
					j.Limit();
			Contacts();
		}

		static List<Entry> LiveEntries()
		{
			List<Entry> list = new List<Entry>();
			foreach (Collider c in colliders)
			{
				if (!c.enabled || !Live(c))
					continue;
				CharacterController cc = c as CharacterController;
				if (cc != null && !cc.detectCollisions)
					continue;
				Entry e = new Entry();
				e.c = c;
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				e.x0 = lo.x;
				e.y0 = lo.y;
				e.z0 = lo.z;
				e.x1 = hi.x;
				e.y1 = hi.y;
				e.z1 = hi.z;
				e.body = c.attachedRigidbody;
				e.key = (object)e.body ?? (cc != null ? c : null);
				e.dynamic = e.key != null;
				e.index = list.Count;
				list.Add(e);
			}
			return list;
		}

		static bool Moving(Rigidbody r) { return r != null && !r.isKinematic; }

		static void Contacts()
		{
			List<Entry> live = LiveEntries();
			List<Contact> now = new List<Contact>();
			foreach (Entry a in live)
			{
				if (!a.dynamic)
					continue;
				foreach (Entry b in live)
				{
					if (a.x0 > b.x1 || b.x0 > a.x1 || a.y0 > b.y1 || b.y0 > a.y1 || a.z0 > b.z1 || b.z0 > a.z1)
						continue;
					if (b == a || b.dynamic && b.index < a.index || b.key != null && b.key == a.key)
						continue;
					bool trigger = a.c.isTrigger || b.c.isTrigger;
					if (!trigger && !Moving(a.body) && !Moving(b.body))
						continue;
					if (!Collider.Overlap(a.c, b.c))
						continue;
					Collider first = a.c.instanceId < b.c.instanceId ? a.c : b.c;
					Collider second = first == a.c ? b.c : a.c;
					long key = ((long)first.instanceId << 32) | (uint)second.instanceId;
					Contact old;
					if (contacts.TryGetValue(key, out old) && old.trigger != trigger)
					{
						Raise(old, "Exit");
						contacts.Remove(key);
						old = null;
					}
					if (old == null)
					{
						old = new Contact();
						old.a = first;
						old.b = second;
						old.trigger = trigger;
						contacts[key] = old;
						now.Add(old);
						old.step = -stepCount;
					}
					else
					{
						old.step = stepCount;
						now.Add(old);
					}
				}
			}
			foreach (KeyValuePair<long, Contact> pair in new List<KeyValuePair<long, Contact>>(contacts))
				if (Math.Abs(pair.Value.step) != stepCount)
				{
					contacts.Remove(pair.Key);
					Raise(pair.Value, "Exit");
				}
			foreach (Contact c in now)
			{
				bool entered = c.step < 0;
				c.step = stepCount;
				Raise(c, entered ? "Enter" : "Stay");
			}
		}

		/// <summary>Sends one phase of a pair's messages to both sides (and to their rigidbodies' objects).</summary>
		static void Raise(Contact c, string phase)
		{
			if (c.trigger)
			{
				SendToSide(c.a, "OnTrigger" + phase, c.b);
				SendToSide(c.b, "OnTrigger" + phase, c.a);
			}
			else
			{
				SendToSide(c.a, "OnCollision" + phase, MakeCollision(c.a, c.b));
				SendToSide(c.b, "OnCollision" + phase, MakeCollision(c.b, c.a));
			}
		}

		static void SendToSide(Collider side, string message, object arg)
		{
			GameObject go = side.go;
			if (go == null || go.destroyed)
				return;
			Engine.Send(go, message, arg);
			Rigidbody body = side.destroyed ? null : side.attachedRigidbody;
			if (body != null && body.gameObject != go)
				Engine.Send(body.gameObject, message, arg);
		}

		static Collision MakeCollision(Collider self, Collider other)
		{
			Collision col = new Collision();
			col.other = other;
			col.otherBody = other.destroyed ? null : other.attachedRigidbody;
			Rigidbody selfBody = self.destroyed ? null : self.attachedRigidbody;
			Vector3 v1 = selfBody != null ? selfBody.velocity : Vector3.zero;
			Vector3 v2 = col.otherBody != null ? col.otherBody.velocity : Vector3.zero;
			col.relative = v1 - v2;
			return col;
		}
	}
}
