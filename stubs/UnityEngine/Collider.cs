// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider and
// CharacterController (Unity is not on these machines). Each shape knows its place in the world
// (scaled and turned by its transform), its axis-aligned world bounds, its distance to a point, and
// where a ray first meets it. A CharacterController moves as told (no collision response) and
// reports what it ends up touching.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		bool isEnabled = true;
		public bool isTrigger;

		protected Collider() { Physics.Register(this); }

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>The world-space box around the collider.</summary>
		public Bounds bounds { get { return WorldBounds(); } }

		/// <summary>The nearest point where the ray enters the collider within maxDistance; a ray starting inside misses.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !Physics.Live(this))
				return false;
			float t0, t1;
			Bounds b = WorldBounds();
			if (!Slab(ray.origin, ray.direction, b.min, b.max, out t0, out t1) || t1 < 0f || t0 > maxDistance)
				return false;
			float t;
			if (!Cast(ray, out t) || t > maxDistance)
				return false;
			hitInfo.hitCollider = this;
			hitInfo.hitDistance = t;
			hitInfo.hitPoint = ray.GetPoint(t);
			return true;
		}

		[NonSerialized] bool cacheValid;
		[NonSerialized] Vector3 cachePos, cacheScale, cacheKey1, cacheKey2;
		[NonSerialized] Quaternion cacheRot;
		[NonSerialized] Bounds cacheBounds;

		/// <summary>The world bounds, worked out again only when the pose or the shape changed.</summary>
		internal Bounds WorldBounds()
		{
			Transform t = transform;
			Vector3 p = t.position, s = t.lossyScale, k1, k2;
			Quaternion q = t.rotation;
			ShapeKey(out k1, out k2);
			if (!cacheValid || !Same(p, cachePos) || !Same(s, cacheScale) || !Same(k1, cacheKey1) || !Same(k2, cacheKey2)
				|| q.x != cacheRot.x || q.y != cacheRot.y || q.z != cacheRot.z || q.w != cacheRot.w)
			{
				cacheBounds = ComputeBounds(p, q, s);
				cachePos = p;
				cacheScale = s;
				cacheRot = q;
				cacheKey1 = k1;
				cacheKey2 = k2;
				cacheValid = true;
			}
			return cacheBounds;
		}

		static bool Same(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }

		/// <summary>The shape's own settings, packed in two vectors.</summary>
		internal abstract void ShapeKey(out Vector3 k1, out Vector3 k2);
		/// <summary>The world bounds at the given pose.</summary>
		internal abstract Bounds ComputeBounds(Vector3 position, Quaternion rotation, Vector3 scale);
		/// <summary>Signed distance from a world point to the surface (negative inside).</summary>
		internal abstract float Distance(Vector3 p);
		/// <summary>Distance as a function with the pose worked out once, for many points.</summary>
		internal virtual Func<Vector3, float> DistanceField()
		{
			Vector3 a, b;
			float r;
			if (!Round(out a, out b, out r))
				return Distance;
			return p => (p - ClosestOnSegment(a, b, p)).magnitude - r;
		}
		/// <summary>The point of the collider nearest a world point.</summary>
		internal abstract Vector3 Closest(Vector3 p);
		/// <summary>Where the ray enters the shape (not from inside).</summary>
		internal abstract bool Cast(Ray ray, out float t);
		/// <summary>Sphere and capsule shapes: the world segment and radius they sweep around.</summary>
		internal virtual bool Round(out Vector3 a, out Vector3 b, out float r)
		{
			a = b = Vector3.zero;
			r = 0f;
			return false;
		}

		// ---- shared geometry ----

		/// <summary>The world segment and radius of a capsule given in the transform's space.</summary>
		internal void Capsule(Vector3 localCenter, float localRadius, float localHeight, int direction, out Vector3 a, out Vector3 b, out float r)
		{
			Transform t = transform;
			Capsule(t.position, t.rotation, t.lossyScale, localCenter, localRadius, localHeight, direction, out a, out b, out r);
		}
		internal static void Capsule(Vector3 position, Quaternion rot, Vector3 scale, Vector3 localCenter, float localRadius, float localHeight, int direction, out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
			Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			float along = s[direction];
			float across = Math.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
			r = localRadius * across;
			float half = Math.Max(localHeight * along * 0.5f - r, 0f);
			Vector3 c = position + rot * Vector3.Scale(scale, localCenter);
			Vector3 d = rot * axis * half;
			a = c - d;
			b = c + d;
		}

		internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			if (len < 1e-12f)
				return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
		}

		/// <summary>The t in [0,1] where f is least along the segment a-b (f convex along it).</summary>
		internal static float MinAlong(Vector3 a, Vector3 b, Func<Vector3, float> f, out float t)
		{
			t = 0f;
			if ((b - a).sqrMagnitude < 1e-12f)
				return f(a);
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 30; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (f(Vector3.LerpUnclamped(a, b, m1)) <= f(Vector3.LerpUnclamped(a, b, m2)))
					hi = m2;
				else
					lo = m1;
			}
			t = (lo + hi) * 0.5f;
			return f(Vector3.LerpUnclamped(a, b, t));
		}

		/// <summary>Whether two colliders touch or overlap (boxes as their world bounds).</summary>
		internal static bool Overlap(Collider x, Collider y)
		{
			Vector3 a, b;
			float r, t;
			if (x.Round(out a, out b, out r))
				return MinAlong(a, b, y.DistanceField(), out t) <= r + 1e-4f;
			if (y.Round(out a, out b, out r))
				return MinAlong(a, b, x.DistanceField(), out t) <= r + 1e-4f;
			return x.WorldBounds().Intersects(y.WorldBounds());
		}

		/// <summary>Where a ray crosses a box of the given min and max; false if it does not.</summary>
		internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t0, out float t1)
		{
			t0 = float.NegativeInfinity;
			t1 = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i])
						return false;
					continue;
				}
				float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
				if (a > b)
				{
					float s = a;
					a = b;
					b = s;
				}
				if (a > t0)
					t0 = a;
				t1 = Math.Min(t1, b);
			}
			return t0 <= t1;
		}

		/// <summary>Ray against a round shape by stepping the distance to its surface (convex, so it lands on the first hit).</summary>
		internal bool MarchRound(Ray ray, out float t)
		{
			t = 0f;
			if (Distance(ray.origin) < 0f)
				return false;
			float t0, t1;
			Bounds box = WorldBounds();
			if (!Slab(ray.origin, ray.direction, box.min, box.max, out t0, out t1) || t1 < 0f)
				return false;
			t = Math.Max(t0, 0f);
			for (int i = 0; i < 500 && t <= t1 + 1e-4f; i++)
			{
				Vector3 p = ray.GetPoint(t);
				float d = Distance(p);
				if (d < 1e-5f)
					return true;
				t += d;
			}
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		void World(out Vector3 c, out Quaternion rot, out Vector3 half)
		{
			Transform t = transform;
			rot = t.rotation;
			World(t.position, rot, t.lossyScale, out c, out half);
		}
		void World(Vector3 position, Quaternion rot, Vector3 scale, out Vector3 c, out Vector3 half)
		{
			c = position + rot * Vector3.Scale(scale, center);
			Vector3 s = Vector3.Scale(size, scale) * 0.5f;
			half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}

		internal override void ShapeKey(out Vector3 k1, out Vector3 k2)
		{
			k1 = center;
			k2 = size;
		}

		internal override Bounds ComputeBounds(Vector3 position, Quaternion rot, Vector3 scale)
		{
			Vector3 c, h;
			World(position, rot, scale, out c, out h);
			Vector3 x = rot * Vector3.right, y = rot * Vector3.up, z = rot * Vector3.forward;
			Vector3 e = new Vector3(
				Math.Abs(x.x) * h.x + Math.Abs(y.x) * h.y + Math.Abs(z.x) * h.z,
				Math.Abs(x.y) * h.x + Math.Abs(y.y) * h.y + Math.Abs(z.y) * h.z,
				Math.Abs(x.z) * h.x + Math.Abs(y.z) * h.y + Math.Abs(z.z) * h.z);
			return new Bounds(c, e * 2f);
		}

		internal override float Distance(Vector3 p) { return DistanceField()(p); }

		internal override Func<Vector3, float> DistanceField()
		{
			Vector3 c, h;
			Quaternion rot;
			World(out c, out rot, out h);
			Quaternion inv = Quaternion.Inverse(rot);
			return p =>
			{
				Vector3 q = inv * (p - c);
				Vector3 d = new Vector3(Math.Abs(q.x) - h.x, Math.Abs(q.y) - h.y, Math.Abs(q.z) - h.z);
				float outside = Vector3.Max(d, Vector3.zero).magnitude;
				float inside = Math.Min(Math.Max(d.x, Math.Max(d.y, d.z)), 0f);
				return outside + inside;
			};
		}

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c, h;
			Quaternion rot;
			World(out c, out rot, out h);
			Vector3 q = Quaternion.Inverse(rot) * (p - c);
			q = new Vector3(Mathf.Clamp(q.x, -h.x, h.x), Mathf.Clamp(q.y, -h.y, h.y), Mathf.Clamp(q.z, -h.z, h.z));
			return c + rot * q;
		}

		internal override bool Cast(Ray ray, out float t)
		{
			Vector3 c, h;
			Quaternion rot;
			World(out c, out rot, out h);
			Quaternion inv = Quaternion.Inverse(rot);
			Vector3 o = inv * (ray.origin - c), d = inv * ray.direction;
			float t1;
			if (!Slab(o, d, -h, h, out t, out t1) || t < 0f)
				return false;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Round(out Vector3 a, out Vector3 b, out float r)
		{
			Transform t = transform;
			World(t.position, t.rotation, t.lossyScale, out a, out r);
			b = a;
			return true;
		}

		void World(Vector3 position, Quaternion rot, Vector3 s, out Vector3 c, out float r)
		{
			r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			c = position + rot * Vector3.Scale(s, center);
		}

		internal override void ShapeKey(out Vector3 k1, out Vector3 k2)
		{
			k1 = center;
			k2 = new Vector3(radius, 0f, 0f);
		}

		internal override Bounds ComputeBounds(Vector3 position, Quaternion rot, Vector3 scale)
		{
			Vector3 c;
			float r;
			World(position, rot, scale, out c, out r);
			return new Bounds(c, Vector3.one * 2f * r);
		}

		internal override float Distance(Vector3 p)
		{
			Vector3 a, b;
			float r;
			Round(out a, out b, out r);
			return (p - a).magnitude - r;
		}

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 a, b;
			float r;
			Round(out a, out b, out r);
			Vector3 d = p - a;
			return d.magnitude <= r ? p : a + d.normalized * r;
		}

		internal override bool Cast(Ray ray, out float t)
		{
			Vector3 c, b;
			float r;
			Round(out c, out b, out r);
			t = 0f;
			Vector3 oc = ray.origin - c;
			float half = Vector3.Dot(oc, ray.direction);
			float rest = oc.sqrMagnitude - r * r;
			float disc = half * half - rest;
			if (rest < 0f || disc < 0f)
				return false;
			t = -half - (float)Math.Sqrt(disc);
			if (t < 0f)
				return false;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>The axis the capsule lies along: 0 = X, 1 = Y, 2 = Z.</summary>
		public int direction = 1;

		internal override bool Round(out Vector3 a, out Vector3 b, out float r)
		{
			Capsule(center, radius, height, direction, out a, out b, out r);
			return true;
		}

		internal override void ShapeKey(out Vector3 k1, out Vector3 k2)
		{
			k1 = center;
			k2 = new Vector3(radius, height, direction);
		}

		internal override Bounds ComputeBounds(Vector3 position, Quaternion rot, Vector3 scale)
		{
			Vector3 a, b;
			float r;
			Capsule(position, rot, scale, center, radius, height, direction, out a, out b, out r);
			return RoundBounds(a, b, r);
		}

		internal override float Distance(Vector3 p) { return RoundDistance(this, p); }
		internal override Vector3 Closest(Vector3 p) { return RoundClosest(this, p); }
		internal override bool Cast(Ray ray, out float t) { return MarchRound(ray, out t); }

		internal static Bounds RoundBounds(Vector3 a, Vector3 b, float r)
		{
			Bounds box = new Bounds();
			box.SetMinMax(Vector3.Min(a, b) - Vector3.one * r, Vector3.Max(a, b) + Vector3.one * r);
			return box;
		}

		internal static float RoundDistance(Collider c, Vector3 p)
		{
			Vector3 a, b;
			float r;
			c.Round(out a, out b, out r);
			return (p - ClosestOnSegment(a, b, p)).magnitude - r;
		}

		internal static Vector3 RoundClosest(Collider c, Vector3 p)
		{
			Vector3 a, b;
			float r;
			c.Round(out a, out b, out r);
			Vector3 s = ClosestOnSegment(a, b, p);
			Vector3 d = p - s;
			return d.magnitude <= r ? p : s + d.normalized * r;
		}
	}

	/// <summary>
	/// An upright capsule moved by Move: it goes where it is told (no collision response), keeps the
	/// last move's velocity, and tells its own object, through OnControllerColliderHit, about every
	/// solid collider of another object (and of another body) it ends up touching. It stands on the
	/// ground when a solid collider lies just under it.
	/// </summary>
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>When false, other bodies and triggers do not meet this controller (its own Move still reports hits).</summary>
		public bool detectCollisions = true;
		[NonSerialized] Vector3 lastVelocity;
		[NonSerialized] bool grounded;

		public Vector3 velocity { get { return lastVelocity; } }
		public bool isGrounded { get { return grounded; } }

		internal override bool Round(out Vector3 a, out Vector3 b, out float r)
		{
			Capsule(center, radius, height, 1, out a, out b, out r);
			return true;
		}

		internal override void ShapeKey(out Vector3 k1, out Vector3 k2)
		{
			k1 = center;
			k2 = new Vector3(radius, height, 1f);
		}

		internal override Bounds ComputeBounds(Vector3 position, Quaternion rot, Vector3 scale)
		{
			Vector3 a, b;
			float r;
			Capsule(position, rot, scale, center, radius, height, 1, out a, out b, out r);
			return CapsuleCollider.RoundBounds(a, b, r);
		}
		internal override float Distance(Vector3 p) { return CapsuleCollider.RoundDistance(this, p); }
		internal override Vector3 Closest(Vector3 p) { return CapsuleCollider.RoundClosest(this, p); }
		internal override bool Cast(Ray ray, out float t) { return MarchRound(ray, out t); }

		/// <summary>Moves by motion, then sends OnControllerColliderHit for each solid collider touched.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || !Physics.Live(this))
				return CollisionFlags.None;
			transform.position += motion;
			lastVelocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			grounded = false;
			CollisionFlags flags = CollisionFlags.None;
			Vector3 a, b;
			float r;
			Round(out a, out b, out r);
			Vector3 down = Vector3.down * 0.05f;
			Rigidbody own = attachedRigidbody;
			Bounds mine = WorldBounds();
			Bounds probe = mine;
			probe.SetMinMax(mine.min + down, mine.max);
			foreach (Collider c in Physics.Near(probe))
			{
				if (c.go == go || c.isTrigger || !c.enabled || !Physics.Live(c))
					continue;
				if (own != null && c.attachedRigidbody == own)
					continue;
				float t;
				Func<Vector3, float> field = c.DistanceField();
				if (c.bounds.max.y <= (a.y + b.y) * 0.5f && MinAlong(a + down, b + down, field, out t) <= r + 1e-4f)
					grounded = true;
				if (MinAlong(a, b, field, out t) > r + 1e-4f)
					continue;
				Vector3 s = Vector3.LerpUnclamped(a, b, t);
				Vector3 point = c.Closest(s);
				Vector3 normal = (s - point).normalized;
				if (normal == Vector3.zero)
					normal = -motion.normalized;
				flags |= normal.y > 0.5f ? CollisionFlags.Below : normal.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
				ControllerColliderHit hit = new ControllerColliderHit();
				hit.other = c;
				Engine.Send(gameObject, "OnControllerColliderHit", hit);
				if (destroyed || !Physics.Live(this))
					break;
			}
			if (grounded)
				flags |= CollisionFlags.Below;
			grounded |= (flags & CollisionFlags.Below) != 0;
			return flags;
		}
	}
}
