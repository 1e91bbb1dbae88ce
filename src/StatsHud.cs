/*
 * Shows the player's name, day count, camp number, camp name and camp type on labels. The labels
 * fill on enable and again whenever PlayerInfo raises its camp-site or days-elapsed event; the
 * handlers are removed on disable so a disabled HUD stops receiving them. With verbose on, debug
 * buttons add one of each supply to camp stock.
 */
using UnityEngine;

public class StatsHud : MonoBehaviour {
	public UILabel PlayerName;
	public UILabel DaysElapsed;
	public UILabel CampNum;
	public UILabel CampName;
	public UILabel CampType;
	GameSkeleton skeleton;
	public bool verbose;

	void OnEnable() {
		// Fetched here so UpdateInfo, called just after, can look up the camp name and type.
		skeleton = GameSkeleton.instance;
		
		UpdateInfo();
		// Add engine event handler for if the camp site or days elapsed changes
		PlayerInfo.CampSiteChanged += UpdateInfoHandler;
		PlayerInfo.DaysElapsedChanged += UpdateInfoHandler;
	}
	
	void OnDisable() {
		// Removes event handler for if the camp site or days elapsed changes
		PlayerInfo.CampSiteChanged -= UpdateInfoHandler;
		PlayerInfo.DaysElapsedChanged -= UpdateInfoHandler;
	}
	
	void UpdateInfoHandler(object sender, System.EventArgs e) {
		UpdateInfo();
	}
	
	public void UpdateInfo() {
				PlayerName.text = PlayerInfo.Name;
				DaysElapsed.text = "Day " + PlayerInfo.DaysElapsed.ToString();
				CampNum.text = "Camp " + PlayerInfo.CampSite.ToString();
				CampName.text = skeleton.GetCampName(PlayerInfo.CampSite); 
				CampType.text = skeleton.GetCampType(PlayerInfo.CampSite);
			}

		void OnGUI() {
				if (verbose) {
						if (GUI.Button(new Rect(300, 100, 100, 20), "+1 Meds")) {
								PlayerInfo.CampMedsHeld++;
						}
						if (GUI.Button(new Rect(300, 130, 100, 20), "+1 Food")) {
								PlayerInfo.CampFoodHeld++;
						}
						if (GUI.Button(new Rect(300, 160, 100, 20), "+1 Parts")) {
								PlayerInfo.CampPartsHeld++;
						}
						if (GUI.Button(new Rect(300, 190, 100, 20), "+1 Gas")) {
								PlayerInfo.CampGasHeld++;
						}
					}
				}
		}
