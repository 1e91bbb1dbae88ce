/*
 * Runs player-name entry: it prefills a name, opens the touch keyboard, mirrors edits to a label
 * and, on confirm, stores the name, sets first-play flags, applies any name cheat and loads the
 * next scene. The active state of imNewCover carries the continue-or-new choice. It is set from
 * the stored name, from edits and from imNewTouch taps, and is read once the keyboard closes.
 * Cancelling returns to the main menu.
 */
using UnityEngine;
using System.Collections;

public class NameInput : MonoBehaviour {
	public 	string inputText = string.Empty;
	public  UILabel nameLabel;
	public	GameObject imNewCover;
	
	private TouchScreenKeyboard keyboard;
	private string LastName;
	
	public bool verbose = false;
	
	// Use this for initialization
	void Start () {
		// Game data is reset first, so a prefill from PlayerInfo.Name reads the reset value.
		PlayerInfo.ResetGameData();
		if (PlayerPrefs.HasKey("LastName")) {
			LastName = PlayerPrefs.GetString("LastName");
			inputText = LastName;
			nameLabel.text = LastName;
			if (verbose) Debug.Log("Had a Last Name - " + LastName);
			// A stored name shows the cover, so that run continues unless the player changes the
			// name.
			imNewCover.SetActive(true);
		} else {
			inputText = PlayerInfo.Name;
			imNewCover.SetActive(false);
		}
		StartCoroutine("InputNameSequence");
	}


	IEnumerator InputNameSequence() {
	
		// The keyboard opens one second after the scene starts; the loop below then polls it once
		// a frame.
		yield return new WaitForSeconds (1f);
		keyboard = TouchScreenKeyboard.Open(inputText);

		
		while (!keyboard.done) {  
			if (keyboard.wasCanceled) {
				GameSkeleton.LoadScene ("MainMenuScene");
				yield break;
			}
			if (keyboard.text != inputText) {
				inputText = keyboard.text;
				if (verbose)
					Debug.Log(this.tagString(inputText));
				// Names longer than 12 characters are cut to their first 11 and written back to
				// the keyboard. A 13-character entry becomes 11 characters, while exactly 12 are
				// kept.
				if (inputText.Length > 12) {
					inputText=inputText.Substring(0,11);
					keyboard.text = inputText;
				}
				
				nameLabel.text = inputText;
				
				if (PlayerPrefs.HasKey("LastName")) {
					LastName = PlayerPrefs.GetString("LastName");
					// An edit away from the stored name hides the cover, which starts a fresh run
					// under that name; coming back to the stored name shows it again.
					if (inputText == LastName) {
						if (!imNewCover.activeSelf) {
							imNewCover.SetActive(true);
						}

					} else  {
						imNewCover.SetActive(false);
					}
				}
			}
			
			yield return true;
		}	
		yield return new WaitForSeconds (1f);

		if (!keyboard.wasCanceled) {
			
			// Camp1Completed is cleared on both paths; only FirstPlayWithName depends on the cover
			// and is false while the cover is shown.
			if (imNewCover.activeSelf) {
				PlayerInfo.FirstPlayWithName = false;
				PlayerInfo.Camp1Completed = false;
			} else {
				PlayerInfo.FirstPlayWithName = true;
				PlayerInfo.Camp1Completed = false;
			}
			


			
			PlayerPrefs.SetString("LastName", inputText);
			PlayerPrefs.Save();
			nameLabel.text = inputText;
			PlayerInfo.Name = inputText;
			// Runs after PlayerInfo.Name is set, because the " Selrora" check reads PlayerInfo.Name,
			// not the argument.
			bool cheaty = NameBasedCheat(inputText);
			PlayerInfo.Save();
			
			
			// Only a new name without a cheat gets health 3 and the tutorial; cheat names and
			// continuing players go to CampSite.
			if (PlayerInfo.FirstPlayWithName) {
				if (!cheaty) {
					PlayerInfo.PlayerHealth = 3;
					GameSkeleton.LoadScene ("CollectionLevel_TutorialScene");
				} else {
					GameSkeleton.LoadScene ("CampSite");
				}
			} else {
				GameSkeleton.LoadScene ("CampSite"); // Start on whatever campsite you need
			}
		} else {
			GameSkeleton.LoadScene("MainMenuScene");
			yield break;
		}
		
		
	}
	
	
	/// <summary>
	/// Returns true for any recognised name; each starts with a leading space. " Selrora7" sets
	/// CampSite 7, and numbers above 18 clamp to 18 with all camps completed.
	/// </summary>
	public static bool NameBasedCheat(string inputText) {
		bool res = true;
		if (PlayerInfo.Name.StartsWith(" Selrora")) {
			// With no digits in the name, or with a digit value of 0 or 1, neither branch below
			// runs, so CampSite keeps its value yet true is still returned.
			int intCheat = 1;
			
			// Only the first run of digits counts: " Selrora12x5" gives 12.
			string campDigits = System.Text.RegularExpressions.Regex.Match(PlayerInfo.Name,@"\d+").Value;
			if (campDigits != string.Empty) {
				intCheat = int.Parse(campDigits);
				
			}
			
			if (intCheat > 1 && intCheat <= 18) {
				PlayerInfo.CampSite = intCheat;
				
			}  else if (intCheat > 18) {
				PlayerInfo.CampSite = 18;
				PlayerInfo.Camp1Completed  = true;
				PlayerInfo.Camp2Completed  = true;
				PlayerInfo.Camp3Completed  = true;
				PlayerInfo.Camp4Completed  = true;
				PlayerInfo.Camp5Completed  = true;
				PlayerInfo.Camp6Completed  = true;
				PlayerInfo.Camp7Completed  = true;
				PlayerInfo.Camp8Completed  = true;
				PlayerInfo.Camp9Completed  = true;
				PlayerInfo.Camp10Completed = true; 
				PlayerInfo.Camp11Completed = true;
				PlayerInfo.Camp12Completed = true;
				PlayerInfo.Camp13Completed = true;
				PlayerInfo.Camp14Completed = true;
				PlayerInfo.Camp15Completed = true;
				PlayerInfo.Camp16Completed = true;
				PlayerInfo.Camp17Completed = true;
				PlayerInfo.Camp18Completed = true;
			}
		} else if (inputText == " TVVirus") {
			PlayerInfo.CampSite = 18;	
			PlayerInfo.ZombiesBlownUp = 60;
			PlayerInfo.ZombiesRanOver = 60;
			PlayerInfo.DaysElapsed = 5;
		} else if (inputText == " Murderer") {
			PlayerInfo.CampSite = 18;	
			PlayerInfo.ZombiesBlownUp = 60;
			PlayerInfo.ZombiesRanOver = 60;
			PlayerInfo.DaysElapsed = 18;
		}  else if (inputText == " EarlyBird") {
			PlayerInfo.CampSite = 18;	
			PlayerInfo.DaysElapsed = 5;
		} else if (inputText == " AdFree")
		{
			GameSkeleton.instance.IsFreeVersion = false;
		} else {
			res = false;
		}
		return res;
		}
	
}
