/*
 * Replaces this object with an explosion at a random yaw, zeroes the explosion's countdown and
 * destroys itself; Explode has no direct caller, and TruckLocomotion sends it by name.
 */
using UnityEngine;

public class Explodable : MonoBehaviour {

	public GameObject ExplosionPrefab;
		
	void Explode(){
		GameObject explodey = Instantiate(ExplosionPrefab, transform.position, Quaternion.Euler(0f, Random.Range(0f, 360f), 0f)) as GameObject;
		Explosion boom = explodey.GetComponent<Explosion>();
		boom.CountDownTime = 0f;

		UnityEngine.Object.Destroy(this.gameObject);
	}
	
}
