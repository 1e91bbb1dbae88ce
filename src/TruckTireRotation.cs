/*
 * Spins the tire about its local x axis at GameplaySpeed degrees per second, reversed: speed 5
 * gives -5 degrees per second.
 */
using UnityEngine;

public class TruckTireRotation : MonoBehaviour {
	public TruckLocomotion loco;
	
	static float rotationMultiplier = -1f;
	static Vector3 axis = new Vector3(1f, 0f, 0f);
	
	void Update(){
		transform.Rotate(axis, loco.GameplaySpeed*rotationMultiplier * Time.deltaTime);
	}
}
