using UnityEngine;
using System.Collections;

public class CameraObstructionFader : MonoBehaviour
{
 
	/// <summary>
	/// Static, so the 0.5 set in a driving level applies to every fader. It also keeps that value
	/// in later scenes, since statics survive level loads.
	/// </summary>
	private static float fadeTime = 0.4f;
	private static Color fadeOutColor = new Color(1f, 1f, 1f, 0.05f);
	private static Color fadeInColor = new Color(1f, 1f, 1f, 1f);
 
	public Material swapMaterial;
	private Material originalMaterial;
	private Renderer r;
	
	public bool fading;
 
	private bool isDrivingLevel;
	private bool obstructing;
	
	private void Start(){
		string tileName = transform.parent.gameObject.name;
		if ( tileName.EndsWith ("Top_Right") ||
			 tileName.EndsWith ("Top_Surrounded") ||
			 tileName.EndsWith ("Right_Surrounded")
			) {
			
			// Destroy takes effect at the end of the frame, so the rest of Start still runs for
			// these tiles.
			Destroy (this);
		}
		
		r = renderer;
		originalMaterial = r.material;
 
		// must clone the material so i don't end changing every tree in the world
		swapMaterial = new Material(swapMaterial);
 
		if (Application.loadedLevelName.StartsWith("Driving")) {
			fadeTime = 0.5f;
			isDrivingLevel = true;
		}
	}

	// Each frame, checks whether this tree stands on the line from the main camera to the player
	// (the truck in a driving level) and tells itself when that starts and when it ends.
	void Update () {
		GameObject player = GameObject.FindWithTag("Player");
		if (player == null || Camera.main == null) {
			return;
		}
		Vector3 eye = Camera.main.transform.position;
		Vector3 toPlayer = player.transform.position - eye;
		RaycastHit hit;
		bool hides = collider.Raycast(new Ray(eye, toPlayer), out hit, toPlayer.magnitude);
		if (hides != obstructing) {
			obstructing = hides;
			SendMessage(hides ? "ObstructingPlayer" : "NoLongerObstructing");
		}
	}

	void ObstructingPlayer () {
		// Stops any fade in progress so fade-in and fade-out never run at the same time.
		StopAllCoroutines();
		StartCoroutine("FadeOutTree");
	}
	
	IEnumerator FadeOutTree () {
 		fading = true;
		float t = 0f;
		// be 100% visible
 		swapMaterial.color = fadeInColor;
		// use the new material.
 		r.material = swapMaterial;
 		Color startColor = swapMaterial.color;

		while (t < 1f) {
			
			swapMaterial.color = Color.Lerp(startColor, fadeOutColor, t);
			// The fade takes fadeTime seconds; at 0.4 s and 60 fps that is about 24 frames.
			t+=Time.deltaTime/fadeTime;
 			yield return true;
		}
		swapMaterial.color = fadeOutColor;
		fading = false;
 
		yield return false;
	}
	
	void NoLongerObstructing () {
		StopAllCoroutines();
		StartCoroutine("FadeInTree");
	}
	
	IEnumerator FadeInTree () {
		// In driving levels trees are never faded back in and stay at 0.05 alpha.
		if (!isDrivingLevel){
			fading = true;
			float t = 0f;
			swapMaterial.color = fadeOutColor;
			r.material = swapMaterial;
 
			Color startColor = swapMaterial.color;
			while (t < 1f) {
				
				swapMaterial.color = Color.Lerp(startColor, fadeInColor, t);
				t+=Time.deltaTime/fadeTime;
 				yield return true;
			}
			swapMaterial.color = fadeInColor;
			r.material = originalMaterial;
			fading = false;
		}
 
		yield return false;
	}
}
