/*
 * Drives a camp leader's quest conversation as a chain of coroutines, one per State value.
 * NextState starts the coroutine named after the state plus "State", and each state coroutine sets
 * the next state before calling it, so one runs at a time. Idle waits for an awareness entry,
 * pauses the game and picks a branch from the PlayerInfo flags; the branches converge on EndDialog
 * and a return to Idle. Finishing the quest sets Camp2Completed and moves the player to
 * GotJournalPage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CampLeader1 : Character {

	public enum State{
		Idle, Satisfied, LeaderPrompt, LeaderPrompt2, LookingAPrompt, InfoPrompt, InfoPrompt2, OkPrompt, NoPrompt
	}
	
	public List<TextAsset> CampDialogues;
	
	private bool AwareOfPlayer;
	
	public DialogueSheetReader dialogue;
	
	public State state;
	
	

	void OnEnable ()
	{
		AwareOfPlayer = false;
		
		CharacterName = "Larry";
		
		CampLeader thisCampLeader = gameObject.GetComponent<CampLeader>();
		dialogue = new DialogueSheetReader(thisCampLeader.CampDialogues[PlayerInfo.CampSite-2]);
		
		NextState();
	}
	
	private void PlayerEnteredAwareness(object sender, System.EventArgs ea)
	{
			AwareOfPlayer = true;
	}
	
	/// <summary>
	/// The name is read from the current value, so a state coroutine that leaves state unchanged
	/// restarts itself here.
	/// </summary>
	private void NextState(){
		string methodName = state.ToString() + "State";
		StartCoroutine(methodName);
	}
	
	IEnumerator IdleState()
	{
		anim.CrossFade("npcidle",0.25f);
		anim["npcidle"].speed = 1.5f;
		AwareOfPlayer = false;
		awareness.AwarenessEntered += PlayerEnteredAwareness;
		while (state == State.Idle) 
		{
			if(AwareOfPlayer)
			{
				PauseSystem.Pause();
				// Order matters: a completed quest wins over the learned flag, so a finished
				// player always gets the satisfied line.
				if( PlayerInfo.Camp2Completed )
				{
					state = State.Satisfied;
				}
				else if(!PlayerInfo.LearnedAboutReagan)
				{
					state = State.LeaderPrompt;
				}
				else // but havent completed
				{
					state = State.LeaderPrompt2;
				}
			}
			yield return 0;
		}
		// Unsubscribing when the loop ends keeps repeated visits to Idle from stacking handlers.
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		NextState();
	}
	
	IEnumerator SatisfiedState()
	{			
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderSatisfied")));

			// game continues
			EndDialog();			
			state = State.Idle;
			NextState();
	}
	
	IEnumerator LeaderPromptState()
	{
			yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform));
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderPrompt")));
			
			string[] answers= new string[]{dialogue.Line("PlayerPromptResponse"), dialogue.Line("PlayerPromptNevermind")};
			yield return StartCoroutine(PlayerDialog.Ask(answers));
			// This first list is fixed, so the index is compared directly: 0 continues, 1 ends the
			// talk.
			if(PlayerDialog.AskResponse == 0)
			{
				yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingAPrompt")));
				yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerRequestPage")));
				yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingBPrompt")));
				List<string> answerList = new List<string>();
				answerList.Add(dialogue.Line("PlayerRequestClarification"));
				// The list holds two or three options depending on Camp2FoundReagan, so the
				// response is mapped back to its text. E.g. with Reagan found, index 1 is
				// PlayerFoundReaganAlready1 and leads to InfoPrompt2.
				if( PlayerInfo.Camp2FoundReagan )
				{
					answerList.Add(dialogue.Line("PlayerFoundReaganAlready1"));
				}
				else
				{
					answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
					answerList.Add(dialogue.Line("PlayerDenyQuest1"));
				}
				answers = answerList.ToArray();

				yield return StartCoroutine(PlayerDialog.Ask(answers));
				string retAnswer = answers[PlayerDialog.AskResponse];
				// If two sheet lines share the same text, the earlier comparison wins.
				if( retAnswer == dialogue.Line("PlayerRequestClarification") )
				{
					state = State.InfoPrompt;
				}
				else if( retAnswer == dialogue.Line("PlayerFoundReaganAlready1") )
				{
					state = State.InfoPrompt2;
				}
				else if( retAnswer == dialogue.Line("PlayerAcceptQuest1") )
				{
					state = State.OkPrompt;
				}
				else if( retAnswer == dialogue.Line("PlayerDenyQuest1") )
				{
					state = State.NoPrompt;
				}
			}
			else if( PlayerDialog.AskResponse == 1 )
			{
				EndDialog();
				state = State.Idle;
			}
		NextState();
	}
	IEnumerator InfoPromptState()
	{			
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("InfoPrompt")));
			// With Reagan already found, the player says so and the talk moves straight to the
			// reward in InfoPrompt2.
			if( !PlayerInfo.Camp2FoundReagan ) // he's pretending this was the first time he heard of her
			{
				List<string> answerList = new List<string>();
				answerList.Add(dialogue.Line("PlayerAcceptQuest2"));
				answerList.Add(dialogue.Line("PlayerDenyQuest2"));
				string[] answers = answerList.ToArray();
				yield return StartCoroutine(PlayerDialog.Ask(answers));
				string retAnswer = answers[PlayerDialog.AskResponse];
				if( retAnswer == dialogue.Line("PlayerAcceptQuest2") )
				{
					state = State.OkPrompt;
				}
				else if( retAnswer == dialogue.Line("PlayerDenyQuest2") )
				{
					state = State.NoPrompt;
				}
			}
			else
			{
				yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerFoundReaganAlready1")));
				state = State.InfoPrompt2;
			}
			// Waits one frame before the next state starts.
			yield return 0;
		NextState();
	}
	IEnumerator OkPromptState()
	{			
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("OkPrompt")));
			// Marking LearnedAboutReagan routes the next Idle visit to LeaderPrompt2 instead of
			// LeaderPrompt.
			PlayerInfo.LearnedAboutReagan = true;
			EndDialog();
			state = State.Idle;
		NextState();
	}
	
	IEnumerator NoPromptState()
	{			
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("NoPrompt")));
			EndDialog();
			state = State.Idle;
		NextState();
	}
	
	
	
	IEnumerator LeaderPrompt2State()
	{			
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderPrompt2")));
			List<string> answerList = new List<string>();
			answerList.Add(dialogue.Line("PlayerNotSeenReagan"));
			// The found option appears only once Camp2FoundReagan is set; otherwise
			// PlayerNotSeenReagan is the single answer.
			if( PlayerInfo.Camp2FoundReagan )
			{
				answerList.Add(dialogue.Line("PlayerFoundReagan"));
			}
			string[] answers = answerList.ToArray();
			yield return StartCoroutine(PlayerDialog.Ask(answers));
			string retAnswer = answers[PlayerDialog.AskResponse];
			if( retAnswer == dialogue.Line("PlayerNotSeenReagan") )
			{
				yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderKeepTrying")));
				EndDialog();
				state = State.Idle;
			}
			else if( retAnswer == dialogue.Line("PlayerFoundReagan") )
			{
				state = State.InfoPrompt2;
			}
			
			yield return 0;
		NextState();
	}
	
	IEnumerator InfoPrompt2State()
	{			
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("InfoPrompt2")));
			yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerExplainAboutReagan")));
			yield return StartCoroutine(NPCDialog.Say(this,dialogue.Line("RewardPrompt")));

			// Setting Camp2Completed before returning to Idle sends later visits to the Satisfied
			// state.
			PlayerInfo.Camp2Completed = true;
			EndDialog();
			Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
			state = State.Idle;
		NextState();
	}
	
	/// <summary>
	/// Clears the flag, hides both dialogue boxes and undoes the Pause taken in IdleState; each
	/// state that sets Idle calls this first.
	/// </summary>
	void EndDialog(){
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
}
