/*
 * Each frame turns this tire to face directly away from target, when a target is set.
 */
using UnityEngine;

public class TruckTireLookat : MonoBehaviour{
	public Transform target;
	
	void Update(){
		if(target){
			Vector3 dir = -1f*(target.position - transform.position).normalized;
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
}
