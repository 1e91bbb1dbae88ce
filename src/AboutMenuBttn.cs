/*
 * A tap sets the main menu camera pan state to Low.
 */
using UnityEngine;

public class AboutMenuBttn : MonoBehaviour {
		public MainMenuCameraPan cam;
	
		void On_SimpleTap(Gesture gesture){
				cam.state = MainMenuCameraPan.State.Low;
			}
	}
