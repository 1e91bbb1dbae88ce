using UnityEngine;

public class CampFuelResource : ResourceScript {
	/// <summary>
	/// In a CampSite scene this replaces FuelResource and shows camp gas; elsewhere it removes
	/// itself.
	/// </summary>
	void OnEnable(){
		//Check to see if we're in the camp, if not then get rid of us.
		if (!Application.loadedLevelName.StartsWith("CampSite")){
			Destroy(this);
			return;
		}
		
		//if we're in the camp, then remove the car version of this and hook up the events.
		Destroy (gameObject.GetComponent<FuelResource>());
		PlayerInfo.CampGasHeldChanged += HandleCampFuelHeldChanged;
		ResourceAcquired = PlayerInfo.CampGasHeld;
		//do it now since we're not starting neccesarily.
		HandleCampFuelHeldChanged (null, null);
	}
	
	/// <summary>
	/// Called with null arguments from OnEnable, so it must not read them.
	/// </summary>
	void HandleCampFuelHeldChanged (object sender, System.EventArgs e)
	{
		ResourceAcquired = PlayerInfo.CampGasHeld;
		RefreshUI();
	}
	
	void OnDisable(){
		PlayerInfo.CampGasHeldChanged -= HandleCampFuelHeldChanged;
	}
}
