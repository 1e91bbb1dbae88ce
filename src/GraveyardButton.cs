/*
 * A tap puts the menu camera in its Graveyard state, which pans it there.
 */
using UnityEngine;
using System.Collections;

public class GraveyardButton : MonoBehaviour 
{
	public MainMenuCameraPan cam;
	
	void On_SimpleTap(Gesture gesture)
	{
		StartCoroutine("GoToAbout");
	}
	
	IEnumerator GoToAbout()
	{
		cam.state = MainMenuCameraPan.State.Graveyard;
		yield return new WaitForSeconds(0.5f);
	}
}
