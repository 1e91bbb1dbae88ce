using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TouchSensor : MonoBehaviour {

	#region public props
	
	public bool verbose = false;
	
	/// <summary>
	/// True while at least one tracked object remains; touches that failed the trigger or layer
	/// filters are never counted. Destroyed objects send no exit, so their entries are dropped here.
	/// </summary>
	public bool TouchingSomething{
		get{
			TouchingList.RemoveAll(o => o == null);
			if (TouchingList.Count > 0){
				return true;
			} else
				return false;
		}
	}
	
	// stores the objects when they are present in the volume
	public List<GameObject>	TouchingList;
	
	// Less important layers need not be touchable
	public LayerMask CanTouchLayer;

	// set this to true if you only want physical colliders to register
	public bool OnlyAwareOfPhysical = true;
	
	#endregion public props
	#region methods
	
	// isTouching method checks the TouchList for a particular GameObject
	
	public bool isTouching(GameObject o) {
		if(o!=null && TouchingList != null) {
			return TouchingList.Contains(o);
		} else
			return false;
	}
	
	#endregion methods
	#region messages

	/// <summary>
	/// Starts every enable with an empty list, so touches from before a disable are not carried
	/// over.
	/// </summary>
	void OnEnable() {
		if(TouchingList == null) {
			TouchingList = new List<GameObject>();
		} else
			TouchingList.Clear();
	}	
	
	void OnDisable() {
		if(TouchingList != null) {
			TouchingList.Clear();
			// While disabled the list is null; the handlers below ignore touches while disabled.
			TouchingList = null;
		}
	}	

	// fires when another rigidbody enters the trigger
	// adds the gameobject of the entered rigidbody to a list
	// sends a StartedTouching message
	void OnTouchEnter( Collider other ) {
		if(!enabled) return;
		if(verbose) {
			Debug.Log(name + " TouchEntered by " + other.gameObject.name, gameObject);
		}
		
		// With physical-only mode, trigger volumes are ignored on enter, stay and exit alike, so
		// the list stays consistent.
		if(OnlyAwareOfPhysical && other.isTrigger) {
			return;
		}
		
		if(verbose) {
			Debug.Log("StartedTouching passed physicality test " + other.gameObject.name, gameObject);
		}
		// check if the other rigidbodies layer is one of the masked layers (costly)
		// if not then we don't bother working with it
		if(other.gameObject.IsInLayerMask( CanTouchLayer )) {
		if(verbose) {
			Debug.Log("StartedTouching passed layer mask " + other.gameObject.name);
		}
			// check to see if this object is already being tracked
			//   - really should be a safety check only
			if(!TouchingList.Contains(other.gameObject)) {
				if(verbose) {
					Debug.Log("StartedTouching passed layer mask - adding to touchList and sending event to self", gameObject);
				}
				// add to the list of GameObjects being tracked
				TouchingList.Add(other.gameObject);
				// fire off an event
				gameObject.SendMessage("StartedTouching", other, SendMessageOptions.DontRequireReceiver);
			} else {
				if(verbose) {
					Debug.Log("TouchingList already contained, doing nothing");
				}
			}
		}
	}

    /// Items entering the awareness volume gets added to an array to track them
    void OnTriggerEnter( Collider other ) {
		OnTouchEnter(other);
    }
				
    /// Physical object collisions hitting the awareness volume gets added to an array to track them
    void OnCollisionEnter( Collision other ) {
		OnTouchEnter(other.collider);

	}
	
	// gets called while SOMETHING is still touching
	// re-sends the StillTouching message at every update to do interactions
	// assumes everything in the List is still touching because triggers consistently remove items
	void OnTouchStay( Collider other ) {
		if(!enabled) return;
		if(OnlyAwareOfPhysical && other.isTrigger) {
			return;
		}
		// check if the other rigidbodies layer is one of the masked layers (costly)
		// if not then we don't bother working with it
		if((CanTouchLayer.value & 1 << other.gameObject.layer) != 0) {
			if(TouchingList.Contains(other.gameObject)) {
				if(verbose) {
					Debug.Log("StillTouching " + other.gameObject.name);
				}
				gameObject.SendMessage("StillTouching", other, SendMessageOptions.DontRequireReceiver);
			} else OnTouchEnter(other);
		} 
	}
				
    void OnTriggerStay( Collider other ) {
		OnTouchStay(other);
   }
	
    void OnCollisionStay( Collision col ) {
		OnTouchStay(col.collider);
    }

	// special event handler for CharacterController hits
    void OnControllerColliderHit( ControllerColliderHit hit ) {
		if(!enabled) return;
		if(verbose) {
			Debug.Log("CharController TouchSensor :" + gameObject.name + " was touched " + hit.gameObject.name, gameObject);
		}
		// check if the other rigidbodies layer is one of the masked layers (costly)
		// if not then we don't bother working with it
		if((CanTouchLayer.value & 1 << hit.gameObject.layer) != 0) {
			// check to see if this object is already being tracked
			if(TouchingList.Contains(hit.gameObject)) {
				gameObject.SendMessage("StillTouching", hit.collider, SendMessageOptions.DontRequireReceiver);
			} else OnTouchEnter(hit.collider);
		}
	}

    // Collider exited some AwareBoundary
    // remove the gameobject from the tracked list
	void OnTouchExit( Collider other ) {
		if(!enabled) return;
		// Other may be null when the touched object was destroyed; its list entry is then dropped
		// by TouchingSomething.
		if(other!=null){
			if(verbose) {
				Debug.Log("StoppedTouching " + other.gameObject.name);
			}
			if(OnlyAwareOfPhysical && other.isTrigger) {
				return;
			}
			// check to see if this object is already being tracked
			if(TouchingList.Contains(other.gameObject)) {
				// remove from the list of GameObjects being tracked
				TouchingList.Remove(other.gameObject);
				// fire off an event
				gameObject.SendMessage("StoppedTouching", other, SendMessageOptions.DontRequireReceiver);
			}
		} else if(verbose) {
			Debug.Log("Touched object is gone.");
		}
	}
	
    void OnTriggerExit( Collider other ) {
    	OnTouchExit(other);
    }
				
    void OnCollisionExit( Collision col ) {
    	OnTouchExit(col.collider);
    }
				
	#endregion messages
}
