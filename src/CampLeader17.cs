/*
 * Runs a camp leader NPC whose quest asks for food and meds, as a chain of state coroutines
 * started by name through NextState. PlayerInfo holds its progress: Camp17Learned chooses between
 * the first-meeting and return-visit conversations, Camp17Completed limits later visits to a
 * thanks, and CampMedsHeld and CampFoodHeld decide whether a complete option is offered. Both
 * counts must be at least 2 at once, and RewardState moves 2 of each into the donated totals.
 * IdleState pauses the game when the awareness event fires, and EndDialog hides the dialog boxes
 * and unpauses when a conversation closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// NPC is giving a quest in which they request that you go find food and meds for them. 
/// </summary>
public class CampLeader17 : Character
{
	/// <summary>
	/// Member names must match the coroutine names without the "State" suffix, since NextState
	/// starts them by string.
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
	private bool AwareOfPlayer;
	public DialogueSheetReader dialogue;
	public State state;
	
	private void OnEnable ()
	{
		CharacterName = @"Emmet";
		CampLeader c = gameObject.GetComponent<CampLeader>();
		// CampSite 17 selects element 15 of the CampLeader component's list, which starts at camp
		// 2.
		dialogue = new DialogueSheetReader(c.CampDialogues[PlayerInfo.CampSite-2]);
		
		NextState ();
	}
	
	private void PlayerEnteredAwareness (object sender, System.EventArgs ea)
	{
		AwareOfPlayer = true;
	}
	
	private void NextState ()
	{
		string methodName = state.ToString () + "State";
		StartCoroutine (methodName);
	}
	
	private IEnumerator IdleState ()
	{
		anim.CrossFade ("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;  		
		AwareOfPlayer = false;
		// Subscribed on each entry to Idle and removed when the loop exits, so the handler is
		// never attached twice.
		awareness.AwarenessEntered += PlayerEnteredAwareness;
		
		while (state == State.Idle) {
			if (AwareOfPlayer) {
					PauseSystem.Pause ();
				// After completion only the grateful line plays; state stays Idle and EndDialog
				// clears AwareOfPlayer, so it waits for the next awareness event.
				if (PlayerInfo.Camp17Completed) {
					yield return StartCoroutine (TurnTo (Player_Selrora.Instance.transform)); 
					yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderGrateful"), false)); 
					EndDialog ();
				} else if (!PlayerInfo.Camp17Learned) {
					state = State.LeaderGreeting;
				} else {
					state = State.LeaderPrompt2;
				}
			}
				
			// One frame per poll keeps the loop from holding up the frame.
			yield return 0;
		}
		
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		
		NextState ();
	}
	
	private IEnumerator LeaderGreetingState ()
	{	
		yield return StartCoroutine (TurnTo (Player_Selrora.Instance.gameObject));
		
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderGreeting"), false));
		
		string[] answers = new string[]{ dialogue.Line("PlayerGreeting"), dialogue.Line("PlayerRude") };
		yield return StartCoroutine (PlayerDialog.Ask (answers, true));
		string answer = answers[PlayerDialog.AskResponse];
		
		// The rude answer closes the dialog and returns to Idle without setting any flag, so the
		// next approach repeats this greeting.
		if (answer == dialogue.Line("PlayerGreeting")) {
			yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LookingAPrompt"), false));
			
			yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerRequestPage"), true));
			
			yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LookingBPrompt"), false));

			List<string> answerList = new List<string> ();
			if (!PlayerInfo.Camp17Learned) {
				answerList.Add (dialogue.Line("PlayerRequestClarification"));
			}
			// Both conditions must hold: 3 meds with 1 food, for example, fails, and the player is
			// offered accept instead of completing.
			if ((PlayerInfo.CampMedsHeld >= 2) && (PlayerInfo.CampFoodHeld >= 2)) {
				answerList.Add (dialogue.Line("PlayerCanCompleteAlready"));
			} else {
				answerList.Add (dialogue.Line("PlayerAcceptQuest1"));
			}
			answerList.Add (dialogue.Line("PlayerDenyQuest1"));
			answers = answerList.ToArray ();
			
			yield return StartCoroutine (PlayerDialog.Ask (answers, true));
			
			// The list length varies, so the choice is matched by its text instead of its index.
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
			EndDialog ();
			state = State.Idle;
		}

		NextState ();
	}
	
	private IEnumerator InfoPromptState ()
	{
		yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("InfoPrompt"), false));
			
		// Marked learned even if the player declines next, so later visits use LeaderPrompt2State.
		PlayerInfo.Camp17Learned = true;
		
		List<string> answerList = new List<string> ();
		// Same two-and-two test as the greeting decides between finishing now and accepting.
		if ((PlayerInfo.CampMedsHeld >= 2) && (PlayerInfo.CampFoodHeld >= 2)) {
			answerList.Add (dialogue.Line("PlayerCanCompleteAlready2"));
		} else {
			answerList.Add (dialogue.Line("PlayerAcceptQuest2"));
		}
		answerList.Add (dialogue.Line("PlayerDenyQuest2"));
		string[] answers = answerList.ToArray ();
		
		yield return StartCoroutine (PlayerDialog.Ask (answers, true));

		string retAnswer = answers[PlayerDialog.AskResponse];
		if (retAnswer == dialogue.Line("PlayerCanCompleteAlready2")) {
			state = State.Reward;
		} else if (retAnswer == dialogue.Line("PlayerAcceptQuest2")) {
			state = State.OkPrompt;
		} else if (retAnswer == dialogue.Line("PlayerDenyQuest2")) {
			state = State.NoPrompt;
		}
		
		// One frame passes before the next state starts.
		yield return 0;

		NextState ();
	}
	
	private IEnumerator OkPromptState ()
	{
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("OkPrompt"), false));
		
		// Accepting marks the quest learned, routing later visits to LeaderPrompt2State.
		PlayerInfo.Camp17Learned = true;
		
		EndDialog ();
		state = State.Idle;

		NextState ();
	}
	
	private IEnumerator NoPromptState ()
	{
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("NoPrompt"), false));

		EndDialog ();
		state = State.Idle;
		
		NextState ();
	}
	
	private IEnumerator LeaderPrompt2State ()
	{
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderPrompt2"), false));
		
		List<string> answerList = new List<string> ();
		// PlayerCanComplete is added only when both counts reach 2; otherwise PlayerCannotComplete
		// is the sole option.
		if ((PlayerInfo.CampMedsHeld >= 2) && (PlayerInfo.CampFoodHeld >= 2)) {
			answerList.Add (dialogue.Line("PlayerCanComplete"));
		}
		answerList.Add (dialogue.Line("PlayerCannotComplete"));
		string[] answers = answerList.ToArray ();
		 
		yield return StartCoroutine (PlayerDialog.Ask (answers, true));
		string retAnswer = answers[PlayerDialog.AskResponse];

		if (retAnswer == dialogue.Line("PlayerCanComplete")) {
			state = State.Reward;
		} else if (retAnswer == dialogue.Line("PlayerCannotComplete")) {
			yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderKeepTrying"), false));
			
			EndDialog ();
			state = State.Idle;
		}
		yield return 0;

		NextState ();
	}

	private IEnumerator RewardState ()
	{		
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("RewardPrompt"), false));
		
		// Example: 3 meds and 2 food become 1 and 0, while TotalMedsDonated and TotalFoodDonated
		// each rise by 2.
		PlayerInfo.CampMedsHeld -= 2;
		PlayerInfo.TotalMedsDonated += 2;
		PlayerInfo.CampFoodHeld -= 2;
		PlayerInfo.TotalFoodDonated += 2;
		PlayerInfo.Camp17Completed = true;
		
		EndDialog ();
		
		// Moves the player into its GotJournalPage state after the dialog has closed.
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		
		NextState ();
	}
	
	/// <summary>
	/// Shared exit: clears AwareOfPlayer, hides both dialog boxes and unpauses before the caller
	/// returns to Idle.
	/// </summary>
	private void EndDialog ()
	{
		AwareOfPlayer = false;
		NPCDialog.Hide ();
		PlayerDialog.Hide ();
		PauseSystem.UnPause ();
	}
}
