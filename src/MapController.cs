using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the truck along one leg of the route, then loads GameSkeleton.NextScene.
/// </summary>
public class MapController : MonoBehaviour 
{
	public enum MapModes
	{
		None,
		Entering,
		Leaving
	}

	public Transform CameraRig;

	/// <summary>
	/// Left at None, the mode is worked out from the last scene.
	/// </summary>
	public MapModes Mode = MapModes.None;

	public Transform Truck;

	public List<MapSceneCampSite> CampSites;
	/// <summary>
	/// Index i in Arriving and Leaving belongs to camp i+1, so a one-based camp uses index
	/// campSite-1.
	/// </summary>
	public List<Transform> Arriving;
	public List<Transform> Leaving;

	public GameObject LeavingFromSign;
	public GameObject ArrivingAtSign;
	public Transform ArrivingAtStartPosition;
	public Transform LeavingFromStartPosition;
	public iTween.EaseType deployEaseType;
	public UILabel LeavingFromCampName;
	public UILabel ArrivingAtCampName;

	public int campSite;
	public float deployDelay=0.2f;


	void Start()
	{
		Debug.Log(GameSkeleton.instance.ToString());
		foreach(MapSceneCampSite mcs in CampSites)
		{
			mcs.UpdateCampsiteVis();
		}
		
		StartCoroutine(MoveTruck());
	}

	IEnumerator MoveTruck()
	{
		campSite = PlayerInfo.CampSite;
		
		if(Mode == MapModes.None)
		{
			Debug.Log("Last Scene was " + GameSkeleton.LastScene);
			// Returning from the driving level means arriving at a camp, and any other scene means
			// leaving one.
			if(GameSkeleton.LastScene == "DrivingLevel") 
			{
				Mode = MapModes.Entering;
			}
			else 
			{
				Mode = MapModes.Leaving;
			}
		}
		
		
		
		float endPause = 0;
		float startPause = 0;
		
		
		Vector3 start = Vector3.zero;
		Vector3 end = Vector3.zero;
		
		if(Mode == MapModes.Entering)
		{
			startPause = 0;
			endPause = 1;
	
			// In these logged cases start and end stay at Vector3.zero, so the truck does not
			// move.
			if(campSite <= 1)
			{
				Debug.Log("You shouldn't be able to enter campsite 1 or below (yet...)");
			}
			else if(campSite > 18)
			{
				Debug.Log("You shouldn't be able to enter campsite 19 or higher (yet...)");
			}
			else 
			{
				
				// Runs from the previous camp's leaving point to this camp's arriving point, and
				// only the last quarter is shown. For camp 5 that is Leaving[3] to Arriving[4],
				// starting at 75%.
				start = Leaving[campSite-2].transform.position;
				end = Arriving[campSite-1].transform.position;
				
				Vector3 ray = end - start;
				start = end - (ray * 0.25f) ;
			}
	
			//FIND WHICH TYPE OF SIGN TO MODIFY IN ARRIVING AT SIGN
			GameObject centerCity = ArrivingAtSign.transform.FindChild("RoadSigns/centerCity").gameObject;
			GameObject centerCamp = ArrivingAtSign.transform.FindChild("RoadSigns/centerCamp").gameObject;
			
			// In LevelData, the row keyed by the camp number holds the camp type in column 1 and
			// the name in column 2.
			string currentCampType = GameSkeleton.instance.LevelData.RowCell(campSite.ToString(), 1);
			SetCampPartVisibilities(centerCity, centerCamp, currentCampType);
			
			TriggerArrivingAtSign();
		}
		else if(Mode == MapModes.Leaving)
		{
			startPause = 1;
			endPause = 0;
	
			if(campSite >= 18)
			{
				Debug.Log("You shouldn't be able to leave campsite 18 or higher (yet...)");
			}
			else 
			{
				// Runs from this camp's leaving point to the next camp's arriving point, and only
				// the first quarter is shown.
				start = Leaving[campSite-1].transform.position;
				end = Arriving[campSite].transform.position;
				
				Vector3 ray = end - start;
				end = start + (ray  * 0.25f) ;
			}
			
			//FIND WHICH TYPE OF SIGN TO MODIFY IN LEAVING FROM SIGN
			GameObject centerCity = LeavingFromSign.transform.FindChild("RoadSigns/centerCity").gameObject;
			GameObject centerCamp = LeavingFromSign.transform.FindChild("RoadSigns/centerCamp").gameObject;
			
			string currentCampType = GameSkeleton.instance.LevelData.RowCell(campSite.ToString(), 1);
			SetCampPartVisibilities(centerCity, centerCamp, currentCampType);
			
			TriggerLeavingFromSign();
		}
		
		//turn on the camp fire for leaving camp sites...
		MapSceneCampSite cs = CampSites[campSite-1];
		if(Mode == MapModes.Leaving)
		{
			//make sure the campfire is on
			cs.CampFireFX.SetActive(true);
		}
		
		Truck.transform.position = start;
		// The camera rig is placed once at the start and is not moved during the drive.
		CameraRig.position = start;
		
		Truck.transform.LookAt(end);
		
		yield return new WaitForSeconds(startPause);
		
		float cAmt = 0;
		float travelTime = 2;
		//LERP
		while(cAmt < 1)      // loop while part way
		{
			// cAmt can pass 1 on the last frame, but Vector3.Lerp clamps t, so the truck ends
			// exactly at end.
			cAmt += Time.deltaTime/travelTime;  // move along on a 2 second timer
			
			
			Truck.transform.position = Vector3.Lerp(start,end,cAmt);
			// Yielding any plain value waits a single frame.
			yield return false;      // again we just wait a frame before checking the loop again
		}
			//turn on the camp fire for entering camp sites...
		if(Mode == MapModes.Entering)
		{
			//make sure the campfire is on
			cs.CampFireFX.SetActive(true);
		}
		yield return new WaitForSeconds(endPause);
		
		GameSkeleton.LoadScene(GameSkeleton.NextScene);
	}
	
	/// <summary>
	/// A type starting with neither "Forest" nor "City" leaves both parts as they were. The match
	/// is case-sensitive.
	/// </summary>
	static void SetCampPartVisibilities(GameObject centerCity, GameObject centerCamp, string currentCampType) {
		if(currentCampType.StartsWith("Forest"))
		{
			centerCity.SetActive(false);
			centerCamp.SetActive(true);
		}
		else if(currentCampType.StartsWith("City"))
		{
			centerCity.SetActive(true);
			centerCamp.SetActive(false);
		}
	}

	
	void TriggerLeavingFromSign()
	{
		//turn off the "arriving at" sign and on the "leaving from" sign
		LeavingFromSign.SetActive(true);
		ArrivingAtSign.SetActive(false);
		
		string campName = GameSkeleton.instance.LevelData.RowCell(campSite.ToString(),2);
		
		//TWEEN IT IN
		Hashtable ht = new Hashtable();
		
		// The sign's scene position is the tween target. It jumps to the start marker, then iTween
		// moves it back after deployDelay.
		Vector3 end = LeavingFromSign.transform.position;
		
		//move the sign to the staring position
		LeavingFromSign.transform.position = LeavingFromStartPosition.transform.position;
		
		ht.Add("position",end);
		ht.Add ("easetype", deployEaseType);
		ht.Add("delay",deployDelay);
		
		//start the tween up
		iTween.MoveTo(LeavingFromSign, ht);
		
		
		//CHANGE THE TEXT
		
		LeavingFromCampName.text = campName;
	}
	
	void TriggerArrivingAtSign()
	{
		//turn off the "leaving from" sign and on the "arriving at" sign
		LeavingFromSign.SetActive(false);
		ArrivingAtSign.SetActive(true);
		
		ArrivingAtCampName.text = GameSkeleton.instance.LevelData.RowCell(campSite.ToString(),2);
		
		
		string campName = GameSkeleton.instance.LevelData.RowCell(campSite.ToString(),2);
		
		//TWEEN IT IN
		Hashtable ht = new Hashtable();
		
		Vector3 end = ArrivingAtSign.transform.position;
		
		//move the sign to the staring position
		ArrivingAtSign.transform.position = ArrivingAtStartPosition.transform.position;
		
		ht.Add("position",end);
		ht.Add ("easetype", deployEaseType);
		ht.Add("delay",deployDelay);
		
		//start the tween up
		iTween.MoveTo(ArrivingAtSign, ht);
		
		
		//CHANGE THE TEXT
		
		ArrivingAtCampName.text = campName;
	}
}
