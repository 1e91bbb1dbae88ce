/*
 * Each frame fixes the shadow's rotation and makes its scale pulse between 0.725 and 0.875 on
 * every axis.
 */
using UnityEngine;

public class ShadowConstraint : MonoBehaviour {

		Vector3 ShadowStartSize = new Vector3(.8f,.8f,.8f);
		float ShadowThrumSpeed = 4.0f;
		float ShadowThrumVolume = 0.075f;
	
	
		// Update is called once per frame
		void Update () {
				transform.rotation = Quaternion.Euler(0.0f, -65.0f, 0.0f);	
				transform.localScale = ShadowStartSize + Vector3.one * Mathf.Sin(Time.timeSinceLevelLoad * ShadowThrumSpeed) * ShadowThrumVolume;
			}
		}
