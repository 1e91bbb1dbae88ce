/*
 * Each tap toggles the cover; NameInput reads its state when the name is confirmed.
 */
using UnityEngine;

public class imNewTouch : MonoBehaviour {
	public GameObject imNewCover;

	void On_SimpleTap(Gesture gesture) {
		imNewCover.SetActive(!imNewCover.activeSelf);
	}
	
}
