/*
 * Drives WarningLightBlinker from WarningLightHealth: 4 or 3 stops blinking and shows the off
 * icon, while 2, 1 and 0 blink every 0.5, 0.25 and 0.1 seconds. The component only stays active in
 * scenes whose name starts with DrivingLevel.
 */
using UnityEngine;

public class WarningLightScript : MonoBehaviour {

	public GameObject onIcon;
	public GameObject offIcon;
	public WarningLightBlinker wlb;
	
	public int WarningLightHealth = 4; //4 = good, 0 = critical.
	private int lastWarningLightHealth = 4;
	// Use this for initialization
	void Start () {
		if(Application.loadedLevelName.StartsWith("DrivingLevel")){
			wlb.enabled = false;
			onIcon.SetActive(false);
			offIcon.SetActive(true);
		}
		else
			this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Acts only when health changes, so values outside 0 to 4 are recorded but change nothing.
		if(lastWarningLightHealth!=WarningLightHealth) {
			if(WarningLightHealth == 4 || WarningLightHealth == 3) {
				wlb.enabled = false;
				offIcon.SetActive(true);
				onIcon.SetActive(false);
			}else if(WarningLightHealth == 2) {
				wlb.blinkTime = 0.5f;
				wlb.enabled = true;
			}else if(WarningLightHealth == 1) {
				wlb.blinkTime = 0.25f;
				wlb.enabled = true;
			}else if(WarningLightHealth == 0) {
				wlb.blinkTime = 0.1f;
				wlb.enabled = true;
			}
			lastWarningLightHealth = WarningLightHealth;
		}
	}
}
