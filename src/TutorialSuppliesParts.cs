/*
 * Hides the tutorial parts on Start if already taken; GotPickedUp sets that flag.
 */
using UnityEngine;

public class TutorialSuppliesParts : MonoBehaviour {
	// Use this for initialization
	void Start () {
			if (PlayerInfo.GotTutorialParts){
					this.gameObject.SetActive(false);
					}
			}
		
		void GotPickedUp(){
				PlayerInfo.GotTutorialParts = true;
			}
		
	}
