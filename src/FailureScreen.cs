/*
 * Builds the death screen. Awake submits the high score and fills the name, cause of death and
 * camp reached into labels that start fully transparent. It then runs one timed sequence: the
 * headstone activates, each label fades to white and then to the final background tint, and the
 * three labels fade out together. After that a random stat from the player's totals is shown and
 * swapped for another random one without end. Taps return to the main menu only once the third
 * label has faded; the name is saved and the game data reset first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FailureScreen : MonoBehaviour 
{	
	/// <summary>
	/// Static, so it keeps the last value assigned across scenes; otherwise this default text is
	/// shown.
	/// </summary>
	public static string CauseOfDeath = "Eaten by\nZombies";
	
	public UILabel nameText, demiseText, survivalTimeText, statName, statValue;
	public GameObject HeadStone;
	
	Color whiteTrans = new Color(1, 1, 1, 0);
	Color white = new Color(1, 1, 1, 1);
	/// <summary>
	/// Channels are given on a 0–255 scale and divided by 255 to get the 0–1 range.
	/// </summary>
	Color finalbc = new Color(65.0f / 255.0f, 70.0f / 255.0f, 53.0f / 255.0f);
	Color finalbcTrans = new Color(65.0f / 255.0f, 70.0f / 255.0f, 53.0f / 255.0f, 0);
	bool returnToMenuEnabled = false;
	
	void Awake()
	{
		GameSkeleton.SubmitHighScore();
		
		nameText.text = PlayerInfo.Name;
		nameText.color = whiteTrans;
		
		demiseText.text = CauseOfDeath;
		demiseText.color = whiteTrans;
		
		survivalTimeText.text = "Got to\nCamp " + PlayerInfo.CampSite;
		survivalTimeText.color = whiteTrans;
		
		StartCoroutine("FadeTextUp");
	}
	
	IEnumerator FadeTextUp()
	{
		yield return new WaitForSeconds(1.5f);
		HeadStone.SendMessage("Activate");
		yield return new WaitForSeconds(2);
		
		yield return StartCoroutine("FadeText", nameText);
		
		yield return new WaitForSeconds(0.25f);
		
		yield return StartCoroutine("FadeText", demiseText);
		
		yield return new WaitForSeconds(0.25f);
		
		yield return StartCoroutine("FadeText", survivalTimeText);
		
		// Set before the epitaph fades out, so taps also work during the stats cycle.
		returnToMenuEnabled = true;
		
		yield return new WaitForSeconds(2);
		
		yield return StartCoroutine(FadeOutEpitaph());
		yield return StartCoroutine(FadeInStats());
	}
	
	IEnumerator FadeInStats()
	{
		List<string> statNames = new List<string>();
		List<string> statValues = new List<string>();
		statNames.Add("Zombies Ran Over");
		statValues.Add(PlayerInfo.ZombiesRanOver.ToString());
		statNames.Add("Zombies Blown Up");
		statValues.Add(PlayerInfo.ZombiesBlownUp.ToString());
		statNames.Add("Cars Ran Into");
		statValues.Add(PlayerInfo.CarsRanInto.ToString());
		statNames.Add("Total Meds Collected");
		statValues.Add(PlayerInfo.TotalMedsCollected.ToString());
		statNames.Add("Total Food Collected");
		statValues.Add(PlayerInfo.TotalFoodCollected.ToString());
		statNames.Add("Total Parts Collected");
		statValues.Add(PlayerInfo.TotalPartsCollected.ToString());
		statNames.Add("Total Fuel Collected");
		statValues.Add(PlayerInfo.TotalFuelCollected.ToString());
		statNames.Add("Total Meds Donated");
		statValues.Add(PlayerInfo.TotalMedsDonated.ToString());
		statNames.Add("Total Food Donated");
		statValues.Add(PlayerInfo.TotalFoodDonated.ToString());
		statNames.Add("Total Parts Donated");
		statValues.Add(PlayerInfo.TotalPartsDonated.ToString());
		statNames.Add("Total Fuel Donated");
		statValues.Add(PlayerInfo.TotalFuelDonated.ToString());
		
		// With int arguments Random.Range excludes the maximum, so choice runs from 0 to 10 across
		// the 11 stats.
		int choice = Random.Range(0, statNames.Count);
		statName.text = statNames[choice];
		statValue.text = statValues[choice];

		statName.color = finalbcTrans;
		statValue.color = finalbcTrans;
		
		statName.gameObject.SetActive(true);
		statValue.gameObject.SetActive(true);
		float l = 0;
		while(l < 1.0f)
		{
			// l grows by deltaTime, so each fade lasts about one second at any frame rate; Lerp
			// clamps any overshoot past 1.
			l += Time.deltaTime;
			Color bc = Color.Lerp(finalbcTrans, finalbc, l);
			statName.color = bc;
			statValue.color = bc;
			yield return 0;
		}
		
		// Repeats until the scene is left. Each round holds the stat for 2.5 s, fades it out over
		// 1 s, swaps the text, waits 1 s and fades back in; the same stat may be picked again.
		while(true)
		{
			yield return new WaitForSeconds(2.5f);
			l = 0;
			while(l < 1.0f)
			{
				l += Time.deltaTime;
				Color bc = Color.Lerp(finalbc, finalbcTrans, l);
				statName.color = bc;
				statValue.color = bc;
				yield return 0;
			}
			choice = Random.Range(0, statNames.Count);
			statName.text = statNames[choice];
			statValue.text = statValues[choice];
			yield return new WaitForSeconds(1);
			l = 0;
			while(l < 1.0f)
			{
				l += Time.deltaTime;
				Color bc = Color.Lerp(finalbcTrans, finalbc, l);
				statName.color = bc;
				statValue.color = bc;
				yield return 0;
			}
			yield return 0;
		}
	}
	
	IEnumerator FadeOutEpitaph()
	{
		float l = 0;
		Color to = new Color(finalbc.r, finalbc.g, finalbc.b, 0);
		while(l < 1.0f)
		{
			l += Time.deltaTime;
			// Starts from finalbc because FadeText left every label at that color.
			Color bc = Color.Lerp(finalbc, to, l);
			nameText.color = bc;
			demiseText.color = bc;
			survivalTimeText.color = bc;
			yield return 0;
		}
	}
	
	IEnumerator FadeText(UILabel text)
	{
		float l = 0;
		while(l < 1.0f)
		{
			l += Time.deltaTime;
			Color bc = Color.Lerp(whiteTrans, white, l);
			text.color = bc;
			yield return 0;
		}
		
		// Second phase: from white down to the background tint, so the text blends toward the
		// stone.
		l = 0;
		while(l < 1.0f)
		{
			l += Time.deltaTime;
			Color bc = Color.Lerp(white, finalbc, l);
			text.color = bc;
			yield return 0;
		}
	}
	
	void On_SimpleTap(Gesture gesture)
	{
		if(returnToMenuEnabled)
		{
			// Saved to regular preferences before the reset clears PlayerInfo.
			PlayerPrefs.SetString("LastName", PlayerInfo.Name);
			PlayerInfo.ResetGameData();
			GameSkeleton.LoadScene("MainMenuScene");
		}
	}
}
