using UnityEngine;
using System.Collections.Generic;

public class GameHUD : MonoBehaviour {
		public List<GameObject> CollectionLevelObjects;
		public List<GameObject> DrivingLevelObjects;
		public GameObject Hud3dRoot;
	
		void Start(){
				// Visibility is set before the driving layout changes below.
				ResetHud();
	
				if (Application.loadedLevelName.StartsWith("DrivingLevel") && Application.loadedLevelName != "DrivingLevel_EndGame"){
				
						GameObject aAnchor = GameObject.Find("A_Anchor");
						GameObject bAnchor = GameObject.Find("B_Anchor");
						GameObject cAnchor = GameObject.Find("C_Anchor");
	
						aAnchor.SetActive(false);
						bAnchor.SetActive(false);
	
						UIAnchor left = aAnchor.GetComponent<UIAnchor>();
						UIAnchor right = cAnchor.GetComponent<UIAnchor>();
	
						// In driving levels, anchors A and B are hidden and C takes A's offset, so
						// the remaining item sits where A was.
						right.relativeOffset = left.relativeOffset;
		}
	}
	
		/// <summary>
		/// Toggles the lists instead of the whole HUD, so their objects stay alive and can be shown
		/// again.
		/// </summary>
		void ResetHud(){
		/// This function is for resetting the visibility of the hud before display
		/// This way we can show/hide things that might otherwise become cleaned up if we turned off the gameobject wholesale

				if (Application.loadedLevelName.StartsWith("DrivingLevel")){
						// The end-game driving level hides the whole 3D HUD.
						if (Application.loadedLevelName == "DrivingLevel_EndGame"){
								Hud3dRoot.SetActive(false);
						} else {
							CollectionLevelObjects.SetActive(false);
							DrivingLevelObjects.SetActive(true);
						}
					} else if (Application.loadedLevelName.StartsWith("CollectionLevel")){
					DrivingLevelObjects.SetActive(false);
					CollectionLevelObjects.SetActive(true);
				} else if (Application.loadedLevelName.StartsWith("MapScene")){
					DrivingLevelObjects.SetActive(false);
					CollectionLevelObjects.SetActive(false);
				}
		}
}
