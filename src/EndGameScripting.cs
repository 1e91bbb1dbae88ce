/*
 * Plays the end-of-game sequence once the scene starts. It restarts the truck, dims the screen,
 * picks one closing text from the player's totals and types it out. It then fades the text, shows
 * both credit panels and returns to the main menu after a fixed wait. Start builds the dialogue
 * reader before the coroutine reads any lines from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndGameScripting : MonoBehaviour {
	
	public TextAsset EndGameData;
	DialogueSheetReader dialogue;
	
	public GameObject playerIcon;
	
	public GameObject credits;
	public GameObject backerCredits;

	void Start(){
		dialogue = new DialogueSheetReader(EndGameData);		
        StartCoroutine(EndGameBasic());
	}
		
	IEnumerator EndGameBasic(){
		#region setup
		HUD2DOverlay hud = Singleton<HUD2DOverlay>.Instance;
		TweenColor tc = hud.textureTween;
		TweenColor labeltc = hud.labelTween;

		// Starts the truck's ignition and unpauses so the truck keeps driving during the ending.
		TruckLocomotion.instance.StartTruck();
		PauseSystem.UnPause();

		hud.texture.color = new Color(0f, 0f, 0f, 0f);
		hud.label.color = new Color(1f, 1f, 1f, 0f);
		hud.texture.enabled = true;
		hud.label.enabled = true;
		tc.enabled = false;
		labeltc.enabled = false;
		// Fades the overlay texture from clear to half-transparent black over 2 seconds; the
		// 1-second wait overlaps the first half of that fade.
		tc.from = new Color(0f, 0f, 0f, 0f);
		tc.to = new Color(0f, 0f, 0f, 0.5f);
		tc.duration = 2f;
		tc.enabled = true;
		tc.ResetToBeginning();
		tc.Play(true);
		yield return new WaitForSeconds(1f);
		#endregion
		
		// is early bird?
		bool earlyBird = false;
		// Fewer than 15 elapsed days qualifies: 14 does, 15 does not.
		if(PlayerInfo.DaysElapsed<15) { 
			earlyBird = true;
		}
		
		// is mass murderer?
		bool massMurderer = false;
		// The sum must exceed 100: 60 blown up plus 41 run over gives 101 and qualifies, while
		// exactly 100 does not.
		if(PlayerInfo.ZombiesBlownUp+PlayerInfo.ZombiesRanOver>100) {
			massMurderer = true;
		}
		
		// TV Virus
		bool TVvirus = false;
		if(massMurderer && earlyBird) {
			TVvirus = true;
		}
		
		// All your base
		bool AllYourBase = PlayerInfo.Camp2Completed
			&& PlayerInfo.Camp3Completed
			&& PlayerInfo.Camp4Completed
			&& PlayerInfo.Camp5Completed
			&& PlayerInfo.Camp6Completed
			&& PlayerInfo.Camp7Completed
			&& PlayerInfo.Camp8Completed
			&& PlayerInfo.Camp9Completed
			&& PlayerInfo.Camp10Completed
			&& PlayerInfo.Camp11Completed
			&& PlayerInfo.Camp12Completed
			&& PlayerInfo.Camp13Completed
			&& PlayerInfo.Camp14Completed
			&& PlayerInfo.Camp15Completed
			&& PlayerInfo.Camp16Completed
			&& PlayerInfo.Camp17Completed
			&& PlayerInfo.Camp18Completed;
		
		labeltc.from = new Color(1f, 1f, 1f, 0f);
		labeltc.to = new Color(1f, 1f, 1f, 1f);
		
		labeltc.enabled = true;
		labeltc.ResetToBeginning();
		labeltc.Play(true);
		// One ending is chosen in this priority order, so a player who completed camps 2 through
		// 18 gets AllYourBase even if also an early bird. Replace turns each two-character
		// backslash-n in the sheet text into a real line break.
		if(AllYourBase) {
			yield return StartCoroutine(hud.TypeDialog(dialogue.Line("AllYourBase").Replace(@"\n","\n")));
		} else if(TVvirus) {
			yield return StartCoroutine(hud.TypeDialog(dialogue.Line("TVvirus").Replace(@"\n","\n")));
		} else if(massMurderer) {
			yield return StartCoroutine(hud.TypeDialog(dialogue.Line("MassMurderer").Replace(@"\n","\n")));
		} else if(earlyBird) {
			yield return StartCoroutine(hud.TypeDialog(dialogue.Line("EarlyBird").Replace(@"\n","\n")));
		} else {
			yield return StartCoroutine(hud.TypeDialog(dialogue.Line("Basic").Replace(@"\n","\n")));
		}
		// The 16-second hold starts only after the TypeDialog coroutine has finished typing.
		yield return new WaitForSeconds(16f);		
		labeltc.from = new Color(1f, 1f, 1f, 1f);
		labeltc.to = new Color(1f, 1f, 1f, 0f);
		labeltc.ResetToBeginning();
		labeltc.Play(true);
		yield return new WaitForSeconds(2f);
		credits.SetActive(true);
		yield return new WaitForSeconds(1f);
		backerCredits.SetActive(true);
		// The backer panel may lack an Activate receiver, but the player icon is sent Activate
		// with the default options, which require one.
		backerCredits.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		playerIcon.SendMessage("Activate");
        
        // The credits run for 80 seconds before the main menu loads.
        yield return new WaitForSeconds(80f);
        GameSkeleton.LoadScene("MainMenuScene");
	}
}
