/*
 * Turns a touch on this object's box collider into a movement destination for the player, on touch
 * start and while the touch is held.
 */
using UnityEngine;

public class CollectionLevel_GroundTouch : MonoBehaviour {

	Player_Selrora player;
	NavMeshAgent agent;
	BoxCollider box;
	Camera c;
	
	void Start ()
	{
		box = GetComponent<BoxCollider>();
		var go = GameObject.Find("CollectionLevelCamera");
		if(go != null) c = go.camera;
		player = Player_Selrora.Instance;
	}
	
	void On_TouchStart(Gesture gesture)
	{
		MovePlayer(gesture);	
	}

	void On_TouchDown(Gesture gesture)
	{
		MovePlayer(gesture);	
	}

	void MovePlayer(Gesture gesture)
	{
		if(PauseSystem.IsPlayerInputDisabled)
			return;
		
        // Touches with a screen y below 115 are ignored.
        if(gesture.position.y < 115)
            return;

        RaycastHit hit;
        var ray = c.ScreenPointToRay(gesture.position);
        // Only a hit on this object's own box collider sets the destination.
        if(box.Raycast(ray, out hit, Mathf.Infinity))
        {
			player.Destination = hit.point;
        }
	}
}
