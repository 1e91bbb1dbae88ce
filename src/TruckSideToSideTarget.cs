/*
 * Each frame eases this object's local x toward the world x offset from the truck to TruckTarget,
 * with SmoothDamp carrying currentVelocity between frames.
 */
using UnityEngine;

public class TruckSideToSideTarget : MonoBehaviour {
	public Transform TruckTarget;
	public Transform Truck;
	public float smoothTime = 0.5f;
	float currentVelocity;
	
	void Update () {
		float dist = TruckTarget.position.x - Truck.position.x;
		float newXPos = Mathf.SmoothDamp(transform.localPosition.x, dist, ref currentVelocity, smoothTime);
		transform.localPosition = new Vector3(newXPos, transform.localPosition.y, transform.localPosition.z);
	}
}
