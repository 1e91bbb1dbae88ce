/*
 * Keeps a character idling: a random generator seeded from its start position drives a loop that
 * turns toward a random nearby point, then waits one to three seconds.
 */
using UnityEngine;
using System.Collections;

public class ReaganSS : Character
{
	UnityRandom rand;
	
	public enum State{
		Idle,
	}
	
	public State state = State.Idle;

	// Use this for initialization
	void Start ()
	{
		rand = new UnityRandom(transform.position.GetHashCode());
		NextState();
	}
	
	IEnumerator IdleState()
	{
		
		anim.CrossFade("idle", 0.25f);
		anim["idle"].speed = 1.5f;

		while(state == State.Idle)
		{
			// The offset is up to one unit on x and z.
			yield return StartCoroutine(TurnTo(transform.position+new Vector3(rand.Range(-1f, 1f), 0, rand.Range(-1f, 1f))));
			yield return new WaitForSeconds(rand.Range(1f, 3f));
			
			yield return 0;
		}

		NextState();
	}

	void NextState()
	{
		string methodName = state.ToString() + "State";
		
		StartCoroutine(methodName);
	}	

}
