/*
 * Loads the CampSite scene when this object gets a simple tap.
 */
using UnityEngine;

public class DrivingLevelOfframp : MonoBehaviour {
	private void On_SimpleTap(Gesture gesture){
		GameSkeleton.LoadScene("CampSite");
	}
}
