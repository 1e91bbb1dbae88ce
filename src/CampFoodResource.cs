using UnityEngine;

public class CampFoodResource : ResourceScript {

	/// <summary>
	/// In a CampSite scene this component replaces FoodResource and shows camp food; in any other
	/// scene it removes itself.
	/// </summary>
	void OnEnable(){
		//Check to see if we're in the camp, if not then get rid of us.
		if (!Application.loadedLevelName.StartsWith("CampSite")){
			Destroy(this);
			return;
		}

		//if we're in the camp, then remove the car version of this and hook up the events.
		Destroy (gameObject.GetComponent<FoodResource>());
		PlayerInfo.CampFoodHeldChanged += HandleCampFoodHeldChanged;
		ResourceAcquired = PlayerInfo.CampFoodHeld;
		//do it now since we're not starting neccesarily.
		HandleCampFoodHeldChanged (null, null);
	}

	/// <summary>
	/// Called with null sender and args from OnEnable, so it must not read either.
	/// </summary>
	void HandleCampFoodHeldChanged (object sender, System.EventArgs e)
	{
		ResourceAcquired = PlayerInfo.CampFoodHeld;
		RefreshUI();
	}
	
	void OnDisable(){
		PlayerInfo.CampFoodHeldChanged -= HandleCampFoodHeldChanged;
	}

}
