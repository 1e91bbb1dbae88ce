/*
 * A tap records where play should resume, based on the current scene, then saves PlayerInfo and
 * loads the main menu scene.
 */
using UnityEngine;

public class HudPackMenuBttn : MonoBehaviour {
		// Hud Pack Menu Button saves based on the scene we're in
	
	void On_SimpleTap(Gesture gesture){
			// The tutorial and run-around checks must come first, since those names also start
			// with CollectionLevel and would otherwise take the full save branch.
			if (Application.loadedLevelName.StartsWith("CollectionLevel_Tutorial"))
				PlayerInfo.ContinueLevel = "CampSite";
			else if (Application.loadedLevelName.StartsWith("CollectionLevel_RunAround"))
				PlayerInfo.ContinueLevel = "CampSite";
			else if (Application.loadedLevelName.StartsWith("CollectionLevel")) {
				Debug.Log("Saving CollectionLevel");
				PlayerInfo.GateKeeperWalkedOff = false;
				PlayerInfo.ContinueLevel = "CollectionLevel";
	
				//fetch the player's current location
				PlayerInfo.PlayerLocation = Player_Selrora.Instance.transform.position;
				PlayerInfo.SavedCampSite = PlayerInfo.CampSite;
				CollectionLevelController.Instance.SaveLevelObjects();
				} else if (Application.loadedLevelName.StartsWith("DrivingLevel")) {
					PlayerInfo.SavedCampSite = PlayerInfo.CampSite;
					PlayerInfo.ContinueLevel = "DrivingLevel";
				} else if (Application.loadedLevelName.StartsWith("CampSite"))       
					PlayerInfo.ContinueLevel = "CampSite";
	
			// The save runs for every scene; a scene matching no branch keeps its earlier
			// ContinueLevel.
			PlayerInfo.Save();
			GameSkeleton.LoadScene("MainMenuScene");
		}
}
