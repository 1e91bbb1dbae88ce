using UnityEngine;

public class CampMedsResource : ResourceScript {
	/// <summary>
	/// In a CampSite scene this replaces MedsResource and shows camp meds; elsewhere it removes
	/// itself.
	/// </summary>
	void OnEnable(){
		//Check to see if we're in the camp, if not then get rid of us.
		if (!Application.loadedLevelName.StartsWith("CampSite")){
			Destroy(this);
			return;
		}
		
		//if we're in the camp, then remove the car version of this and hook up the events.
		Destroy (gameObject.GetComponent<MedsResource>());
		PlayerInfo.CampMedsHeldChanged += HandleCampMedsHeldChanged;
		ResourceAcquired = PlayerInfo.CampMedsHeld;
		//do it now since we're not starting neccesarily.
		HandleCampMedsHeldChanged (null, null);
	}
	
	/// <summary>
	/// Called with null arguments from OnEnable, so it must not read them.
	/// </summary>
	void HandleCampMedsHeldChanged (object sender, System.EventArgs e)
	{
		ResourceAcquired = PlayerInfo.CampMedsHeld;
		RefreshUI();
	}
	
	void OnDisable(){
		PlayerInfo.CampMedsHeldChanged -= HandleCampMedsHeldChanged;
	}

}
