/*
 * Opens the journal scene on tap, except in scenes whose name starts with CollectionLevel, where
 * the player says a refusal line instead.
 */
using UnityEngine;
using System.Collections;

public class JournalButton : MonoBehaviour 
{
	void On_SimpleTap(Gesture gesture)
	{
		if(Application.loadedLevelName.StartsWith("CollectionLevel"))
		{
			StartCoroutine(DontReadInTheField());
		}
		else
		{
			GameSkeleton.LoadScene("JournalScene");
		}
	}
	
	IEnumerator DontReadInTheField()
	{
		yield return StartCoroutine(PlayerDialog.Say("It's too dangerous to read out here!", true));
		PlayerDialog.Hide();
		yield return 0;
	}
}
