/*
 * Runs a camp character as a state machine of coroutines: Start loads the dialogue sheet, and
 * NextState starts the coroutine named after the current state. In the idle state an awareness
 * event sets a flag. The loop then pauses the game and plays a one-time conversation with a
 * two-answer choice, or only the closing line on later meetings, then unpauses.
 */
using UnityEngine;
using System.Collections;

public class Reagan : Character
{
	public TextAsset CampLeader2Dialogue;
	
	public enum State{
		Idle,
	}
	
	DialogueSheetReader dialogue;
	
	bool AwareOfPlayer = false;
	
	public State state = State.Idle;

	// Use this for initialization
	void Start ()
	{
		dialogue = new DialogueSheetReader(CampLeader2Dialogue);
		NextState();
	}
	
	void NextState()
	{
		// For Idle this yields "IdleState", so each State value needs a coroutine method of
		// exactly that name.
		string methodName = state.ToString() + "State";
		
		StartCoroutine(methodName);
	}

	void PlayerEnteredAwareness(object sender, System.EventArgs ea)
	{
		Debug.Log ("Reagan became Aware of player!");
		AwareOfPlayer = true;
	}
	
	IEnumerator IdleState()
	{
		anim.CrossFade("idle", 0.25f);
		anim["idle"].speed = 1.5f;

		// Cleared before subscribing so an awareness raised before this state began does not start
		// a conversation.
		AwareOfPlayer = false;
		awareness.AwarenessEntered += PlayerEnteredAwareness;
		
		while(state == State.Idle)
		{

			if (AwareOfPlayer) {
				Debug.Log ("Reagan is Aware of player!");
				
				PauseSystem.Pause();
				
				if(!PlayerInfo.Camp2FoundReagan){										
					// Set before the talk so every later meeting skips straight to the closing
					// line.
					PlayerInfo.Camp2FoundReagan = true;

					yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform.position));

					yield return StartCoroutine(NPCDialog.Say(gameObject, "R.R.", dialogue.Line("ReaganPrompt"), false));
					yield return StartCoroutine(PlayerDialog.Say (dialogue.Line("PlayerTellReagan"), true));
					
					yield return StartCoroutine(NPCDialog.Say(gameObject, "R.R.", dialogue.Line("ReaganInfoPrompt"), false));
					yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerAskReagan"), true));
					
					string[] answers = new string[2]{dialogue.Line("PlayerReaganRespondWhat"), dialogue.Line("PlayerReaganRespondOK")};
					
					yield return StartCoroutine(PlayerDialog.Ask(answers, true));

					string retAnswer = answers[PlayerDialog.AskResponse];
					
					// Answers are matched by their text, so if both lines read the same the first
					// branch wins.
					if(retAnswer == dialogue.Line("PlayerReaganRespondWhat"))
					{
						yield return StartCoroutine(NPCDialog.Say(gameObject, "R.R.", dialogue.Line("ReaganInfo3Prompt"), false));
						yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerReaganGoodLuck"), true));

						yield return StartCoroutine(NPCDialog.Say(gameObject, "R.R.", dialogue.Line("ReaganEndPrompt"), false));
					}
					else if(retAnswer == dialogue.Line("PlayerReaganRespondOK"))					
						yield return StartCoroutine(NPCDialog.Say(gameObject, "R.R.", dialogue.Line("ReaganEndPrompt"), false));
				}
				else if (PlayerInfo.Camp2FoundReagan) {
					yield return StartCoroutine(NPCDialog.Say(gameObject, "R.R.", dialogue.Line("ReaganEndPrompt"), false));
				}
				
				EndDialog();
				
			}

			yield return 0;
		}

		// Unsubscribed before restarting, since each entry to IdleState subscribes again.
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		
		NextState();
	}			

	void EndDialog(){
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
}
