// Stand-in for UnityEngine.Rigidbody, ConfigurableJoint, JointDrive, JointDriveMode,
// SoftJointLimit and ConfigurableJointMotion (Unity is not on these machines). A plain body: forces
// change its velocity at once, each fixed step moves it by its velocity and turns it by its angular
// velocity (no gravity; drag damps). A ConfigurableJoint's drives are springs that pull its body
// toward the joint's targets each fixed step.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		/// <summary>Share of the velocity lost per second.</summary>
		public float drag;
		/// <summary>Share of the angular velocity lost per second.</summary>
		public float angularDrag = 0.05f;
		public bool isKinematic;
		[NonSerialized] Vector3 linear, angular;

		public Rigidbody() { Physics.Register(this); }

		public Vector3 velocity { get { return linear; } set { linear = value; } }
		/// <summary>Radians per second about each world axis.</summary>
		public Vector3 angularVelocity { get { return angular; } set { angular = value; } }

		/// <summary>The velocity change a force brings in one fixed step, by mode (a kinematic body takes none).</summary>
		Vector3 Change(Vector3 force, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: return force * dt / m;
				case ForceMode.Acceleration: return force * dt;
				case ForceMode.Impulse: return force / m;
				default: return force;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
				linear += Change(force, mode);
		}
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
		/// <summary>Turns as a force moves, with the mass standing for the inertia.</summary>
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (!isKinematic)
				angular += Change(torque, mode);
		}

		/// <summary>
		/// Pushes the body away from position, the force falling off to nothing at radius (a radius
		/// of 0 pushes fully at any distance); upwardsModifier lowers the point the push comes from.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = transform.position - from;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius)
				return;
			float share = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 1e-5f ? d / dist : Vector3.up) * explosionForce * share, mode);
		}

		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }

		/// <summary>One fixed step of a non-kinematic body: drag, then move and turn.</summary>
		internal void Integrate(float dt)
		{
			linear *= Mathf.Clamp01(1f - drag * dt);
			angular *= Mathf.Clamp01(1f - angularDrag * dt);
			transform.position += linear * dt;
			float rate = angular.magnitude;
			if (rate > 1e-6f)
				transform.rotation = Quaternion.AngleAxis(rate * dt * Mathf.Rad2Deg, angular / rate) * transform.rotation;
		}
	}

	public enum JointDriveMode { None = 0, Position = 1, Velocity = 2, PositionAndVelocity = 3 }
	public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

	public struct JointDrive
	{
		public JointDriveMode mode;
		public float positionSpring;
		public float positionDamper;
		public float maximumForce;

		/// <summary>
		/// The drive's force on one axis: the spring pulls by the position error, the damper brings
		/// the velocity to the target one (Velocity modes) or to rest (Position mode). The damper is
		/// capped so that one step never overshoots the target velocity.
		/// </summary>
		internal float Force(float positionError, float targetVelocity, float velocity, float mass, float dt)
		{
			float damper = Math.Min(positionDamper, mass / dt);
			float f;
			switch (mode)
			{
				case JointDriveMode.Position: f = positionSpring * positionError - damper * velocity; break;
				case JointDriveMode.Velocity: f = damper * (targetVelocity - velocity); break;
				case JointDriveMode.PositionAndVelocity: f = positionSpring * positionError + damper * (targetVelocity - velocity); break;
				default: return 0f;
			}
			return Mathf.Clamp(f, -maximumForce, maximumForce);
		}
	}

	public struct SoftJointLimit
	{
		/// <summary>Degrees for an angular limit.</summary>
		public float limit;
	}

	/// <summary>
	/// Plain model of the drives, as the truck uses them. The joint holds its body (the Rigidbody on
	/// its object) to the world where it stood at the first fixed step. Each fixed step, for a
	/// non-kinematic body, every drive works along the body's own axes (x/y/z drives on its right,
	/// up and forward; angularXDrive about its right axis, angularYZDrive about its up and forward
	/// axes):
	/// - targetPosition is the world point the linear drives pull the body toward (TruckLocomotion
	///   gives its steering target's position);
	/// - targetVelocity is the velocity along the body's axes the drives hold it to, with Unity's
	///   sign: the body is driven at minus targetVelocity (so TruckLocomotion's (0,0,-speed) rolls
	///   the truck forward at speed);
	/// - targetRotation is the turn away from the starting rotation, also with Unity's sign: the
	///   body is turned toward start * Inverse(targetRotation) (TruckLocomotion's negative yaw for a
	///   target on the right turns the truck right);
	/// - force and torque are divided by the body's mass (the mass stands for the inertia too).
	/// With angularYMotion Limited, the body's yaw away from the starting rotation stays within
	/// angularYLimit.limit degrees. Destroying the joint ends all of this.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class ConfigurableJoint : Component
	{
		public Vector3 targetPosition;
		public Vector3 targetVelocity;
		public Quaternion targetRotation = Quaternion.identity;
		public JointDrive xDrive = Default();
		public JointDrive yDrive = Default();
		public JointDrive zDrive = Default();
		public JointDrive angularXDrive = Default();
		public JointDrive angularYZDrive = Default();
		public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
		public SoftJointLimit angularYLimit;
		[NonSerialized] bool anchored;
		[NonSerialized] Quaternion startRotation;

		public ConfigurableJoint() { Physics.Register(this); }

		static JointDrive Default()
		{
			JointDrive d = new JointDrive();
			d.mode = JointDriveMode.Position;
			d.maximumForce = float.MaxValue;
			return d;
		}

		Rigidbody Body()
		{
			if (!anchored)
			{
				anchored = true;
				startRotation = transform.rotation;
			}
			Rigidbody body = GetComponent<Rigidbody>();
			return body != null && !body.isKinematic ? body : null;
		}

		/// <summary>Applies the drives to the body's velocity and angular velocity for one fixed step.</summary>
		internal void Drive(float dt)
		{
			Rigidbody body = Body();
			if (body == null)
				return;
			float m = body.mass > 0f ? body.mass : 1f;
			Quaternion rot = transform.rotation, inv = Quaternion.Inverse(rot);

			Vector3 error = inv * (targetPosition - transform.position);
			Vector3 v = inv * body.velocity;
			Vector3 f = new Vector3(
				xDrive.Force(error.x, -targetVelocity.x, v.x, m, dt),
				yDrive.Force(error.y, -targetVelocity.y, v.y, m, dt),
				zDrive.Force(error.z, -targetVelocity.z, v.z, m, dt));
			body.velocity += rot * f * (dt / m);

			Quaternion goal = startRotation * Quaternion.Inverse(targetRotation);
			Quaternion turn = goal * inv;
			if (turn.w < 0f)
				turn = new Quaternion(-turn.x, -turn.y, -turn.z, -turn.w);
			float angle = 2f * (float)Math.Acos(Mathf.Clamp(turn.w, -1f, 1f));
			Vector3 axis = new Vector3(turn.x, turn.y, turn.z);
			Vector3 angleError = axis.magnitude > 1e-7f ? inv * (axis.normalized * angle) : Vector3.zero;
			Vector3 w = inv * body.angularVelocity;
			Vector3 torque = new Vector3(
				angularXDrive.Force(angleError.x, 0f, w.x, m, dt),
				angularYZDrive.Force(angleError.y, 0f, w.y, m, dt),
				angularYZDrive.Force(angleError.z, 0f, w.z, m, dt));
			body.angularVelocity += rot * torque * (dt / m);
		}

		/// <summary>Keeps the yaw within the angular Y limit after the body moved.</summary>
		internal void Limit()
		{
			Rigidbody body = Body();
			if (body == null || angularYMotion == ConfigurableJointMotion.Free)
				return;
			float max = angularYMotion == ConfigurableJointMotion.Locked ? 0f : angularYLimit.limit;
			Quaternion rel = Quaternion.Inverse(startRotation) * transform.rotation;
			Vector3 e = rel.eulerAngles;
			float yaw = Mathf.DeltaAngle(0f, e.y);
			if (Math.Abs(yaw) <= max)
				return;
			e.y = Math.Sign(yaw) * max;
			transform.rotation = startRotation * Quaternion.Euler(e);
			Vector3 w = Quaternion.Inverse(transform.rotation) * body.angularVelocity;
			if (w.y * yaw > 0f)
				w.y = 0f;
			body.angularVelocity = transform.rotation * w;
		}
	}
}
