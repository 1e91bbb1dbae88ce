/*
 * A tap resets player data, plays a UI sound and hides the continue button.
 */
using UnityEngine;

public class HackyPlayerResetScript : MonoBehaviour 
{
	public GameObject ContinueButton;
	public AudioClip triggeredSound;
	
	void On_SimpleTap(Gesture gesture)
	{
		PlayerInfo.Reset();
		msAudio.PlayUISound(triggeredSound);
		ContinueButton.SetActive(false);
	}
}
