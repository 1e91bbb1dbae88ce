/*
 * Runs an information-only camp leader: the first conversation is a fixed exchange with no player
 * choices, after which the leader is marked both learned and completed and the player is moved to
 * GotJournalPage. NextState starts the coroutine named after the state, IdleState waits for the
 * awareness event and pauses the game, and EndDialog closes both dialog boxes and unpauses.
 * Camp18Learned sends later visits to LeaderPrompt2State, which only says a familiar line. The
 * closing line of the first conversation depends on whether every camp from 2 to 17 has been
 * completed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This leader's answers prompt the player to get a better understanding of what the the journal is,
/// why it is important, and what the publisher is trying to do with it.     
/// </summary>
public class CampLeader18 : Character
{
	/// <summary>
	/// Only three states, since there is no request to accept, decline or fulfil; names must still
	/// match the coroutine names without the "State" suffix.
	/// </summary>
	public enum State
	{
		Idle,
		LeaderGreeting,
		LeaderPrompt2,
	}
	
	public List<TextAsset> CampDialogues;
	private bool AwareOfPlayer;
	public DialogueSheetReader dialogue;
	public State state;
	
	private void OnEnable ()
	{
		CharacterName = @"H.C. Matt";
		CampLeader c = gameObject.GetComponent<CampLeader>();
		// CampSite 18 selects element 16 of the CampLeader component's list, which starts at camp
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
				// No Completed check here: Learned alone chooses between the full exchange and the
				// short familiar line.
				if (!PlayerInfo.Camp18Learned) {
					state = State.LeaderGreeting;
				} else {
					state = State.LeaderPrompt2;
				}
			}
				
			yield return 0;
		}
		
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		
		NextState ();
	}
	
	private IEnumerator LeaderGreetingState ()
	{	
		yield return StartCoroutine (TurnTo (Player_Selrora.Instance.gameObject));
		
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderGreeting"), false));
		
		// Each Say is awaited through yield return, so the lines play strictly in this order with
		// no branches.
		yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerGreeting"), true));
		
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LookingAPrompt"), false));
		
		yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerRequestPage"), true));
		
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LookingBPrompt"), false));
		
		yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerRequestMoreInfo"), true));

		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("MoreInfo"), false));
			
		yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerRequestBookName"), true));
	
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("MoreInfo2"), false));
	
		yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerRequestBookName2"), true));
	
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("MoreInfo3"), false));
		
		yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerRequestPageAgain"), true));
	
		// MoreInfo4 plays only when all sixteen flags from Camp2Completed to Camp17Completed are
		// true; a single unfinished camp gives the IncompletePages line instead.
		if (PlayerInfo.Camp2Completed && PlayerInfo.Camp3Completed && PlayerInfo.Camp4Completed
			&& PlayerInfo.Camp5Completed && PlayerInfo.Camp6Completed && PlayerInfo.Camp7Completed
			&& PlayerInfo.Camp8Completed && PlayerInfo.Camp9Completed && PlayerInfo.Camp10Completed
			&& PlayerInfo.Camp11Completed && PlayerInfo.Camp12Completed && PlayerInfo.Camp13Completed
			&& PlayerInfo.Camp14Completed && PlayerInfo.Camp15Completed && PlayerInfo.Camp16Completed
			&& PlayerInfo.Camp17Completed) {
			yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("MoreInfo4"), false));
		} else {
			yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("MoreInfo4IncompletePages"), false));
		}					
		
		// Both flags are set whichever closing line played, so this exchange happens once and
		// later visits go to LeaderPrompt2State.
		PlayerInfo.Camp18Learned = true;
		
		PlayerInfo.Camp18Completed = true;
		
		EndDialog ();
		
		// The player receives the journal page state here regardless of how many other camps are
		// complete.
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;

		NextState ();
	}
	
	private IEnumerator LeaderPrompt2State ()
	{
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderFamiliar"), true));
		
		// Closes the dialog right after the single line, leaving state Idle to wait for the next
		// awareness event.
		EndDialog ();
		state = State.Idle;
		
		NextState ();
	}
	
	/// <summary>
	/// Shared exit: clears AwareOfPlayer so IdleState does not reopen the dialog, hides both dialog
	/// boxes and unpauses.
	/// </summary>
	private void EndDialog ()
	{
		AwareOfPlayer = false;
		NPCDialog.Hide ();
		PlayerDialog.Hide ();
		PauseSystem.UnPause ();
	}
}
