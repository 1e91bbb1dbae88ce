/*
 * Opens and closes a latched double gate as timed coroutines. Opening swings the latch first and
 * moves the two doors half a second later. Closing moves the doors first and the latch a second
 * later. The open flag picks the direction in Activate and is set only when a sequence finishes.
 */
using UnityEngine;
using System.Collections;

public class DynamicGate : MonoBehaviour {

	public bool verbose;
	public AudioClip latchOpenSound;
	public AudioClip latchCloseSound;
	public AudioClip gateOpenSound;
	public AudioClip gateCloseSound;
	
	public RotateBetweenTwo latch;
	public RotateBetweenTwo rightDoor;
	public RotateBetweenTwo leftDoor;
	public bool open;	
	
	public void Activate() {
		if(open) {
			StartCoroutine(CloseGate());
		} else {
			StartCoroutine(OpenGate());
		}
	}
	
	IEnumerator OpenGate() {
		latch.Activate();
		msAudio.PlaySceneSound(latchOpenSound, transform.position);
		// The two quarter-second waits together leave half a second between the latch and the
		// doors.
		yield return new WaitForSeconds(0.25f);
		yield return new WaitForSeconds(0.25f);
		rightDoor.Activate();
		leftDoor.Activate();		
		open = true;
	}
	
	IEnumerator CloseGate() {
		rightDoor.Activate();
		leftDoor.Activate();
		yield return new WaitForSeconds(1f);
		latch.Activate();
		yield return new WaitForSeconds(0.2f);
		msAudio.PlaySceneSound(latchCloseSound, transform.position);
		open = false;
	}
	
	void OnGUI() {
		// The debug button is drawn only while verbose is on.
		if(verbose && GUI.Button(new Rect(10f, 100f, 200f,20f), "Activate!")) {
			Debug.Log("Activating gate!", gameObject);
			Activate();
		}
	}
}
