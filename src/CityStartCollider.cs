/*
 * Writes a log line for each trigger, collision and character-controller contact this object gets,
 * naming the other object, but only while verbose is on. It changes no state, so with verbose off
 * every handler does nothing.
 */
using UnityEngine;

public class CityStartCollider : MonoBehaviour {
	public bool verbose = false;

	void OnTriggerEnter(Collider other ) {
		// Passing gameObject as the log context lets a click on the message select this object in
		// the editor.
		if( verbose ) { Debug.Log( "CityStart.OnTriggerEnter( " + other.gameObject.name + " )", gameObject ); }
	}

	void OnTriggerStay(Collider other ) {
		if( verbose ) { Debug.Log( "CityStart.OnTriggerStay( " + other.gameObject.name + " )", gameObject ); }
	}

	void OnTriggerExit(Collider other ) {
		if( verbose ) { Debug.Log( "CityStart.OnTriggerExit( " + other.gameObject.name + " )", gameObject ); }
	}

	void OnCollisionEnter(Collision other ) {
		if( verbose ) { Debug.Log( "CityStart.OnCollisionEnter( " + other.gameObject.name + " )", gameObject ); }
	}

	void OnCollisionStay(Collision other ) {
		if( verbose ) { Debug.Log( "CityStart.OnCollisionStay( " + other.gameObject.name + " )", gameObject ); }
	}

	void OnCollisionExit(Collision other ) {
		if( verbose ) { Debug.Log( "CityStart.OnCollisionExit( " + other.gameObject.name + " )", gameObject ); }
	}

	/// <summary>
	/// This message reaches the object that holds a CharacterController when that controller hits a
	/// collider while moving. It fires here only if this object has one.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit) {
		if( verbose ) { Debug.Log( "CityStart.OnControllerColliderHit( " + hit.gameObject.name + " )", gameObject ); }
	}
	
}//CityStartCollider
