/*
 * Keeps this counter equal to PlayerInfo.MedsHeld: enabling seeds and redraws it, each change
 * event does the same, and disabling unsubscribes.
 */
using UnityEngine;

public class MedsResource : ResourceScript {
	void OnEnable ()
	{
		PlayerInfo.MedsHeldChanged += HandlePlayerInfoMedsHeldChanged;
		ResourceAcquired = PlayerInfo.MedsHeld;
		RefreshUI();
	}
	
	void HandlePlayerInfoMedsHeldChanged (object sender, System.EventArgs e)
	{
		ResourceAcquired = PlayerInfo.MedsHeld;
		RefreshUI();
	}
	
	void OnDisable(){
		PlayerInfo.MedsHeldChanged -= HandlePlayerInfoMedsHeldChanged;
	}
}
