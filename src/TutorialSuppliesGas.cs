/*
 * Hides the tutorial fuel on Start if already taken; GotPickedUp sets that flag.
 */
using UnityEngine;

public class TutorialSuppliesGas : MonoBehaviour {
	// Use this for initialization
	void Start () {
			if (PlayerInfo.GotTutorialFuel){
					this.gameObject.SetActive(false);
					}
			}
		
		void GotPickedUp(){
				PlayerInfo.GotTutorialFuel = true;
			}
		
	}
