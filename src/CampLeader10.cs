/*
 * Runs a camp leader's quest conversation as a chain of state coroutines started by name from the
 * State value. Idle waits for an awareness entry and pauses the game; a completed camp gets a
 * grateful line and stays in Idle, otherwise Camp10Learned chooses between the greeting and the
 * follow-up. Offered answers depend on Camp10Learned and Camp10ZombiePairCollected, and Reward
 * sets Camp10Completed and gives the player a journal page. A debug button in OnGUI can set the
 * collected flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CampLeader10 : Character {

	public enum State{
		Idle, LeaderGreeting, LeaderPrompt2, InfoPrompt, OkPrompt, NoPrompt, Reward
	}
	
	public List<TextAsset> CampDialogues;
	
	private bool AwareOfPlayer;
	
	public DialogueSheetReader dialogue;
	
	public State state;
	
	
	
	void OnEnable ()
	{
		CharacterName = "Emmet B.";
		
		CampLeader thisCampLeader = gameObject.GetComponent<CampLeader>();
		// The sheet index is the camp site minus 2; camp site 10 reads entry 8 of CampDialogues on
		// the CampLeader component.
		dialogue = new DialogueSheetReader(thisCampLeader.CampDialogues[PlayerInfo.CampSite-2]);
		
		NextState();
	}
	
	private void PlayerEnteredAwareness(object sender, System.EventArgs ea)
	{
			AwareOfPlayer = true;
	}
	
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
				// Here EndDialog runs inline and state stays Idle, so the same loop keeps waiting
				// for the next entry.
				if( PlayerInfo.Camp10Completed )
				{
					yield return StartCoroutine(TurnTo(Singleton<Player_Selrora>.Instance.transform));
					yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderGrateful")));
					EndDialog();
				}
				else if(!PlayerInfo.Camp10Learned)
				{
					state = State.LeaderGreeting;
				}
				else
				{
					state = State.LeaderPrompt2;
				}
			}
			yield return 0;
		}
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		NextState();
	}
	
	IEnumerator LeaderGreetingState()
	{			
			yield return StartCoroutine(TurnTo(Player_Selrora.Instance.gameObject));
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderGreeting")));
			string[] answers = new string[]{dialogue.Line("PlayerGreeting"), dialogue.Line("PlayerRude")};
			yield return StartCoroutine(PlayerDialog.Ask(answers));
			string answer = answers[PlayerDialog.AskResponse];
			// Answers are matched by text, so if two sheet lines share text the earlier branch
			// wins.
			if( answer == dialogue.Line("PlayerGreeting") )
			{
			
				yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingAPrompt")));
				yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerRequestPage")));
				yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingBPrompt")));
				List<string> answerList = new List<string>();
				// Idle only sends an unlearned player here, so clarification normally appears; the
				// middle option is completion or acceptance by Camp10ZombiePairCollected, and deny
				// is last. E.g. with the pair collected the list is clarification, can-complete,
				// deny, and index 1 leads to Reward.
				if( !PlayerInfo.Camp10Learned )
				{
					answerList.Add(dialogue.Line("PlayerRequestClarification"));
				}
				if( PlayerInfo.Camp10ZombiePairCollected )
				{
					answerList.Add(dialogue.Line("PlayerCanCompleteAlready"));
				}
				else
				{
					answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
				}
				answerList.Add(dialogue.Line("PlayerDenyQuest1"));
				answers = answerList.ToArray();
				
				yield return StartCoroutine(PlayerDialog.Ask(answers));
				string retAnswer = answers[PlayerDialog.AskResponse];
				if( retAnswer == dialogue.Line("PlayerRequestClarification") )
				{
					state = State.InfoPrompt;
				}
				else if( retAnswer == dialogue.Line("PlayerCanCompleteAlready") )
				{
					state = State.Reward;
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
			else if( answer == dialogue.Line("PlayerRude") )
			{
				EndDialog();
				state = State.Idle;	
			}		
		NextState();
	}
	
	IEnumerator InfoPromptState()
	{			
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("InfoPrompt")));
				// Hearing the explanation alone marks the camp learned, so declining here still
				// routes later visits to LeaderPrompt2.
				PlayerInfo.Camp10Learned = true;
				List<string> answerList = new List<string>();
				if( PlayerInfo.Camp10ZombiePairCollected )
				{
					answerList.Add(dialogue.Line("PlayerCanCompleteAlready2"));
				}
				else
				{
					answerList.Add(dialogue.Line("PlayerAcceptQuest2"));
				}
				answerList.Add(dialogue.Line("PlayerDenyQuest2"));
				string[] answers = answerList.ToArray();
				yield return StartCoroutine(PlayerDialog.Ask(answers));
				
				string retAnswer = answers[PlayerDialog.AskResponse];
				if( retAnswer == dialogue.Line("PlayerCanCompleteAlready2") )
				{
					state = State.Reward;
				}
				else if( retAnswer == dialogue.Line("PlayerAcceptQuest2") )
				{
					state = State.OkPrompt;
				}
				else if( retAnswer == dialogue.Line("PlayerDenyQuest2") )
				{
					state = State.NoPrompt;
				}
			// Waits one frame before the next state starts.
			yield return 0;
		NextState();
	}
	IEnumerator OkPromptState()
	{			
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("OkPrompt")));
			// The NoPrompt path from the greeting sets no flag, so that player is greeted again
			// next time.
			PlayerInfo.Camp10Learned = true;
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
			// Without the pair only PlayerCannotComplete is offered, so index 0 ends the talk with
			// LeaderKeepTrying.
			if( PlayerInfo.Camp10ZombiePairCollected )
			{
				answerList.Add(dialogue.Line("PlayerCanComplete"));
			}
			answerList.Add(dialogue.Line("PlayerCannotComplete"));
			
			string[] answers = answerList.ToArray();
			yield return StartCoroutine(PlayerDialog.Ask(answers));
			string retAnswer = answers[PlayerDialog.AskResponse];
			if( retAnswer == dialogue.Line("PlayerCanComplete") )
			{
				state = State.Reward;
			}
			else if( retAnswer == dialogue.Line("PlayerCannotComplete") )
			{
				yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderKeepTrying")));
				EndDialog();
				state = State.Idle;
			}
			
			yield return 0;
		NextState();
	}
	
	IEnumerator RewardState()
	{			
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("RewardPrompt")));

			// Camp10Completed makes Idle answer every later visit with LeaderGrateful.
			PlayerInfo.Camp10Completed = true;
			EndDialog();
			Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
			state = State.Idle;
		NextState();
	}
	
	/// <summary>
	/// Each state that returns to Idle, and Idle's completed branch, calls this to hide dialogue
	/// and undo the Pause.
	/// </summary>
	void EndDialog(){
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
	
	/// <summary>
	/// When verbose is set, a 200 by 20 button at (300,100) shows Camp10ZombiePairCollected and
	/// sets it true when clicked; it never clears it.
	/// </summary>
	void OnGUI(){
		if(verbose){
			if(GUI.Button(new Rect(300,100,200,20), "Camp10TrappedZS: "+PlayerInfo.Camp10ZombiePairCollected )){
				PlayerInfo.Camp10ZombiePairCollected = true;
			}
		}
	}
}
