/*
 * Shows exactly one of three body objects, chosen once at Start from the loaded scene name:
 * collection scenes by name prefix, camp sites by the camp type looked up from their number, and
 * driving levels always the city body.
 */
using UnityEngine;

public class BodyController : MonoBehaviour {

	public GameObject ForestBody;
	public GameObject DesertBody;
	public GameObject CityBody;
	
	void SwapForest() {
		ForestBody.SetActive(true);
		DesertBody.SetActive(false);
		CityBody.SetActive(false);
	}
	
	void SwapDesert() {
		ForestBody.SetActive(false);
		DesertBody.SetActive(true);
		CityBody.SetActive(false);
		
	}
	
	void SwapCity() {
		ForestBody.SetActive(false);
		DesertBody.SetActive(false);
		CityBody.SetActive(true);
	}
	
	void Start () {

		string levelName = Application.loadedLevelName;

		
		if (levelName.StartsWith("Collection")) {
		
			if (levelName.StartsWith("CollectionLevel_Forest") || levelName.StartsWith ("CollectionLevel_TutorialScene")) {
			
				SwapForest();
			
			} else if (levelName.StartsWith("CollectionLevel_City")) {
			
				SwapCity();
			
			} else if (levelName.StartsWith ("CollectionLevel_Desert")) {
			
				SwapDesert();
			
			}
		
		} else if (levelName.StartsWith ("CampSite")) {
		
			// Strips the prefix so "CampSite3" parses to 3; a non-numeric remainder makes
			// int.Parse throw.
			int campNumber = int.Parse(levelName.Replace("CampSite", string.Empty));
			string campType = GameSkeleton.instance.GetCampType(campNumber);
			
			if (campType.StartsWith ("Forest")) {
				SwapForest();
			} else if (campType.StartsWith ("City")) {
				SwapCity();
			} else if (campType.StartsWith ("DesertAsphalt")) {
				SwapCity();
			} else if (campType.StartsWith ("Desert")) {
				SwapDesert();
			}
		
		} else if (levelName.StartsWith ("DrivingLevel")) {
		
			SwapCity();
		
		}
	}
	

}
