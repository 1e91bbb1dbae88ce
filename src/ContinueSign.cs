/*
 * Hides this sign when no player name has been saved yet.
 */
using UnityEngine;
using PreviewLabs;

public class ContinueSign : MonoBehaviour
{
	void Start()
	{
		if(!FastPlayerPrefs.HasKey("Name"))
		{
			gameObject.SetActive(false);
		}
	}
}
