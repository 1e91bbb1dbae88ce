/*
 * A tap loads the level stored as the one to continue from.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour 
{
	void On_SimpleTap(Gesture gesture)
	{
		GameSkeleton.LoadScene(PlayerInfo.ContinueLevel);
	}
}
