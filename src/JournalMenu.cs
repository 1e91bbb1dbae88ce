/*
 * Loads the main menu scene on tap through Unity's LoadLevel.
 */
using UnityEngine;

public class JournalMenu : MonoBehaviour 
{
	void On_SimpleTap(Gesture gesture)
	{
		Application.LoadLevel("MainMenuScene");
	}
}
