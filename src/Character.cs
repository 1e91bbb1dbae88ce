using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the player, the NPCs and the zombies: finds the character's animation, awareness,
/// controller and motor in Awake (subclasses declare their own Start or OnEnable, which already
/// use them), and offers the walking and turning coroutines that scripted scenes start on any
/// character.
/// </summary>
public class Character : MonoBehaviour {

	public string CharacterName = "";	// shown as the speaker's name in dialogs
	public bool verbose;

	internal Animation anim;
	internal Awareness awareness;
	internal CharacterController cc;
	internal CharacterMotor motor;

	// A turn counts as done once the character faces the target within this many degrees.
	const float FacingAngle = 1.0f;

	#region caching

	void Awake()
	{
		if(CharacterName == null)
		{
			CharacterName = string.Empty;
		}
		// The model and the awareness trigger usually sit on child objects.
		anim = GetComponentInChildren<Animation>();
		awareness = GetComponentInChildren<Awareness>();

		motor = GetComponent<CharacterMotor>();
		if(motor == null)
		{
			// The motor requires a CharacterController, so adding it also adds one if missing.
			motor = gameObject.AddComponent<CharacterMotor>();
		}
		cc = GetComponent<CharacterController>();
	}
	#endregion caching

	#region properties

	// Destination
	// where the motor walks to; setting a new point clears motor.reachedDest at once
	public Vector3 Destination
	{
		get {
			return motor.Destination;
		}
		set {
			motor.Destination = value;
		}
	}

	#endregion properties
	#region help functions

	/// <summary>
	/// Snaps the character to face Destination, turning about y only.
	/// </summary>
	public void TurnInstantly()
	{
		Vector3 direction = Destination - transform.position;
		direction.y = 0f;
		if(direction.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(direction);
		}
	}

	/// <summary>
	/// Turns one frame's worth toward point at the motor's TurnSpeed, about y only. Returns true
	/// once facing it (a point right underfoot counts as faced).
	/// </summary>
	bool TurnStep(Vector3 point)
	{
		Vector3 direction = point - transform.position;
		direction.y = 0f;
		if(direction.sqrMagnitude < 0.0001f)
		{
			return true;
		}
		Quaternion desRotation = Quaternion.LookRotation(direction);
		if(motor.TurnSpeed <= 0f || Quaternion.Angle(transform.rotation, desRotation) <= FacingAngle)
		{
			transform.rotation = desRotation;
			return true;
		}
		transform.rotation = Quaternion.Slerp(transform.rotation, desRotation, Time.deltaTime * motor.TurnSpeed);
		return false;
	}

	#endregion help functions
	#region coroutines

	/// <summary>
	/// Turns toward point and ends when facing it.
	/// </summary>
	public IEnumerator TurnTo(Vector3 point)
	{
		while(!TurnStep(point))
		{
			yield return null;
		}
	}

	/// <summary>
	/// Turns toward target, following it if it moves, and ends when facing it or when it is gone.
	/// </summary>
	public IEnumerator TurnTo(Transform target)
	{
		while(target != null && !TurnStep(target.position))
		{
			yield return null;
		}
	}

	public IEnumerator TurnTo(GameObject target)
	{
		return TurnTo(target != null ? target.transform : null);
	}

	public IEnumerator TurnTo(Component target)
	{
		return TurnTo(target != null ? target.transform : null);
	}

	/// <summary>
	/// Walks to wp and ends on arrival.
	/// </summary>
	public IEnumerator GoTo(Waypoint wp)
	{
		if(wp == null)
		{
			yield break;
		}
		IEnumerator walk = motor.GoToDest(wp.transform.position);
		while(walk.MoveNext())
		{
			yield return walk.Current;
		}
	}

	/// <summary>
	/// Walks the waypath starting at wp through each NextWaypoint and ends at the last one.
	/// </summary>
	public IEnumerator Follow(Waypoint wp)
	{
		return motor.FollowWaypath(wp);
	}

	/// <summary>
	/// Keeps following target wherever it goes; ends only when the object is gone.
	/// </summary>
	public IEnumerator Follow(GameObject target)
	{
		return motor.GoToTransform(target);
	}

	#endregion coroutines
}
