using UnityEngine;
using System.Collections;

/// <summary>
/// Swings its object between two local rotations, given as Euler angles: each Activate heads for
/// the other one.
/// </summary>
public class RotateBetweenTwo : MonoBehaviour {
	
	public Vector3 RotationA;
	public Vector3 RotationB;
	/// <summary>
	/// Seconds for one swing.
	/// </summary>
	public float time = 0.5f;
	/// <summary>
	/// Which end the object is at or heading for; set in the scene if it starts at B.
	/// </summary>
	public bool atB;
	
	/// <summary>
	/// Turns round at once if called mid-swing, starting from the current rotation.
	/// </summary>
	public void Activate() {
		atB = !atB;
		StopAllCoroutines();
		StartCoroutine(Rotate(Quaternion.Euler(atB ? RotationB : RotationA)));
	}
	
	IEnumerator Rotate(Quaternion target) {
		Quaternion start = transform.localRotation;
		// Eases in and out; the last frame lands exactly on the target.
		for (float t = 0f; t < time; t += Time.deltaTime) {
			transform.localRotation = Quaternion.Slerp(start, target, Mathf.SmoothStep(0f, 1f, t / time));
			yield return null;
		}
		transform.localRotation = target;
	}
}
