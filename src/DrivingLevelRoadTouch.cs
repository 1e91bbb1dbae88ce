/*
 * Turns touches on the road into a steering target for the truck. A ray from the touch is cast
 * against this object's box collider, the hit is clamped to a rectangle offset from this
 * transform, and the clamped point sets the truck's target x and its target distance fraction.
 * Touch start, hold and swipe events all take this path unless player input is disabled.
 */
using UnityEngine;

public class DrivingLevelRoadTouch : MonoBehaviour {	
	public TruckLocomotion truck;
	public Transform TruckTarget;
	
	private  BoxCollider box;
	private Camera c;
	/// <summary>
	/// Half-width in x and the z range of the rectangle, relative to this transform; the gizmo
	/// draws its edges.
	/// </summary>
	public float targetMinMaxX = 0.6f;
	public float targetMinZ = -6.4f;
	public float targetMaxZ = -1.2f;
	
	void OnEnable(){
		box = GetComponent<BoxCollider>();
		c = Camera.main;
	}
	
	void OnDrawGizmosSelected(){
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position + new Vector3(-targetMinMaxX, 0, targetMinZ), transform.position + new Vector3(targetMinMaxX, 0, targetMinZ));
        Gizmos.DrawLine(transform.position + new Vector3(0, 0, targetMinZ), transform.position + new Vector3(0, 0, targetMaxZ));
        Gizmos.DrawLine(transform.position + new Vector3(-targetMinMaxX, 0, targetMaxZ), transform.position + new Vector3(targetMinMaxX, 0, targetMaxZ));
	}
	
	void UpdatePosition(Gesture gesture){
		// Touches with y below 115 are ignored.
		if(gesture.position.y < 115){return;}
		
		RaycastHit hit; Ray r = c.ScreenPointToRay(gesture.position);
		if(box.Raycast(r, out hit, Mathf.Infinity)){
			TruckTarget.position = hit.point;
			
			//put a clamp on it!
            float newX = TruckTarget.position.x;
			float newZ = TruckTarget.position.z;
            
            newX = Mathf.Clamp(newX, transform.position.x - targetMinMaxX, transform.position.x + targetMinMaxX);
            newZ = Mathf.Clamp(newZ, transform.position.z + targetMinZ, transform.position.z + targetMaxZ);
			
            TruckTarget.position = new Vector3(newX, TruckTarget.position.y, newZ);
			
			truck.targetX = TruckTarget.position.x;
			
			//we need to do stuff to the speed of the truck if we go too far!
			truck.targetDistancePercent = Mathf.Clamp(Mathf.InverseLerp(transform.position.z + targetMinZ, transform.position.z + targetMaxZ, newZ), 0f,1f);
		}
	}
	
	void On_TouchStart(Gesture gesture){ if(!PauseSystem.IsPlayerInputDisabled){UpdatePosition(gesture);} }
	void On_TouchDown(Gesture gesture){ if(!PauseSystem.IsPlayerInputDisabled){UpdatePosition(gesture);} }
	void On_Swipe(Gesture gesture){ if(!PauseSystem.IsPlayerInputDisabled){UpdatePosition(gesture);} }
}
