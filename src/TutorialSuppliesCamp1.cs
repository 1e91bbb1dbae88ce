using UnityEngine;

public class TutorialSuppliesCamp1 : MonoBehaviour {
	// Use this for initialization
	void Start () {
			// The camp-one tutorial supplies are hidden once this flag is set.
			if (PlayerInfo.FirstPlayWithName){
					this.gameObject.SetActive(false);
					}
			}
		
	}
