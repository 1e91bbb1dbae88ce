/*
 * The first tap loads the main menu scene half a second later; any later tap only logs.
 */
using UnityEngine;

public class endGameCancelCredits : MonoBehaviour {

	private bool triggered;
	void On_SimpleTap() {
		Debug.Log("Skipping credits");
		if(!triggered) {
			triggered = true;
			Invoke ("LoadMenuScene",0.5f);
		}
	}

	void LoadMenuScene() {
		GameSkeleton.LoadScene("MainMenuScene");
	}
}
