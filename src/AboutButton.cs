/*
 * A tap pans the menu camera to its About node and restarts the credits scroller.
 */
using UnityEngine;
using System.Collections;

public class AboutButton : MonoBehaviour 
{
	public MainMenuCameraPan cam;
	
	public GameObject CreditsScroller;
		
	void On_SimpleTap(Gesture gesture)
	{
		StartCoroutine("GoToAbout");
	}
	
	IEnumerator GoToAbout()
	{
		cam.state = MainMenuCameraPan.State.About;
		CreditsScroller.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		// Activate waits half a second after Reset, while the camera is panning.
		yield return new WaitForSeconds(0.5f);
		CreditsScroller.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
	}
}
