using UnityEngine;

/// <summary>
/// Empty marker component; DialogCheckBox looks for it on its parent.
/// </summary>
public class DialogRadioGroup : MonoBehaviour {
// Dummy script so we can load prefabs properly
// Apparently we can't mix different dynamically loaded prefabs into a single script, which makes sense.

		// Use this for initialization
		void Start () {
	
			}
	
		// Update is called once per frame
		void Update () {
	
			}
	}
