/*
 * On a simple tap, saves PlayerInfo and plays the clip as a scene sound at the origin.
 */
using UnityEngine;

public class _TempSetAshTalkedTo : MonoBehaviour {
	public bool verbose;
	public AudioClip clip;

	void On_SimpleTap(Gesture gesture) {
		if(verbose) Debug.Log("r");
		PlayerInfo.Save();
		msAudio.PlaySceneSound(clip,Vector3.zero);
	}
}
