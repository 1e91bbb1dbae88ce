/*
 * Any touch starts loading the scene stored as the game's next scene, with no other check.
 */
using UnityEngine;

public class MapTap : MonoBehaviour 
{
	
	void On_TouchStart(Gesture gesture){
		Debug.Log("Map Tap loading next scene: " + GameSkeleton.NextScene);
		GameSkeleton.LoadScene(GameSkeleton.NextScene);
	}
}
