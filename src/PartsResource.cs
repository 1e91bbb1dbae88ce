/*
 * Mirrors PlayerInfo.PartsHeld into this counter through its change event; enabling seeds the
 * value without redrawing, leaving that to the inherited Start or the next change.
 */
using UnityEngine;

public class PartsResource : ResourceScript {
	void OnEnable ()
	{
		PlayerInfo.PartsHeldChanged += HandlePlayerInfoPartsHeldChanged;
		ResourceAcquired = PlayerInfo.PartsHeld;
	}
	
	void HandlePlayerInfoPartsHeldChanged (object sender, System.EventArgs e)
	{
		ResourceAcquired = PlayerInfo.PartsHeld;
		RefreshUI();
	}
	
	void OnDisable(){
		PlayerInfo.PartsHeldChanged -= HandlePlayerInfoPartsHeldChanged;
	}
}
