/*
 * Destroys this object once the rear marker's z position passes its own.
 */
using UnityEngine;

public class BehindRearMarkerKiller : MonoBehaviour {

	void Update () {

		if( Singleton<RearMarker>.Instance.transform.position.z > transform.position.z ) {
			Destroy( gameObject );
		}

	}// Update()
}
