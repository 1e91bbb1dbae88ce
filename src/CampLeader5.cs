/*
 * Runs a camp leader's fuel quest as a chain of coroutines, where each state method sets state and
 * calls NextState to start the coroutine named after the new value plus "State". IdleState waits
 * for the awareness event, pauses the game, and either thanks the player if Camp5Completed is set
 * or opens LeaderGreeting or LeaderPrompt2 depending on Camp5Learned. Completion is offered only
 * when PlayerInfo.CampGasHeld is at least 4, and RewardState moves those four into
 * TotalFuelDonated and marks the camp complete. EndDialog hides both dialog boxes and unpauses on
 * each return to Idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampLeader5 : Character {
	
	public List<TextAsset> CampDialogues;
	
	bool AwareOfPlayer;
	public DialogueSheetReader dialogue;
	
	/// <summary>
	/// Each name must have a matching coroutine called name + "State", because NextState starts
	/// them by string.
	/// </summary>
	public enum State { Idle, LeaderGreeting, LeaderPrompt2, InfoPrompt, OkPrompt, NoPrompt, Reward };
	public State state;
	
	/// <summary>
	/// Reads the sheet from the CampLeader component's list at index CampSite minus 2, then starts
	/// from the current state, which is Idle by default.
	/// </summary>
	void OnEnable () {
		CharacterName = "Tom Parker";
		CampLeader camp = gameObject.GetComponent<CampLeader>();
		dialogue = new DialogueSheetReader(camp.CampDialogues[PlayerInfo.CampSite-2]);
		
		NextState();
	}
	void PlayerEnteredAwareness(object sender, System.EventArgs ea) {
		AwareOfPlayer = true;
	}
	void NextState() {
		string methodName = state.ToString() + "State";
		StartCoroutine(methodName);
	}
	
	
	
	/// <summary>
	/// Adds the awareness handler on entry and removes it once state leaves Idle, checking the flag
	/// once per frame in between.
	/// </summary>
	IEnumerator IdleState()
	{
		anim.CrossFade("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;
		
		AwareOfPlayer = false;
		awareness.AwarenessEntered += new System.EventHandler(PlayerEnteredAwareness);
		while(state == State.Idle)
		{
			if (AwareOfPlayer)
			{
				//Stop in place
				
				PauseSystem.Pause();
				
				// The grateful branch keeps state at Idle, so the loop goes on; EndDialog clears
				// AwareOfPlayer, so the thanks repeat only on a new awareness event.
				if (PlayerInfo.Camp5Completed) {
					//"leader is grateful"	Turn to face player as well..
					yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform));
					yield return StartCoroutine(NPCDialog.Say(this,dialogue.Line("LeaderGrateful")));
					EndDialog();
				} else if(!PlayerInfo.Camp5Learned){ 
					state = State.LeaderGreeting;
				}	else {
					state = State.LeaderPrompt2;
				}
				
			}
			yield return 0;
		}
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		
		//do the next state
		NextState();
	}
	
	IEnumerator LeaderGreetingState() {
		//turn to look at player
		yield return StartCoroutine(TurnTo(Player_Selrora.Instance.gameObject));
		//"ask"
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LeaderGreeting")));
		//ask reply
		string[] answers = { dialogue.Line("PlayerGreeting"), dialogue.Line("PlayerRude")};
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		// Matched by text; a reply matching neither line leaves state unchanged, and NextState
		// reruns this greeting.
		string answer = answers[PlayerDialog.AskResponse];
		if (answer == dialogue.Line("PlayerGreeting")) {
			yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("LookingAPrompt")));
			yield return StartCoroutine (PlayerDialog.Say(dialogue.Line("PlayerRequestPage"), true));
			yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("LookingBPrompt")));
			
			List<string> answerList = new List<string>();
			if (!PlayerInfo.Camp5Learned) {
				answerList.Add(dialogue.Line("PlayerRequestClarification"));
			}
			// The threshold of 4 equals RewardState's deduction; with 6 gas, finishing leaves 2.
			if (PlayerInfo.CampGasHeld >= 4) {
				answerList.Add(dialogue.Line("PlayerCanCompleteAlready"));
			} else {
				answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
			}
			answerList.Add(dialogue.Line("PlayerDenyQuest1"));
			answers = answerList.ToArray();
			
			yield return StartCoroutine(PlayerDialog.Ask(answers, true));
			
			// Example: unlearned with 1 gas gives [clarification, accept, deny]; index 0 leads to
			// InfoPrompt.
			string retAnswer = answers[PlayerDialog.AskResponse];
			if (retAnswer == dialogue.Line("PlayerRequestClarification")) {
				state = State.InfoPrompt;
			} else if (retAnswer == dialogue.Line("PlayerCanCompleteAlready")) {
				state = State.Reward;
			} else if (retAnswer == dialogue.Line("PlayerAcceptQuest1")) {
				state = State.OkPrompt;
			} else if (retAnswer == dialogue.Line("PlayerDenyQuest1")) {
				state = State.NoPrompt;
			}
		} else if (answer == dialogue.Line("PlayerRude")) {
			EndDialog();
			state = State.Idle;
		}

		NextState();
	}
	
	
	IEnumerator InfoPromptState() {
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("InfoPrompt")));
		// Set before the question, so any answer makes the next visit open LeaderPrompt2.
		PlayerInfo.Camp5Learned = true;
		List<string> answerList = new List<string>();
		if (PlayerInfo.CampGasHeld >= 4) {
			answerList.Add(dialogue.Line("PlayerCanCompleteAlready2"));
		} else {
			answerList.Add(dialogue.Line("PlayerAcceptQuest2"));
		}
		answerList.Add(dialogue.Line("PlayerDenyQuest2"));
		string[] answers = answerList.ToArray();
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		
		string retAnswer = answers[PlayerDialog.AskResponse];
		if (retAnswer == dialogue.Line("PlayerCanCompleteAlready2")) {
			state = State.Reward;
		} else if (retAnswer == dialogue.Line("PlayerAcceptQuest2")) {
			state = State.OkPrompt;
		} else if (retAnswer == dialogue.Line("PlayerDenyQuest2")) {
			state = State.NoPrompt;
		}
		
		yield return 0;
		NextState();
	}
	
	
	
	IEnumerator OkPromptState() {
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("OkPrompt")));
		PlayerInfo.Camp5Learned = true;
		EndDialog();
		state = State.Idle;
		NextState();
	}
	
	IEnumerator NoPromptState() {
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("NoPrompt")));
		EndDialog();
		state = State.Idle;
		NextState();
	}
	
	
	//Start the 2nd conversation here
	IEnumerator LeaderPrompt2State() {
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LeaderPrompt2")));
		List<string> answerList = new List<string>();
		// Below 4 gas the list holds only the cannot-complete option, at index 0.
		if (PlayerInfo.CampGasHeld >= 4) {
			answerList.Add(dialogue.Line("PlayerCanComplete"));
		}
		answerList.Add(dialogue.Line("PlayerCannotComplete"));
		string[] answers = answerList.ToArray();
		
		
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		
		string retAnswer = answers[PlayerDialog.AskResponse];
		
		if (retAnswer == dialogue.Line("PlayerCanComplete")) {
			state = State.Reward;
		} else if (retAnswer == dialogue.Line("PlayerCannotComplete")) {
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LeaderKeepTrying")));
			EndDialog();
			state = State.Idle;
		}
		// Waits one frame before handing over to the next state.
		yield return 0;
		NextState();
	}
	
	//Reward state
	IEnumerator RewardState() {
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("RewardPrompt")));
		// Reached only through options shown at 4 or more gas, so the count cannot drop below zero
		// along those paths.
		PlayerInfo.CampGasHeld -= 4;
		PlayerInfo.TotalFuelDonated += 4;
		PlayerInfo.Camp5Completed = true;
		EndDialog();
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		NextState();
	}
	
	/// <summary>
	/// Called on every path back to Idle, which releases the pause taken in IdleState.
	/// </summary>
	void EndDialog() {
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
}
