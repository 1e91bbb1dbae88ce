/*
 * Runs a camp leader NPC whose quest asks the player to hand over gas, as a chain of state
 * coroutines started by name through NextState. Progress is kept in PlayerInfo: Camp16Learned
 * routes a returning player to the shorter conversation, Camp16Completed limits later visits to a
 * thanks, and CampGasHeld decides whether a complete option is offered. The threshold is 4
 * wherever it is checked, and RewardState moves those 4 units from CampGasHeld to
 * TotalFuelDonated. Conversations start from IdleState once the awareness event pauses the game
 * and leave through EndDialog, which unpauses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// NPC is giving a quest in which they request that you obtain gas for them. 
/// </summary>
public class CampLeader16 : Character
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
		CharacterName = @"J. Burton";
		CampLeader c = gameObject.GetComponent<CampLeader>();
		// CampSite 16 selects element 14 of the CampLeader component's list, which starts at camp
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
				// After completion only the grateful line plays; EndDialog clears AwareOfPlayer
				// and state stays Idle, so it waits for the next awareness event.
				if (PlayerInfo.Camp16Completed) {
					yield return StartCoroutine (TurnTo (Player_Selrora.Instance.transform)); 
					yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderGrateful"), false)); 
					EndDialog ();
				} else if (!PlayerInfo.Camp16Learned) {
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
		// next approach starts this greeting again.
		if (answer == dialogue.Line("PlayerGreeting")) {
			yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LookingAPrompt"), false));
			
			yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerRequestPage"), true));
			
			yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LookingBPrompt"), false));

			List<string> answerList = new List<string> ();
			if (!PlayerInfo.Camp16Learned) {
				answerList.Add (dialogue.Line("PlayerRequestClarification"));
			}
			// Holding at least 4 gas replaces the accept option with one that goes straight to
			// RewardState; with 3 the player can only accept or decline.
			if (PlayerInfo.CampGasHeld >= 4) {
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
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("InfoPrompt"), false));
			
		// Marked learned even if the player declines next, so later visits use LeaderPrompt2State.
		PlayerInfo.Camp16Learned = true;
		
		List<string> answerList = new List<string> ();
		// Same 4-gas threshold as the greeting decides between finishing now and accepting.
		if (PlayerInfo.CampGasHeld >= 4) {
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
		PlayerInfo.Camp16Learned = true;
		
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
		
		// PlayerCanComplete is listed first only with 4 or more gas; otherwise the array holds
		// just PlayerCannotComplete, so response 0 means a different answer depending on
		// inventory.
		List<string> answerList = new List<string> ();
		if (PlayerInfo.CampGasHeld >= 4) {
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
		
		// Example: holding 6 gas leaves 2, and TotalFuelDonated rises by 4. The reward options are
		// offered only at 4 or more, so reaching here through them keeps the count at zero or
		// above.
		PlayerInfo.CampGasHeld -= 4;
		PlayerInfo.TotalFuelDonated += 4;
		PlayerInfo.Camp16Completed = true;
		
		EndDialog ();
		
		// Moves the player into its GotJournalPage state after the dialog has closed.
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		
		NextState ();
	}
	
	/// <summary>
	/// Shared exit: clears AwareOfPlayer, hides both dialog boxes and unpauses, in that order,
	/// before the caller returns to Idle.
	/// </summary>
	private void EndDialog ()
	{
		AwareOfPlayer = false;
		NPCDialog.Hide ();
		PlayerDialog.Hide ();
		PauseSystem.UnPause ();
	}
}
