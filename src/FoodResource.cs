/*
 * Keeps this counter equal to PlayerInfo.FoodHeld, seeding and redrawing it on enable and again on
 * each change event until disabled.
 */
using UnityEngine;

public class FoodResource : ResourceScript {

	// Use this for initialization
	void OnEnable ()
	{
		PlayerInfo.FoodHeldChanged += HandlePlayerInfoFoodHeldChanged;
		ResourceAcquired = PlayerInfo.FoodHeld;
		RefreshUI();
	}

	void HandlePlayerInfoFoodHeldChanged (object sender, System.EventArgs e)
	{
		ResourceAcquired = PlayerInfo.FoodHeld;
		RefreshUI();
	}

	void OnDisable(){
		PlayerInfo.FoodHeldChanged -= HandlePlayerInfoFoodHeldChanged;
	}
}
