using UnityEngine;

/// <summary>
/// Keeps its object at Target's position after everything has moved each frame. With
/// RememberOffset it keeps the offset it had from Target when it started following.
/// </summary>
public class PointConstraint : MonoBehaviour {
	
	public GameObject Target;
	public bool RememberOffset = true;
	
	GameObject following;
	Vector3 offset;
	
	/// <summary>
	/// Re-enabling starts following afresh, so the offset is taken again.
	/// </summary>
	void OnEnable() {
		following = null;
	}
	
	void LateUpdate() {
		if (Target == null) return;
		// A new target, or the first frame after enabling, takes the offset from where the object
		// is now.
		if (following != Target) {
			following = Target;
			offset = transform.position - Target.transform.position;
		}
		transform.position = Target.transform.position + (RememberOffset ? offset : Vector3.zero);
	}
}
