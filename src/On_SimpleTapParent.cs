/*
 * Relays each simple tap to the parent object's On_SimpleTap handlers.
 */
using UnityEngine;

public class On_SimpleTapParent : MonoBehaviour {

	void On_SimpleTap(Gesture gesture) {
		transform.parent.SendMessage("On_SimpleTap",gesture);
	}
	
}
