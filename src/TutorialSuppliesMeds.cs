/*
 * Hides the tutorial meds on Start if already taken; GotPickedUp sets that flag.
 */
using UnityEngine;

public class TutorialSuppliesMeds : MonoBehaviour {
	// Use this for initialization
	void Start () {
			if (PlayerInfo.GotTutorialMeds){
					this.gameObject.SetActive(false);
					}
			}
		
		void GotPickedUp(){
				PlayerInfo.GotTutorialMeds = true;
			}
		
	}
