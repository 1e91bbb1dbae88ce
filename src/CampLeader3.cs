/*
 * Runs a camp leader's fetch quest for medicine as a chain of coroutines, where each state method
 * sets state and calls NextState to start the coroutine named after the new value plus "State".
 * IdleState waits for the awareness event, pauses the game, and then either thanks the player in
 * place if Camp3Completed is set or opens LeaderGreeting or LeaderPrompt2 depending on
 * Camp3Learned. Later prompts offer a completion choice only when PlayerInfo.CampMedsHeld is at
 * least 4, and RewardState then deducts those four and marks the camp complete. EndDialog hides
 * both dialog boxes and unpauses on every return to Idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampLeader3 : Character {
	
	public List<TextAsset> CampDialogues;
	
	bool AwareOfPlayer;
	public DialogueSheetReader dialogue;
	
	/// <summary>
	/// Each name must match a coroutine called name + "State", because NextState starts them by
	/// string.
	/// </summary>
	public enum State { Idle, LeaderGreeting, LeaderPrompt2, InfoPrompt, OkPrompt, NoPrompt, Reward };
	public State state;
	
	/// <summary>
	/// Reads the sheet from the CampLeader component's list at index CampSite minus 2, then starts
	/// from the current state, which is Idle unless it was set elsewhere.
	/// </summary>
	void OnEnable () {
		CharacterName = "Cabo";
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
	/// Adds the awareness handler on entry and removes it only when state leaves Idle, so the
	/// grateful branch below, which stays in Idle, keeps one subscription.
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
				
				// This branch never changes state, so the loop keeps running; EndDialog clears
				// AwareOfPlayer, so the thanks repeat only on a new awareness event.
				if (PlayerInfo.Camp3Completed) {
					//"leader is grateful"	Turn to face player as well..
					yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform));
					yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderGrateful")));
					EndDialog();
				} else if(!PlayerInfo.Camp3Learned){ 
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
	
	//stays in the state until the player says "Yes," "No," or "Rude" and then Idles
	IEnumerator LeaderGreetingState() {
		//turn to look at player
		yield return StartCoroutine(TurnTo(Player_Selrora.Instance.gameObject));
		//"ask"
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LeaderGreeting")));
		//ask reply
		string[] answers = { dialogue.Line("PlayerGreeting"), dialogue.Line("PlayerRude")};
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		// Both options are compared by text, so the order of this array does not matter.
		string answer = answers[PlayerDialog.AskResponse];
		if (answer == dialogue.Line("PlayerGreeting")) {
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LookingAPrompt")));
			yield return StartCoroutine (PlayerDialog.Say(dialogue.Line("PlayerRequestPage"), true));
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LookingBPrompt")));
			
			List<string> answerList = new List<string>();
			// Coming from Idle, Camp3Learned is false here, so the clarification option is listed
			// first.
			if (!PlayerInfo.Camp3Learned) {
				answerList.Add(dialogue.Line("PlayerRequestClarification"));
			}
			// The threshold of 4 equals RewardState's deduction, so a player holding 5 medicines
			// keeps 1 after finishing.
			if (PlayerInfo.CampMedsHeld >= 4) {
				answerList.Add(dialogue.Line("PlayerCanCompleteAlready"));
			} else {
				answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
			}
			answerList.Add(dialogue.Line("PlayerDenyQuest1"));
			answers = answerList.ToArray();
			
			yield return StartCoroutine(PlayerDialog.Ask(answers, true));
			
			// Example: unlearned with 2 medicines gives [clarification, accept, deny]; index 1
			// matches accept and leads to OkPrompt.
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
		// Set before the question, so even a refusal makes the next visit open LeaderPrompt2.
		PlayerInfo.Camp3Learned = true;
		List<string> answerList = new List<string>();
		if (PlayerInfo.CampMedsHeld >= 4) {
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
		PlayerInfo.Camp3Learned = true;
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
		// Below 4 medicines the list holds only the cannot-complete option.
		if (PlayerInfo.CampMedsHeld >= 4) {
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
		// Reached only through options shown at 4 or more medicines, so the count stays at zero or
		// above along those paths.
		PlayerInfo.CampMedsHeld -= 4;
		PlayerInfo.TotalMedsDonated += 4;
		PlayerInfo.Camp3Completed = true;
		EndDialog();
		// The journal page is handed over by switching the player's own state machine.
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		NextState();
	}
	
	/// <summary>
	/// Every return to Idle runs this, so the game is never left paused after a conversation ends.
	/// </summary>
	void EndDialog() {
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
}
