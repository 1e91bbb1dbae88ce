/*
 * Runs one camp leader's conversation as a chain of coroutines, one per State value, where each
 * coroutine sets state and calls NextState to start the method named after that value plus
 * "State". IdleState waits for the awareness event, pauses the game and picks a branch from the
 * PlayerInfo flags Camp2Completed and LearnedAboutReagan. The prompt states then speak lines from
 * the dialogue sheet, ask the player and route on the chosen answer. Every path back to Idle
 * passes through EndDialog, which hides both dialog boxes and unpauses. InfoPrompt2State is the
 * only state here that sets Camp2Completed and hands the player a journal page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampLeader2 : Character {
	
	public List<TextAsset> CampDialogues;
	
	bool AwareOfPlayer;
	public DialogueSheetReader dialogue;
	
	/// <summary>
	/// Member names double as coroutine names, since NextState appends "State" and starts the
	/// method by string, so an enum member and its method must be renamed together.
	/// </summary>
	public enum State { Idle, Satisfied, LeaderPrompt, LeaderPrompt2, LookingAPrompt, InfoPrompt, InfoPrompt2, OkPrompt, NoPrompt };
	public State state;
	
	/// <summary>
	/// The sheet comes from the CampLeader component's list on the same object, indexed by CampSite
	/// minus 2, so camp site 2 reads entry 0. The machine then starts from whatever state holds,
	/// which is Idle by default as the enum's first member.
	/// </summary>
	void OnEnable () {
		AwareOfPlayer = false;
		CharacterName = "Larry";
		CampLeader camp = gameObject.GetComponent<CampLeader>();
		dialogue = new DialogueSheetReader(camp.CampDialogues[PlayerInfo.CampSite-2]);
		
		NextState();
	}
	void PlayerEnteredAwareness(object sender, System.EventArgs ea) {
		AwareOfPlayer = true;
	}
	/// <summary>
	/// Called at the end of each state coroutine, so the old coroutine finishes just after the next
	/// one has started.
	/// </summary>
	void NextState() {
		string methodName = state.ToString() + "State";
		StartCoroutine(methodName);
	}
	
	/// <summary>
	/// Subscribes on entry and unsubscribes once state leaves Idle, so each visit to Idle adds and
	/// removes exactly one handler; the flag is polled once per frame.
	/// </summary>
	IEnumerator IdleState()
	{
		anim.CrossFade("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;
		
		// Cleared so an awareness event from before this visit cannot restart a conversation at
		// once.
		AwareOfPlayer = false;
		awareness.AwarenessEntered += new System.EventHandler(PlayerEnteredAwareness);
		while(state == State.Idle)
		{
			if (AwareOfPlayer)
			{
				//Stop in place
				PauseSystem.Pause();
				
				// The pause holds through every following state until EndDialog; the branch order
				// lets completion win over the learned flag.
				if (PlayerInfo.Camp2Completed) {
					state = State.Satisfied;
				} else if(!PlayerInfo.LearnedAboutReagan){ 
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
	
	IEnumerator SatisfiedState() {
		// No choice is offered here: one line, then straight back to Idle.
		yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("LeaderSatisfied")));
		EndDialog();
		state = State.Idle;
		NextState();
	}
	
	//stays in the state until the player says "Yes," "No," or "Never mind" and then Idles
	IEnumerator LeaderPromptState() {
		//turn to look at player
		yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform));
		//"ask"
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LeaderPrompt")));
		//ask reply
		string[] answers = { dialogue.Line("PlayerPromptResponse"), dialogue.Line("PlayerPromptNevermind")};
		// This first list is fixed, so index 0 means yes and index 1 means never mind; any other
		// index leaves state unchanged and NextState reruns this state.
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		if (PlayerDialog.AskResponse == 0) {
			//Yes
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LookingAPrompt")));
			yield return StartCoroutine (PlayerDialog.Say(dialogue.Line("PlayerRequestPage"), true));
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LookingBPrompt")));
			
			
			// The options depend on Camp2FoundReagan, so the reply is matched by its text below,
			// not by index; when Reagan is not found, the list is [clarification, accept, deny],
			// and picking index 2 leads to NoPrompt.
			List<string> answerList = new List<string>();
			answerList.Add(dialogue.Line("PlayerRequestClarification"));
			if (PlayerInfo.Camp2FoundReagan) {
				answerList.Add(dialogue.Line("PlayerFoundReaganAlready1"));
			} else {
				answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
				answerList.Add(dialogue.Line("PlayerDenyQuest1"));
			}
			answers = answerList.ToArray();
			
			yield return StartCoroutine(PlayerDialog.Ask(answers, true));
			
			string retAnswer = answers[PlayerDialog.AskResponse];
			if (retAnswer == dialogue.Line("PlayerRequestClarification")) {
				state = State.InfoPrompt;
			} else if (retAnswer == dialogue.Line("PlayerFoundReaganAlready1")) {
				state = State.InfoPrompt2;
			} else if (retAnswer == dialogue.Line("PlayerAcceptQuest1")) {
				state = State.OkPrompt;
			} else if (retAnswer == dialogue.Line("PlayerDenyQuest1")) {
				state = State.NoPrompt;
			}
		} else if (PlayerDialog.AskResponse == 1) {
			//Nevermind
			EndDialog();
			state = State.Idle;
		}
		
		NextState();
			
	}
	
	
	IEnumerator InfoPromptState() {
		yield return StartCoroutine (NPCDialog.Say(this, dialogue.Line("InfoPrompt")));
		// When Reagan is already found, the accept and deny choice is skipped and the player's
		// line leads directly to InfoPrompt2.
		if (!PlayerInfo.Camp2FoundReagan) {
			List<string> answerList = new List<string>();
			answerList.Add(dialogue.Line("PlayerAcceptQuest2"));
			answerList.Add(dialogue.Line("PlayerDenyQuest2"));
			string[] answers = answerList.ToArray();
			yield return StartCoroutine(PlayerDialog.Ask(answers, true));
			
			string retAnswer = answers[PlayerDialog.AskResponse];
			if (retAnswer == dialogue.Line("PlayerAcceptQuest2")) {
				state = State.OkPrompt;
			} else if (retAnswer == dialogue.Line("PlayerDenyQuest2")) {
				state = State.NoPrompt;
			}
		}	else {
			yield return StartCoroutine (PlayerDialog.Say(dialogue.Line("PlayerFoundReaganAlready1"), true));
			state = State.InfoPrompt2;
		}
		// Waits one frame before handing over to the next state.
		yield return 0;
		NextState();
	}
	
	
	IEnumerator OkPromptState() {
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("OkPrompt")));
		// With this flag set, the next Idle visit opens LeaderPrompt2 instead of LeaderPrompt.
		PlayerInfo.LearnedAboutReagan = true;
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
		List<string> answerList = new List<string>();
		answerList.Add(dialogue.Line("PlayerNotSeenReagan"));
		// The not-seen option is always at index 0; the found option appears only once
		// Camp2FoundReagan is set.
		if (PlayerInfo.Camp2FoundReagan) {
			answerList.Add(dialogue.Line("PlayerFoundReagan"));
		}
		string[] answers = answerList.ToArray();
		
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		
		string retAnswer = answers[PlayerDialog.AskResponse];
		// Not seen ends the talk and returns to Idle; found continues into InfoPrompt2 with the
		// dialog still open.
		if (retAnswer == dialogue.Line("PlayerNotSeenReagan")) {
			yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("LeaderKeepTrying")));
			EndDialog();
			state = State.Idle;
		} else if (retAnswer == dialogue.Line("PlayerFoundReagan")) {
			state = State.InfoPrompt2;
		}
		yield return 0;
		NextState();
	}
	
	IEnumerator InfoPrompt2State() {
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("InfoPrompt2")));
		yield return StartCoroutine (PlayerDialog.Say(dialogue.Line("PlayerExplainAboutReagan"), true));
		yield return StartCoroutine (NPCDialog.Say(this,dialogue.Line("RewardPrompt")));
		// Once set, every later Idle visit routes to Satisfied.
		PlayerInfo.Camp2Completed = true;
		EndDialog();
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		NextState();
	}
	
	
	/// <summary>
	/// Resetting AwareOfPlayer here means a new awareness event is needed before the leader speaks
	/// again.
	/// </summary>
	void EndDialog() {
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
}
