/*
 * Fills in a camp site's sign at Start: parses the camp number from the scene name, gets that
 * camp's type and name from GameSkeleton, shows one of two sign children by type, and writes the
 * name and exit label.
 */
using UnityEngine;

public class CampSignController : MonoBehaviour {
	
	public UILabel CampName;
	public UILabel Exit;
	
	private GameObject centerCity;
	private GameObject centerCamp;
	
	private GameSkeleton skeleton;
	
	private int campNumber;
	
	// Use this for initialization
	void Start () {
		
		skeleton = GameSkeleton.instance;
		
		centerCity = transform.FindChild("RoadSigns/centerCity").gameObject;
		centerCamp = transform.FindChild("RoadSigns/centerCamp").gameObject;

		campNumber = int.Parse(Application.loadedLevelName.Replace("CampSite", string.Empty));
		
		UpdateSign();
	}
	
	void UpdateSign() {
		string campType = skeleton.GetCampType(campNumber);
		string campName = skeleton.GetCampName(campNumber);
		
		// Exact matches only, so any other type, such as DesertAsphalt, leaves both sign children
		// unchanged.
		if (campType == "Forest" || campType == "Desert") {
			centerCity.SetActive(false);
			centerCamp.SetActive(true);
		} else if (campType == "City") {
			centerCity.SetActive(true);
			centerCamp.SetActive(false);
		}
		
		CampName.text = campName;
		Exit.text = "Exit " + campNumber.ToString ();
	}
}
