/*
 * Runs a camp leader as a coroutine state machine: each State value names an IEnumerator method,
 * and NextState starts the one for the current state. Idle waits for the awareness event, pauses
 * the game and branches on Camp9Completed and Camp9Learned in PlayerInfo. The greeting, info and
 * follow-up states offer a finishing option only when the player holds at least four parts. Reward
 * moves those four from CampPartsHeld to TotalPartsDonated and marks the camp completed. Each path
 * back to Idle calls EndDialog first, so the dialog closes and the game resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampLeader9 : Character
{
	/// <summary>
	/// Each member must have a matching method named member plus "State", since NextState starts
	/// coroutines by that string.
	/// </summary>
	public enum State
	{
		Idle,
		LeaderGreeting,
		LeaderPrompt2,
		InfoPrompt,
		OkPrompt,
		NoPrompt,
		Reward
	}
	
	public List<TextAsset> CampDialogues;
	
	bool AwareOfPlayer;
	public DialogueSheetReader dialogue;
	public State state = State.Idle;
	
	void OnEnable()
	{
		CharacterName = "Bill Colter";
		
		CampLeader camp = gameObject.GetComponent<CampLeader>();
		// Picks the sheet at CampSite minus two from the CampLeader component on this object. For
		// example, CampSite 9 reads entry 7.
		dialogue = new DialogueSheetReader(camp.CampDialogues[(PlayerInfo.CampSite-2)]);
		NextState();
	}
	
	void PlayerEnteredAwareness(System.Object sender, System.EventArgs ea) {
		AwareOfPlayer = true;
	}
	
	void NextState() {
		string methodName = state.ToString() + "State";
		StartCoroutine(methodName);
	}
	
	#region State Functions
	
	IEnumerator IdleState() {
		anim.CrossFade("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f; 
		AwareOfPlayer = false;
		// The handler is attached only while this loop runs and detached before the next state
		// starts, so repeated visits to Idle do not stack handlers.
		awareness.AwarenessEntered += PlayerEnteredAwareness;
		while(state == State.Idle)
		{			
			if (AwareOfPlayer)
			{
				PauseSystem.Pause();
				// A completed camp is greeted with the grateful line and left in Idle; EndDialog
				// resets AwareOfPlayer, so the line plays again only on the next awareness event.
				if (PlayerInfo.Camp9Completed) {
					yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform));
					yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderGrateful"), false));
					EndDialog();
				}
				else if (!PlayerInfo.Camp9Learned) {
					state = State.LeaderGreeting;
				} else {
					state = State.LeaderPrompt2;
				}	
			}
			yield return 0;
		}
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		NextState();
	}
	
	IEnumerator LeaderGreetingState() {
		yield return StartCoroutine(TurnTo(Player_Selrora.Instance.gameObject));
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderGreeting"), false));
		string[] answers = new string[]{ dialogue.Line("PlayerGreeting"), dialogue.Line("PlayerRude") };
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		string answer = answers[PlayerDialog.AskResponse];
		if (answer == dialogue.Line("PlayerGreeting")) {
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingAPrompt"), false));
			yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerRequestPage"), true));
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingBPrompt"), false));
			List<string> answerList = new List<string>();
			if (!PlayerInfo.Camp9Learned){
				answerList.Add(dialogue.Line("PlayerRequestClarification"));
			}
			// With 3 parts the player can only accept the quest; with 4 or more the accept option
			// is replaced by one that leads straight to Reward.
			if (PlayerInfo.CampPartsHeld >= 4) {
				answerList.Add(dialogue.Line("PlayerCanCompleteAlready"));
			} else {
				answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
			}
			answerList.Add(dialogue.Line("PlayerDenyQuest1"));
			answers = answerList.ToArray();
			yield return StartCoroutine(PlayerDialog.Ask(answers, true));
			// Since the number of options varies, the choice is compared by text against each key
			// rather than by position.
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
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("InfoPrompt"), false));
		// Learned is set before the player answers, so declining still sends the next approach to
		// LeaderPrompt2.
		PlayerInfo.Camp9Learned = true;
		List<string> answerList = new List<string>();
		if (PlayerInfo.CampPartsHeld >= 4) {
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
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("OkPrompt"), false));
		PlayerInfo.Camp9Learned = true;
		EndDialog();
		state = State.Idle;
		NextState();
	}
	
	IEnumerator NoPromptState() {
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("NoPrompt"), false));
		EndDialog();
		state = State.Idle;
		NextState();
	}
	
	IEnumerator LeaderPrompt2State() {
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderPrompt2"), false));
		List<string> answerList = new List<string>();
		// Under four parts only PlayerCannotComplete appears, so the talk can only end with
		// LeaderKeepTrying.
		if (PlayerInfo.CampPartsHeld >= 4) {
			answerList.Add(dialogue.Line("PlayerCanComplete"));
		}
		answerList.Add(dialogue.Line("PlayerCannotComplete"));
		string[] answers = answerList.ToArray();
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		string retAnswer = answers[PlayerDialog.AskResponse];
		if (retAnswer == dialogue.Line("PlayerCanComplete")) {
			state = State.Reward;
		} else if (retAnswer == dialogue.Line("PlayerCannotComplete")) {
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderKeepTrying"), false));
			EndDialog();
			state = State.Idle;
		}
		yield return 0;
		NextState();
	}
	
	IEnumerator RewardState() {
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("RewardPrompt"), false));
		// The options leading here require four or more parts, so the count stays non-negative.
		// For example, 5 held becomes 1 and TotalPartsDonated grows by 4.
		PlayerInfo.CampPartsHeld -= 4;
		PlayerInfo.TotalPartsDonated += 4;
		PlayerInfo.Camp9Completed = true;
		EndDialog();
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		NextState();
	}
	
	#endregion
	
	/// <summary>
	/// Resets the awareness flag, hides both dialog boxes and undoes the Pause made in IdleState.
	/// </summary>
	void EndDialog() {
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
}
