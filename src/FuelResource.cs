/*
 * Mirrors PlayerInfo.GasHeld into this counter through its change event; enabling seeds the value
 * without redrawing, leaving that to the inherited Start or the next change.
 */
using UnityEngine;

public class FuelResource : ResourceScript {

	// Use this for initialization
	void OnEnable ()
	{
		PlayerInfo.GasHeldChanged += HandlePlayerInfoGasHeldChanged;
		ResourceAcquired = PlayerInfo.GasHeld;
	}

	void HandlePlayerInfoGasHeldChanged (object sender, System.EventArgs e)
	{
		ResourceAcquired = PlayerInfo.GasHeld;
		RefreshUI();
	}

	void OnDisable(){
		PlayerInfo.GasHeldChanged -= HandlePlayerInfoGasHeldChanged;
	}
}
