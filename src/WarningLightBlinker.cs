/*
 * Blinks a warning light by flipping onWidget on and off and setting offWidget to the opposite
 * state, repeating every blinkTime seconds through Invoke. Each pass checks enabled, so disabling
 * the component ends the chain at its next call, and blinkerOn plays each time the light turns on.
 */
using UnityEngine;

public class WarningLightBlinker : MonoBehaviour {

	public float blinkTime = 0.1f;
	public GameObject onWidget;
	public GameObject offWidget;
	public AudioClip blinkerOn;
	public AudioClip blinkerOff;
	public AudioClip engineWarning;

	public WarningLightScript wls;

	void OnEnable(){
	    
		ToggleLightWidgets();
	}

	void ToggleLightWidgets() {
		if(enabled) {
			onWidget.SetActive(!onWidget.activeInHierarchy);
			offWidget.SetActive(!onWidget.activeInHierarchy);
			if(onWidget.activeInHierarchy) {
				if(blinkerOn!=null)
				    NGUITools.PlaySound(blinkerOn, 0.75f);
			}
			Invoke("ToggleLightWidgets",blinkTime);
		}
	}
}
