/*
 * Runs the camp mechanic NPC as a two-state coroutine machine, started from OnEnable with the same
 * name-based NextState dispatch. In Idle, an approaching player is sent to HeadOut once the truck
 * has health 3 and fuel 0.25 or more. Otherwise the player gets a repair/refuel menu that spends
 * camp parts and gas. HeadOut opens the truck store: Ok clears camp stock, saves and loads
 * DrivingLevel, while any other result returns to Idle. The object deactivates itself when
 * PlayerInfo.CampSite is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mechanic : Character
{
	/// <summary>
	/// Found by type in OnEnable, replacing any Inspector value.
	/// </summary>
	public MechanicTruck mechanicTruck;
	
	public TextAsset 			MechanicDialogue;
	
	/// <summary>
	/// Names plus "State" must match the coroutine methods, since NextState starts them by string.
	/// </summary>
	public enum State
	{
		Idle, 	// general Loop - will retain here until called to HeadOut, 
		HeadOut, 
		}
	public State state;
	
	// Proximity Triggers
	bool AwareOfPlayer;

	DialogueSheetReader dialogue;
	
	/// <summary>
	/// Runs on every enable, so each enable outside Characters_EditScene with a nonzero campsite
	/// starts a new coroutine for the current state.
	/// </summary>
	void OnEnable()
	{

	
	
	if (Application.loadedLevelName == "CampSite1")
		{
			CharacterName = "Logan";
		}
		if (Application.loadedLevelName == "CampSite2")
		{
			CharacterName = "Ayden";
		}		
		if (Application.loadedLevelName == "CampSite3")
		{
			CharacterName = "Aiden";
		}
		if (Application.loadedLevelName == "CampSite4")
		{
			CharacterName = "Jose";
		}
		if (Application.loadedLevelName == "CampSite5")
		{
			CharacterName = "Oliver";
		}
		if (Application.loadedLevelName == "CampSite6")
		{
			CharacterName = "Jesus";
		}
		if (Application.loadedLevelName == "CampSite7")
		{
			CharacterName = "Hayseuss";
		}
		if (Application.loadedLevelName == "CampSite8")
		{
			CharacterName = "Jonathan";
		}		
		if (Application.loadedLevelName == "CampSite9")
		{
			CharacterName = "Jack";
		}
		if (Application.loadedLevelName == "CampSite10")
		{
			CharacterName = "Sebass";
		}	
		if (Application.loadedLevelName == "CampSite11")
		{
			CharacterName = "Julian";
		}
		if (Application.loadedLevelName == "CampSite12")
		{
			CharacterName = "Nathan";
		}
		if (Application.loadedLevelName == "CampSite13")
		{
			CharacterName = "Andy";
		}
		if (Application.loadedLevelName == "CampSite14")
		{
			CharacterName = "Blake";
		}
		if (Application.loadedLevelName == "CampSite15")
		{
			CharacterName = "Dominic";
		}
		if (Application.loadedLevelName == "CampSite16")
		{
			CharacterName = "Carter";
		}
		if (Application.loadedLevelName == "CampSite17")
		{
			CharacterName = "Luke";
		}	
		if (Application.loadedLevelName == "CampSite18")
		{
			CharacterName = "Evan";
		}
		
		
		mechanicTruck = FindObjectOfType(typeof(MechanicTruck)) as MechanicTruck;
		// The edit scene gets only the name and truck reference, with no dialogue or state
		// machine.
		if (Application.loadedLevelName != "Characters_EditScene")
		{
			if (PlayerInfo.CampSite == 0)
			{
				gameObject.SetActive(false);
			}
			else
			{
				dialogue = new DialogueSheetReader(MechanicDialogue);
				NextState();
			}
		}
	}
	
	void PlayerEnteredAwareness(object sender, System.EventArgs ea)
	{    
		Debug.Log ("Player Entered Awareness");
		AwareOfPlayer = true;
	}

	void NextState()
	{
		string methodName = state.ToString()+"State";
		StartCoroutine(methodName);
	}
	
	/// <summary>
	/// Polls for the player each frame while state is Idle, then hands over to whatever state was
	/// set.
	/// </summary>
	IEnumerator IdleState()
	{
		anim.CrossFade("npcidle",0.25f);
		anim["npcidle"].speed = 1.5f;
		AwareOfPlayer = false;
		awareness.AwarenessEntered += new System.EventHandler(PlayerEnteredAwareness);

		while (state == State.Idle)
		{ 
			if (AwareOfPlayer)
			{
		
				anim.CrossFade("npcChatA",0.25f);
				PauseSystem.Pause();
				

				if (PlayerInfo.TruckHealth >= 3 && PlayerInfo.TruckFuel >= .25f)
				{
					state = State.HeadOut;
				}
				else
				{
					// Only the needed actions are offered, with Nevermind always last. Example:
					// health 3 and fuel 0.1 give {Refuel Truck, Nevermind}.
					List<string> choicesList = new List<string>();
				
					if (PlayerInfo.TruckHealth < 3)
					{
						choicesList.Add("Repair Truck");
					}
					if (PlayerInfo.TruckFuel < .25f)
					{
						choicesList.Add("Refuel Truck");
						
					}
					choicesList.Add("Nevermind");
					
					yield return StartCoroutine(NPCDialog.Say(gameObject,"Mechanic",dialogue.Line("MConvoPrompt"),false,false));
					
					string[] choices = choicesList.ToArray();
					yield return StartCoroutine(PlayerDialog.Ask(choices));
					// The index maps into the array built above, so branches compare the chosen
					// text rather than a fixed position.
					string response = choices[PlayerDialog.AskResponse];
					if (response == "Refuel Truck") 	
					{
						if (PlayerInfo.CampGasHeld == 0)	
						{
							yield return StartCoroutine(NPCDialog.Say(gameObject,"Mechanic",dialogue.Line("NotEnoughGasToRefuel"), false));
						}
						else
						{
							// One unit of camp gas refills the tank fully, whatever its current
							// level.
							PlayerInfo.TruckFuel = 1;
							PlayerInfo.CampGasHeld--;
							yield return StartCoroutine(NPCDialog.Say(gameObject,"Mechanic",dialogue.Line("RefueledYourGas"),false));
						}
						PauseSystem.UnPause();
						
					} else if (response == "Repair Truck") 	
					{
						bool haveEnoughParts = false;
						int partsNeeded = 0;

						// partsNeeded is 1 for health 1 or 2 and stays 0 otherwise. A repair adds
						// twice the parts spent: health 2 with 1 part gives health 4 and 0 parts.
						if(PlayerInfo.TruckHealth == 2)	partsNeeded = 1;
						else if(PlayerInfo.TruckHealth == 1)	partsNeeded = 1;
						
						if(PlayerInfo.CampPartsHeld >= partsNeeded) haveEnoughParts = true;	
						if (!haveEnoughParts)
						{
							yield return StartCoroutine(NPCDialog.Say(gameObject,"Mechanic",string.Format(dialogue.Line("NotEnoughParts"),partsNeeded),false));
						}
						else
						{
							yield return StartCoroutine(NPCDialog.Say(gameObject,"Mechanic",dialogue.Line("YesRepairPrompt"),true));
							PlayerInfo.CampPartsHeld-= partsNeeded;
							PlayerInfo.TruckHealth += (partsNeeded *2);
						}
						PauseSystem.UnPause();
						
					}
					else 
					{
						PauseSystem.UnPause();
					}
				}
		
				NPCDialog.Hide();
				PlayerDialog.Hide();
			}
			
			// Cleared every frame, so one awareness event opens the menu at most once.
			AwareOfPlayer = false;
			yield return 0;
		}
		awareness.AwarenessEntered -= new System.EventHandler(PlayerEnteredAwareness);	
		NextState();
	}
		
	/// <summary>
	/// Each loop body ends by setting state to Idle, so it runs one store pass and NextState
	/// returns to IdleState.
	/// </summary>
	IEnumerator HeadOutState()
	{
		while (state == State.HeadOut)
		{	
			mechanicTruck.Open();
			
			
			yield return StartCoroutine(NPCDialog.Say(gameObject,"Mechanic",dialogue.Line("StorePrompt"),false));
			
			while (mechanicTruck.dialogState == DialogState.Open)
			{
				yield return false ;
			}
			
			if (mechanicTruck.dialogState == DialogState.Ok)
			{
				string lastLine = string.Empty;

				// Picks one of the two closing lines with even odds.
				if (Random.Range(0f,1f) < .5f)
				{
					lastLine = dialogue.Line("StoreEndA");
				}
				else
				{
					lastLine = dialogue.Line("StoreEndB");
				}
				yield return StartCoroutine(NPCDialog.Say(gameObject,"Mechanic",lastLine,true,false));
				// Camp stock is zeroed and saved before the driving scene is loaded.
				PlayerInfo.CampMedsHeld = 0;
				PlayerInfo.CampFoodHeld = 0;
				PlayerInfo.CampPartsHeld = 0;
				PlayerInfo.CampGasHeld = 0;
								
				PlayerInfo.Save();
				GameSkeleton.LoadScene("DrivingLevel");
			} 
			else
			{
				mechanicTruck.Close();
				PauseSystem.UnPause();
				yield return StartCoroutine(NPCDialog.Say(gameObject,"Mechanic",dialogue.Line("NoLeavePrompt"),true,false));
			}
		
			NPCDialog.Hide();
			PlayerDialog.Hide();
			
			AwareOfPlayer = false;
			state = State.Idle;
			yield return 0;	
		} 
		awareness.AwarenessEntered -= new System.EventHandler(PlayerEnteredAwareness);	
		NextState();
	}

}
