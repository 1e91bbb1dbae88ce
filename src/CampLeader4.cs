/*
 * Runs a camp leader's search quest as a chain of coroutines, where each state method sets state
 * and calls NextState to start the coroutine named after the new value plus "State". IdleState
 * waits for the awareness event, pauses the game, and either thanks the player if Camp4Completed
 * is set or opens LeaderPrompt or LeaderPrompt2 depending on Camp4Learned. PlayerInfo.Camp4Located
 * decides whether the player can finish the quest; RewardState sets Camp4Completed and grants the
 * journal page. EndDialog unpauses on each return to Idle, and OnGUI offers a verbose-only button
 * that sets Camp4Located.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampLeader4 : Character {
	
	bool AwareOfPlayer;
	public DialogueSheetReader dialogue;
	
	/// <summary>
	/// Names must match coroutine names minus the "State" suffix, since NextState starts them by
	/// string.
	/// </summary>
	public enum State { Idle, LeaderPrompt, LeaderPrompt2, InfoPrompt, OkPrompt, NoPrompt, Reward };
	public State state;
	
	/// <summary>
	/// The sheet is read from the CampLeader component's list at CampSite minus 2, so camp site 4
	/// reads entry 2.
	/// </summary>
	void OnEnable () {
		CharacterName = "Cleveland";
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
	/// Polls once per frame and holds one awareness subscription for as long as state stays Idle.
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
				
				// The grateful branch leaves state at Idle, so the loop continues; EndDialog
				// clears AwareOfPlayer, so the thanks replay only on the next awareness event.
				if (PlayerInfo.Camp4Completed) {
					//"leader is grateful"	Turn to face player as well..
					
					yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform));
					yield return StartCoroutine(NPCDialog.Say(this,dialogue.Line("LeaderGrateful")));
					EndDialog();
				} else if(!PlayerInfo.Camp4Learned){ 
					state = State.LeaderPrompt;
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
	
	IEnumerator LeaderPromptState() {
		//turn to look at player
		yield return StartCoroutine(TurnTo(Player_Selrora.Instance.gameObject));
		//"ask"
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LeaderPrompt")));
		//question
		string[] answers = { dialogue.Line("PlayerGreeting"), dialogue.Line("PlayerRude")};
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		// Matched by text rather than index, like every later choice in this class.
		string answer = answers[PlayerDialog.AskResponse];
		if (answer == dialogue.Line("PlayerGreeting")) {
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LookingAPrompt")));
			yield return StartCoroutine (PlayerDialog.Say(dialogue.Line("PlayerRequestPage"), true));
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LookingBPrompt")));
			
			List<string> answerList = new List<string>();
			
			if (!PlayerInfo.Camp4Learned) {
				answerList.Add(dialogue.Line("PlayerRequestClarification"));
			}
			// Located players may claim the reward at once instead of accepting the quest.
			if (PlayerInfo.Camp4Located) {
				answerList.Add(dialogue.Line("PlayerCanCompleteAlready"));
			} else {
				answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
			}
			answerList.Add(dialogue.Line("PlayerDenyQuest1"));
			answers = answerList.ToArray();
			
			yield return StartCoroutine(PlayerDialog.Ask(answers, true));
			
			// Example: unlearned and located gives [clarification, can-complete, deny]; index 1
			// leads to Reward.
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
		// Set before the question, so declining still makes the next visit open LeaderPrompt2.
		PlayerInfo.Camp4Learned = true;
		List<string> answerList = new List<string>();
		if (PlayerInfo.Camp4Located) {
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
		
		// Waits one frame before handing over to the next state.
		yield return 0;
		NextState();
	}
	
	
	
	IEnumerator OkPromptState() {
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("OkPrompt")));
		PlayerInfo.Camp4Learned = true;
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
		// This second talk offers no choice: Camp4Located alone decides between the reward and
		// another try.
		if (PlayerInfo.Camp4Located) {
			yield return StartCoroutine (PlayerDialog.Say(dialogue.Line("PlayerCanComplete"), true));
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("InfoPrompt2")));
			state = State.Reward;
		} else {
			yield return StartCoroutine (PlayerDialog.Say(dialogue.Line("PlayerCannotComplete"), true));
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LeaderKeepTrying")));
			EndDialog();
			state = State.Idle;
		}
		NextState();
	}
	
	//Reward state
	IEnumerator RewardState() {
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("RewardPrompt")));
		// From now on Idle takes the grateful branch instead of starting a conversation.
		PlayerInfo.Camp4Completed = true;
		EndDialog();
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		NextState();
	}
	
	void EndDialog() {
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
	
	
	/// <summary>
	/// Drawn only when verbose is set; each click sets Camp4Located to true, and the label shows
	/// its current value.
	/// </summary>
	void OnGUI () {
		if (verbose) {
			if (GUI.Button(new Rect(300, 100, 200, 20), "Camp4Located: " + PlayerInfo.Camp4Located.ToString())) {
				PlayerInfo.Camp4Located = true;
			}
		}
	}
}
