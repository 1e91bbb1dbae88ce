using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Physics-driven mover: FixedUpdate turns and pushes the rigidbody toward Destination while the
/// performTurn and performMove flags are set; the coroutines below only set those flags and
/// Destination.
/// </summary>
public class RBCharacterMotor : MonoBehaviour {
	
	internal CapsuleCollider cc;
	
	private Vector3 _destination;
	public bool performTurn;	// turns on function from update
	public bool performMove;	// turns on function from update
	public bool ReachedDest;	// true if obj has reached dest yet
	public bool headingToward;
	public float heading;
	
	public float Speed = 2.0f; // target velocity(speed)
	public float TurnSpeed = 6.0f; // speed the character turns to face direction of travel

	
	#region caching

	protected void Awake () {
		cc = GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
	}
	#endregion caching

	#region properties
	
	// Destination
	// sets the _destination for other functions to work with
	public Vector3 Destination 
	{
	    get {
	    	return _destination;
	    }
	    set { 
	    	// Clears the facing flag so the next FixedUpdate re-measures heading against the new
	    	// point before anything trusts it.
	    	headingToward = false;
			_destination = value; 
	    }
	}

	#endregion properties
	#region messages
	
	void FixedUpdate ()  {
		// Cosine between forward and the direction to Destination: 1 means facing it, 0 means at a
		// right angle, negative means facing away.
		heading = Vector3.Dot(transform.forward.normalized, (Destination-transform.position).normalized);
		// 0.98 is roughly an 11 degree cone; inside it the turn stops and the mover counts as
		// facing the target.
		if(heading < .98){
			headingToward = false;
		} else {
			headingToward = true;
		}
		
		if(!headingToward && performTurn){
			
			
			// Skips turning when almost on the point, since the direction vector would be near
			// zero and LookRotation would have nothing to face.
			if(!((Destination - transform.position).magnitude < 0.01f)){
				Vector3 desiredFacing	= (Destination - transform.position).normalized;
				Quaternion desRotation		= Quaternion.LookRotation( desiredFacing );
				Quaternion newRotation	= Quaternion.Slerp( transform.rotation, desRotation, Time.deltaTime * TurnSpeed );
				rigidbody.MoveRotation(newRotation);
			}
		}
		
		if (performMove){
			float slowingDistance = 1.2f;
			float currentDistance = Vector3.Distance(transform.position, Destination);
			// Full speed beyond 1.2 capsule radii, eased speed between 1.0 and 1.2 radii, and
			// arrival at one radius or closer.
			if( currentDistance > cc.radius * slowingDistance)  {
				 // pull the sem towards the object if out of stopping distance
				 ReachedDest = false;
				 Move( transform.forward * Speed * Time.deltaTime );
			} else if ( currentDistance > cc.radius ) {
				 ReachedDest = false;
				// slow down the closer it gets to the target distance
				float slowPercent = Mathf.InverseLerp( cc.radius, cc.radius * slowingDistance, currentDistance );
				// lower inside value to increase rate of slow down
				float newSpeed = Mathf.SmoothStep( Speed/3.0f, Speed, slowPercent );
				// move the object
				Move( transform.forward * newSpeed * Time.deltaTime );
			} else {
				ReachedDest = true;
			}
		}
	}
	
	void Move(Vector3 motion){
		// The motion for this step, as a velocity, is scaled by heading, so the mover does not push
		// while facing away (heading at or below 0) and reaches the asked speed only when facing
		// the target.
		Vector3 targetVelocity	= motion / Time.deltaTime * Mathf.Clamp01(heading);
		Vector3 velocity		= rigidbody.velocity;
		Vector3 velocityChange	= targetVelocity - velocity;
		// Zeroing the vertical change leaves gravity and jumps to the physics engine.
		velocityChange.y 		= 0;
		rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);

	}
	
	#endregion messages
	#region help functions
	
	public void Stop() {
		performTurn = false;
		performMove = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		// Also ends any running GoTo, Turn or Waypath coroutine, so callers waiting on one of them
		// will not resume.
		StopAllCoroutines();
	}
	
	#endregion help functions
	#region coroutines
	
	internal IEnumerator GoToDest (  Vector3 targetDest ) {
		
		
		Destination = targetDest;
		performTurn = true;
		performMove = true;
		
		float dist = Vector3.Distance(Destination, transform.position);
		
		// Same one-radius arrival threshold FixedUpdate uses, so the loop ends when FixedUpdate
		// sets ReachedDest.
		while (dist > cc.radius) {
				dist = Vector3.Distance(Destination, transform.position);
				yield return false;
			}
		performMove = false;
		yield break;
	}
	internal IEnumerator GoToTransform( Transform tx ) {
		performMove = true;
		performTurn = true;
		
		// The assignment ties performMove to the target still existing: the loop runs until the
		// transform is destroyed, so only Stop or a destroyed target ends this coroutine.
		while ((performMove = (true && tx != null))){
			if(tx != null ) { Destination = tx.position; }
			yield return false;
		}
		yield break;
	}
	// same as  goToDest but just turns and does not move
	internal IEnumerator TurnToDest ( Vector3 targetDest ) {
		Destination = targetDest;
		performMove = false;
		performTurn = true;
		
		// Waits for FixedUpdate to set headingToward, or ends at once when the target is under the
		// turn cutoff distance, where there is nothing to face; it never ends if turning is off.
		while (!headingToward && (Destination - transform.position).magnitude >= 0.01f) {
			yield return 0;
		}
		yield break;
	}
	internal IEnumerator FollowWaypath(Waypoint wp) {
		Waypoint currentTarget = wp;
		Debug.Log("Waypath Head: " + wp.gameObject.name);
		while(currentTarget != null && enabled) {
			Debug.Log("Going to " + currentTarget.gameObject.name);
			yield return StartCoroutine(GoToDest(currentTarget.transform.position));
			Debug.Log("After going to Going to " + currentTarget.gameObject.name);
			
			// Setting the next point right away stops the previous point's ReachedDest from
			// carrying over to the next leg.
			currentTarget = currentTarget.NextWaypoint;
			if(currentTarget != null) {
				Debug.Log("Hacking reachedDest");
				Destination = currentTarget.transform.position;
				ReachedDest = false;
			}
		}
	}
	
	#endregion coroutines
}
