using UnityEngine;

public class CampPartsResource : ResourceScript {
	/// <summary>
	/// In a CampSite scene this replaces PartsResource and shows camp parts; elsewhere it removes
	/// itself.
	/// </summary>
	void OnEnable(){
		//Check to see if we're in the camp, if not then get rid of us.
		if (!Application.loadedLevelName.StartsWith("CampSite")){
			Destroy(this);
			return;
		}
		
		//if we're in the camp, then remove the car version of this and hook up the events.
		Destroy (gameObject.GetComponent<PartsResource>());
		PlayerInfo.CampPartsHeldChanged += HandleCampPartsHeldChanged;
		ResourceAcquired = PlayerInfo.CampPartsHeld;
		//do it now since we're not starting neccesarily.
		HandleCampPartsHeldChanged (null, null);
	}
	
	/// <summary>
	/// Called with null arguments from OnEnable, so it must not read them.
	/// </summary>
	void HandleCampPartsHeldChanged (object sender, System.EventArgs e)
	{
		ResourceAcquired = PlayerInfo.CampPartsHeld;
		RefreshUI();
	}
	
	void OnDisable(){
		PlayerInfo.CampPartsHeldChanged -= HandleCampPartsHeldChanged;
	}

}
