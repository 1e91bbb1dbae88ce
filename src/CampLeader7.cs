/*
 * Runs another camp leader as a coroutine state machine: each State value names an IEnumerator
 * method, and NextState starts the one for the current state. Idle waits for the awareness event,
 * pauses the game and branches on Camp7Completed and Camp7Learned in PlayerInfo. The greeting,
 * info and follow-up states build option lists whose contents depend on whether the player holds
 * at least four food. Reward takes those four, adds them to the donated total and marks the camp
 * completed. Every path back to Idle calls EndDialog first, so the dialog closes and the game
 * resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampLeader7 : Character
{
	/// <summary>
	/// Member names plus "State" must match the coroutine methods, since NextState starts them by
	/// that string.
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
		CharacterName = "Selrora Banner";
		
		CampLeader camp = gameObject.GetComponent<CampLeader>();
		// The sheet comes from the CampLeader component on this object, at entry CampSite minus
		// two. It must be set before NextState runs a state.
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
		// Added for the idle loop and removed after it, so returning to Idle never leaves two
		// handlers attached.
		awareness.AwarenessEntered += PlayerEnteredAwareness;
		while(state == State.Idle)
		{			
			if (AwareOfPlayer)
			{
				PauseSystem.Pause();
				// A completed camp stays in Idle: after the grateful line, EndDialog clears
				// AwareOfPlayer and the loop waits for the next awareness event.
				if (PlayerInfo.Camp7Completed) {
					yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform));
					yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderGrateful"), false));
					EndDialog();
				}
				else if (!PlayerInfo.Camp7Learned) {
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
			// The list length varies, so the choice is read back as text and matched against each
			// key rather than by index.
			if (!PlayerInfo.Camp7Learned){
				answerList.Add(dialogue.Line("PlayerRequestClarification"));
			}
			// With 3 food the player can only accept the quest; with 4 or more the player can hand
			// the food over at once and go to Reward.
			if (PlayerInfo.CampFoodHeld >= 4) {
				answerList.Add(dialogue.Line("PlayerCanCompleteAlready"));
			} else {
				answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
			}
			answerList.Add(dialogue.Line("PlayerDenyQuest1"));
			answers = answerList.ToArray();
			yield return StartCoroutine(PlayerDialog.Ask(answers, true));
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
		// Learned is recorded as soon as the explanation is shown, whatever is chosen next, so the
		// next approach goes to LeaderPrompt2.
		PlayerInfo.Camp7Learned = true;
		List<string> answerList = new List<string>();
		if (PlayerInfo.CampFoodHeld >= 4) {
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
		PlayerInfo.Camp7Learned = true;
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
		// Below four food only PlayerCannotComplete is offered, so the talk can only end with
		// LeaderKeepTrying.
		if (PlayerInfo.CampFoodHeld >= 4) {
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
		// The options leading here are offered only at four or more food, so the count stays
		// non-negative. For example, 6 held becomes 2 and TotalFoodDonated grows by 4.
		PlayerInfo.CampFoodHeld -= 4;
		PlayerInfo.TotalFoodDonated += 4;
		PlayerInfo.Camp7Completed = true;
		EndDialog();
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		NextState();
	}
	
	#endregion
	
	/// <summary>
	/// Clears the awareness flag, hides both dialog boxes and undoes the Pause made in IdleState.
	/// </summary>
	void EndDialog() {
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
}
