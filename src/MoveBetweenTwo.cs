using UnityEngine;
using System.Collections;

/// <summary>
/// Slides its object between two local positions: each Activate heads for the other one.
/// </summary>
public class MoveBetweenTwo : MonoBehaviour {
	
	public Vector3 PositionA;
	public Vector3 PositionB;
	/// <summary>
	/// Seconds for one move.
	/// </summary>
	public float time = 0.5f;
	/// <summary>
	/// Which end the object is at or heading for; set in the scene if it starts at B.
	/// </summary>
	public bool atB;
	
	/// <summary>
	/// Turns round at once if called mid-move, starting from where the object is.
	/// </summary>
	public void Activate() {
		atB = !atB;
		StopAllCoroutines();
		StartCoroutine(Move(atB ? PositionB : PositionA));
	}
	
	/// <summary>
	/// Snaps back to PositionA, so the next Activate starts from the beginning.
	/// </summary>
	public void Reset() {
		StopAllCoroutines();
		atB = false;
		transform.localPosition = PositionA;
	}
	
	IEnumerator Move(Vector3 target) {
		Vector3 start = transform.localPosition;
		// Eases in and out; the last frame lands exactly on the target.
		for (float t = 0f; t < time; t += Time.deltaTime) {
			transform.localPosition = Vector3.Lerp(start, target, Mathf.SmoothStep(0f, 1f, t / time));
			yield return null;
		}
		transform.localPosition = target;
	}
}
