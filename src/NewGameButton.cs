/*
 * On tap, copies any saved name to LastName, records an analytics event and user, and loads the
 * new game scene.
 */
using UnityEngine;
using PreviewLabs;

public class NewGameButton : MonoBehaviour 
{
	void On_SimpleTap(Gesture gesture)
	{
		if(FastPlayerPrefs.HasKey("Name"))
		{
			PlayerPrefs.SetString("LastName", FastPlayerPrefs.GetString("Name"));
		}

		GA.API.Design.NewEvent("NewGameButtonPressed");

 		GA.API.User.NewUser(GA_User.Gender.Unknown, 1981, 42);

		GameSkeleton.LoadScene("NewGameScene");
	}
}
