using UnityEngine;

/// <summary>
/// Vector helpers for steering and impact angles.
/// </summary>
public static class Math3d {
	
	/// <summary>
	/// Which side of fwd targetDir lies on, seen along up: 1 right, -1 left, 0 straight ahead or
	/// behind.
	/// </summary>
	public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		if (dir > 0f) {
			return 1f;
		} else if (dir < 0f) {
			return -1f;
		}
		return 0f;
	}
	
	/// <summary>
	/// The angle between the two vectors in degrees, 0 to 180, from the dot product of their
	/// normalized forms.
	/// </summary>
	public static float DotProductAngle(Vector3 a, Vector3 b) {
		float dot = Mathf.Clamp(Vector3.Dot(a.normalized, b.normalized), -1f, 1f);
		return (float)System.Math.Acos(dot) * Mathf.Rad2Deg;
	}
}
