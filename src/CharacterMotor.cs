using UnityEngine;
using System.Collections;

/// <summary>
/// CharacterController-driven mover, the kinematic sibling of RBCharacterMotor: each Update turns
/// toward Destination while performTurn is set and walks there with cc.Move while performMove is
/// set, flat on y, until it is within StopDistance. The coroutines below only set Destination and
/// the flags; they run on whoever starts them, so Stop does not end them.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour {

	internal CharacterController cc;

	private Vector3 _destination;
	public bool performTurn;	// turns toward Destination from Update
	public bool performMove;	// walks toward Destination from Update
	public bool reachedDest;	// true while within StopDistance of Destination
	public bool following;		// true while following a moving object, whose position keeps changing

	public float Speed = 2.0f;			// walking speed in units per second
	public float TurnSpeed = 6.0f;		// how fast the character turns to face where it goes
	public float StopDistance = 0.2f;	// flat distance from Destination that counts as arrived

	#region caching

	void Awake()
	{
		cc = GetComponent<CharacterController>();
		// Starts out standing where it is, so nothing walks off before it is given a destination.
		_destination = transform.position;
		reachedDest = true;
	}
	#endregion caching

	#region properties

	// Destination
	// the point the motor turns and walks toward
	public Vector3 Destination
	{
		get {
			return _destination;
		}
		set {
			_destination = value;
			// Measured at once, so a new far point clears reachedDest before anyone polls it, and
			// setting the current position keeps it set.
			reachedDest = HasReached(value);
		}
	}

	#endregion properties
	#region messages

	void Update()
	{
		Vector3 toDest = Destination - transform.position;
		toDest.y = 0f;
		float distance = toDest.magnitude;
		// Recomputed every frame whatever the flags are, so reachedDest always speaks of the
		// current Destination.
		reachedDest = distance <= StopDistance;

		// No turning once arrived: the direction to a point that close is meaningless.
		if(performTurn && !reachedDest)
		{
			Quaternion desRotation = Quaternion.LookRotation(toDest);
			transform.rotation = Quaternion.Slerp(transform.rotation, desRotation, Time.deltaTime * TurnSpeed);
		}

		Vector3 motion = Vector3.zero;
		if(performMove && !reachedDest)
		{
			// The step is capped at the distance left, so the character never overshoots.
			motion = toDest.normalized * Mathf.Min(Speed * Time.deltaTime, distance);
		}
		// Moving by zero while standing keeps the controller's velocity at zero for the camera and
		// footsteps.
		if(cc != null && cc.enabled)
		{
			cc.Move(motion);
		}
	}

	#endregion messages
	#region help functions

	/// <summary>
	/// True when the character stands within StopDistance of point, measured flat.
	/// </summary>
	internal bool HasReached(Vector3 point)
	{
		Vector3 offset = point - transform.position;
		offset.y = 0f;
		return offset.magnitude <= StopDistance;
	}

	public void Stop()
	{
		performTurn = false;
		performMove = false;
		following = false;
	}

	#endregion help functions
	#region coroutines

	/// <summary>
	/// Walks to targetDest and ends on arrival. Anyone else moving Destination away in between
	/// (the player's idle state resets it to where he stands) is undone, so the walk always
	/// finishes at targetDest.
	/// </summary>
	internal IEnumerator GoToDest(Vector3 targetDest)
	{
		Destination = targetDest;
		while(!HasReached(targetDest))
		{
			if(Destination != targetDest)
			{
				Destination = targetDest;
			}
			performTurn = true;
			performMove = true;
			yield return null;
		}
		performMove = false;
	}

	/// <summary>
	/// Keeps walking after go for as long as it exists, with following set so the walk does not
	/// count as finished when the character catches up.
	/// </summary>
	internal IEnumerator GoToTransform(GameObject go)
	{
		while(go != null)
		{
			Destination = go.transform.position;
			following = true;
			performTurn = true;
			performMove = true;
			yield return null;
		}
		following = false;
	}

	/// <summary>
	/// Walks the waypath wp, wp.NextWaypoint and so on, and ends at the last point.
	/// </summary>
	public IEnumerator FollowWaypath(Waypoint wp)
	{
		Waypoint currentTarget = wp;
		while(currentTarget != null)
		{
			// Each leg is stepped here instead of being started as a coroutine, so the whole path
			// runs on whoever started it.
			IEnumerator leg = GoToDest(currentTarget.transform.position);
			while(leg.MoveNext())
			{
				yield return leg.Current;
			}
			currentTarget = currentTarget.NextWaypoint;
		}
	}

	#endregion coroutines
}
