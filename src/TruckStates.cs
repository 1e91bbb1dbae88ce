/*
 * Chooses the truck body's animation with a coroutine state machine. Each state method crossfades
 * its clip and polls loco.velocity every frame until it changes state. NextState then starts the
 * method named after the new state. A turn begins when sideways speed passes
 * StateChangeVelocityThresh and ends in a recover state. That state returns to Rolling once its
 * clip has played through, or flips into the opposite turn.
 */
using UnityEngine;
using System.Collections;

public class TruckStates : MonoBehaviour {	
	public enum State {
	    Idle,
	    Rolling,
	    TurnLeft,
	    TurnLeftRecover,
	    TurnRight,
	    TurnRightRecover
	}

	public Animation anim;
	public TruckLocomotion loco;
	public State state;
	public float StateChangeVelocityThresh = 0.1f;
	
	void Start(){
		// The entry state is whatever value state holds at Start.
		NextState();
	}
			
	IEnumerator IdleState(){
		anim.Stop();
		while(state==State.Idle){
			// Reads loco.velocity, the truck's world velocity as of its last Update.
			if(loco.velocity.z>0f){ state = State.Rolling; }
			yield return 0;
		}
		NextState();
	}

	IEnumerator RollingState() {
		anim.CrossFade("Rolling", 0.25f);
		while(state == State.Rolling){
			if(loco.velocity.x>StateChangeVelocityThresh){ state = State.TurnRight; }
			else if(loco.velocity.x<-StateChangeVelocityThresh){ state = State.TurnLeft; }
			yield return 0;
		}
		NextState();
	}

	IEnumerator TurnLeftState(){
		anim.CrossFade("LeftTurnA",0.15f);
		while(state == State.TurnLeft){
			// With the default 0.1 threshold, a left turn starts below -0.1 x velocity and
			// recovers once x velocity rises above -0.1.
			if(loco.velocity.x>-StateChangeVelocityThresh){ state = State.TurnLeftRecover; }
			yield return 0;
		}
		NextState();
	}

	IEnumerator TurnLeftRecoverState() {
		anim.CrossFade("LeftTurnRecover", 0.25f);
		AnimationState animState = anim["LeftTurnRecover"];
		while(state == State.TurnLeftRecover){
			if(loco.velocity.x>StateChangeVelocityThresh){ state = State.TurnRight; }
			else if(animState.time >= animState.length){ state = State.Rolling; }
			yield return 0;
		}
		NextState();
	}

	IEnumerator TurnRightState(){
		anim.CrossFade("RightTurnA",0.15f);
		while(state == State.TurnRight){
			if(loco.velocity.x<StateChangeVelocityThresh){ state = State.TurnRightRecover; }
			yield return 0;
		}
		NextState();
	}

	IEnumerator TurnRightRecoverState() {
		anim.CrossFade("RightTurnRecover", 0.25f);
		AnimationState animState = anim["RightTurnRecover"];
		while(state == State.TurnRightRecover) {
			if(loco.velocity.x<-StateChangeVelocityThresh){ state = State.TurnLeft; }
			else if(animState.time >= animState.length){ state = State.Rolling; }
			yield return 0;
		}
		NextState();
	}
	
	#region base routines
	void NextState()
	{
	    // enable this one
	    string methodName = state.ToString() + "State";
	    // The target must be a non-public instance method named after the state plus State, e.g.
	    // TurnLeft gives TurnLeftState. An enum member without such a method makes GetMethod
	    // return null and the Invoke call fail.
	    System.Reflection.MethodInfo info = GetType().GetMethod(methodName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
	    StartCoroutine((IEnumerator)info.Invoke(this, null));

	}
	#endregion
}
