/*
 * Runs a camp leader NPC as a chain of state coroutines for a quest whose progress lives in the
 * shared PlayerInfo flags Camp15Learned, Camp15ContactMade and Camp15Completed. OnEnable loads
 * this camp's dialogue sheet and starts the coroutine named after the current state. Each state
 * coroutine ends by assigning the next state and calling NextState, so the states run one after
 * another. IdleState waits for the awareness event, pauses the game, and picks the first-meeting
 * or return-visit conversation from the flags. Conversations branch on the text of the chosen
 * answer, and each return to Idle passes through EndDialog, which hides both dialog boxes and
 * unpauses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// NPC is giving a quest in which they request that you make contact with someone. 
/// </summary>
public class CampLeader15 : Character
{
	/// <summary>
	/// Each member name plus "State" must match a coroutine method below, because NextState starts
	/// states by that string; renaming one without the other leaves the NPC with no running state.
	/// </summary>
	public enum State
	{
		Idle,
		LeaderPrompt,
		LeaderPrompt2,
		InfoPrompt,
		OkPrompt,
		NoPrompt,
		Reward
	}
	
	/// <summary>
	/// Set by the awareness event handler and cleared by IdleState and EndDialog; IdleState polls
	/// it once per frame.
	/// </summary>
	private bool AwareOfPlayer;
	public DialogueSheetReader dialogue;
	public State state;
	
	private void OnEnable ()
	{
		CharacterName = @"Luke";
		// The dialogue sheets sit in the CampLeader component's list starting at camp 2, so
		// CampSite 15 reads element 13.
		CampLeader c = gameObject.GetComponent<CampLeader>();
		dialogue = new DialogueSheetReader(c.CampDialogues[PlayerInfo.CampSite-2]);
		
		NextState ();
	}
	
	private void PlayerEnteredAwareness (object sender, System.EventArgs ea)
	{
		AwareOfPlayer = true;
	}
	
	private void NextState ()
	{
		// For example, state LeaderPrompt2 becomes "LeaderPrompt2State", which the string overload
		// of StartCoroutine looks up by name at run time.
		string methodName = state.ToString () + "State";
		StartCoroutine (methodName);
	}
	
	private IEnumerator IdleState ()
	{
		anim.CrossFade ("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;		
		AwareOfPlayer = false;
		// Subscribed on each entry to Idle and removed when the loop exits, so re-entering Idle
		// never stacks a second handler.
		awareness.AwarenessEntered += PlayerEnteredAwareness;
		
		while (state == State.Idle) {
			if (AwareOfPlayer) {
				// The game stays paused for the whole conversation; only EndDialog unpauses it.
				PauseSystem.Pause ();
				// Once the quest is done the leader only thanks the player; state stays Idle and
				// EndDialog clears AwareOfPlayer, so this repeats only on the next awareness
				// event.
				if (PlayerInfo.Camp15Completed) {
					yield return StartCoroutine (TurnTo (Player_Selrora.Instance.transform)); 
					yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderGrateful"), false)); 
					EndDialog ();
				} else if (!PlayerInfo.Camp15Learned) {
					state = State.LeaderPrompt;
				} else {
					state = State.LeaderPrompt2;
				}
			}
				
			// Waits one frame per poll so the loop does not hold up the frame.
			yield return 0;
		}
		
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		
		NextState ();
	}
	
	private IEnumerator LeaderPromptState ()
	{
		yield return StartCoroutine (TurnTo (Player_Selrora.Instance.gameObject));
		
		yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("LeaderPrompt"), false));
		
		string[] answers = new string[]{ dialogue.Line("PlayerGreeting"), dialogue.Line("PlayerRude") };
		yield return StartCoroutine (PlayerDialog.Ask (answers, true));
		// AskResponse is used as an index into the array just shown.
		string answer = answers[PlayerDialog.AskResponse];
		
		if (answer == dialogue.Line("PlayerGreeting")) {
			yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("LookingAPrompt"), false));
			
			yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerRequestPage"), true));
			
			yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("LookingBPrompt"), false));
			
			// The option list varies: clarification appears only while the quest is not learned,
			// and the middle entry is the complete-now line if contact was already made, otherwise
			// the accept line. Because positions shift, the choice is matched by text below rather
			// than by index.
			List<string> answerList = new List<string> ();
			if (!PlayerInfo.Camp15Learned) {
				answerList.Add (dialogue.Line("PlayerRequestClarification"));
			}
			if (PlayerInfo.Camp15ContactMade) {
				answerList.Add (dialogue.Line("PlayerCanCompleteAlready"));
			} else {
				answerList.Add (dialogue.Line("PlayerAcceptQuest1"));
			}
			answerList.Add (dialogue.Line("PlayerDenyQuest1"));
			answers = answerList.ToArray ();
			
			yield return StartCoroutine (PlayerDialog.Ask (answers, true));
			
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

		// If the chosen text matches none of the lines above, state is still LeaderPrompt and this
		// call replays the conversation.
		NextState ();
	}
	
	private IEnumerator InfoPromptState ()
	{	
		yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("InfoPrompt"), false));
			
		// Hearing the explanation marks the quest learned even if the player then declines, so the
		// next visit goes to LeaderPrompt2State.
		PlayerInfo.Camp15Learned = true;
		
		List<string> answerList = new List<string> ();
		if (PlayerInfo.Camp15ContactMade) {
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
		yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("OkPrompt"), false));
		
		// Accepting also marks the quest learned, which sends later visits to LeaderPrompt2State.
		PlayerInfo.Camp15Learned = true;
		
		EndDialog ();
		state = State.Idle;

		NextState ();
	}
	
	private IEnumerator NoPromptState ()
	{
		yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("NoPrompt"), false));

		EndDialog ();
		state = State.Idle;
		
		NextState ();
	}
	
	/// <summary>
	/// Return visit with no answer choice: the player's reply is fixed by whether Camp15ContactMade
	/// is already set.
	/// </summary>
	private IEnumerator LeaderPrompt2State ()
	{
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderPrompt2"), false));
		
		if (PlayerInfo.Camp15ContactMade) {
			yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerCanComplete"), true));
				
			yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("InfoPrompt2"), false));
			state = State.Reward;
		} else {
			yield return StartCoroutine (PlayerDialog.Say (dialogue.Line("PlayerCannotComplete"), true));
			
			yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("LeaderKeepTrying"), false));
			
			EndDialog ();
			state = State.Idle;
		}
		
		NextState ();
	}
	
	private IEnumerator RewardState ()
	{	
		yield return StartCoroutine (NPCDialog.Say (this, dialogue.Line("RewardPrompt"), false));
			
		// Completion makes IdleState answer every later approach with the grateful line only.
		PlayerInfo.Camp15Completed = true;
		
		EndDialog ();
			
		// Moves the player into its GotJournalPage state after the dialog has closed.
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		
		NextState ();
	}
	
	/// <summary>
	/// Shared exit for conversations: clearing AwareOfPlayer here keeps IdleState from reopening
	/// the dialog until the player triggers awareness again.
	/// </summary>
	private void EndDialog ()
	{
		AwareOfPlayer = false;
		NPCDialog.Hide ();
		PlayerDialog.Hide ();
		PauseSystem.UnPause ();
	}
	
	private void OnGUI ()
	{
		// When verbose is on, draws a button showing Camp15ContactMade that sets it to true when
		// clicked, so the contact condition can be reached without playing through it.
		if (verbose) {
			if (GUI.Button (new Rect (300, 100, 200f, 20f), "Camp15ContactMade: " + PlayerInfo.Camp15ContactMade)) {
				PlayerInfo.Camp15ContactMade = true;
			}
		}
	}
}
