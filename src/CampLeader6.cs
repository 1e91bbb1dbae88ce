/*
 * Runs one camp leader as a coroutine state machine: each State value names an IEnumerator method,
 * and NextState starts the one for the current state. Every state coroutine picks the next state
 * and calls NextState as its last step, so control passes along a chain of coroutines. Idle waits
 * for the awareness event, pauses the game and routes the player by the Camp6Completed and
 * Camp6Learned flags in PlayerInfo. The prompt states show dialogue lines, ask questions and set
 * those flags. Every path back to Idle calls EndDialog first, so the dialog boxes close and the
 * game resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampLeader6 : Character
{
	/// <summary>
	/// Each member plus "State" must match a coroutine method below, because NextState finds the
	/// method by that string.
	/// </summary>
	public enum State
	{
		Idle,
		Satisfied,
		LeaderPrompt,
		LeaderPrompt2,
		InfoPrompt,
		InfoPrompt2,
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
		CharacterName = "Flint";
		
		CampLeader camp = gameObject.GetComponent<CampLeader>();
		// Reads the sheet from the CampLeader component on this object at index CampSite minus
		// two, so CampSite 6 reads entry 4. It must be set before NextState starts any state.
		dialogue = new DialogueSheetReader(camp.CampDialogues[(PlayerInfo.CampSite-2)]);
		NextState();
	}

	void PlayerEnteredAwareness(System.Object sender, System.EventArgs ea) {
		AwareOfPlayer = true;
	}

	/// <summary>
	/// StartCoroutine(string) launches the method by name. Every state calls this last, after
	/// setting state, to hand over control.
	/// </summary>
	void NextState() {
		string methodName = state.ToString() + "State";
		StartCoroutine(methodName);
	}
	
	#region State Functions
	
	IEnumerator IdleState() {
		anim.CrossFade("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;
		AwareOfPlayer = false;
		// Subscribed only for the idle loop and removed after it, so each return to Idle adds
		// exactly one handler.
		awareness.AwarenessEntered += PlayerEnteredAwareness;
		while(state == State.Idle)
		{			
			if (AwareOfPlayer) {
				PauseSystem.Pause();
				// Completed is checked before Learned, so a finished camp always gets the
				// satisfied line.
				if (PlayerInfo.Camp6Completed) {
					state = State.Satisfied;
				}
				else if (!PlayerInfo.Camp6Learned) {
					state = State.LeaderPrompt;
				} else {
					state = State.LeaderPrompt2;
				}
			}
			yield return 0;
		}
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		NextState();
	}
	
	IEnumerator SatisfiedState() {
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderSatisfied"), false));
		EndDialog();
		state = State.Idle;
		NextState();
	}
	
	IEnumerator LeaderPromptState() {
		yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform));
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderPrompt"), false));
		string[] answers = new string[]{ dialogue.Line("PlayerPromptResponse"), dialogue.Line("PlayerPromptNevermind") };
		yield return StartCoroutine(PlayerDialog.Ask(answers, true));
		// Options are matched by their text, so the keys need distinct lines. If no branch
		// matches, state is unchanged and NextState runs this state again.
		string answer = answers[PlayerDialog.AskResponse];
		if (answer == dialogue.Line("PlayerPromptResponse")) {
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingAPrompt"), false));
			yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerRequestPage"), true));
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingBPrompt"), false));
			List<string> answerList = new List<string>();
			answerList.Add(dialogue.Line("PlayerRequestClarification"));
			answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
			answerList.Add(dialogue.Line("PlayerDenyQuest1"));
			answers = answerList.ToArray();
			yield return StartCoroutine(PlayerDialog.Ask(answers, true));
			string retAnswer = answers[PlayerDialog.AskResponse];
			if (retAnswer == dialogue.Line("PlayerRequestClarification")) {
				state = State.InfoPrompt;
			} else if (retAnswer == dialogue.Line("PlayerAcceptQuest1")) {
				state = State.OkPrompt;
			} else if (retAnswer == dialogue.Line("PlayerDenyQuest1")) {
				state = State.NoPrompt;
			}
		} else if (answer == dialogue.Line("PlayerPromptNevermind")) {
			EndDialog();
			state = State.Idle;
		}
		NextState();
	}
	
	IEnumerator InfoPromptState() {
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("InfoPrompt"), false));
		if (!PlayerInfo.Camp6Learned) {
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
		}
		yield return 0;
		NextState();
	}
	
	IEnumerator OkPromptState() {
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("OkPrompt"), false));
		PlayerInfo.Camp6Learned = true;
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
		// Counts 0 to 2 pick a report and end at LeaderKeepTrying; exactly 3 marks the camp
		// completed and goes on to InfoPrompt2. For example, with 2 found the player says
		// PlayerFoundTwo and the leader returns to Idle.
		if (PlayerInfo.Camp6CampsFound == 0) {
			yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerFoundNone"), true));
		} else if (PlayerInfo.Camp6CampsFound == 1) {
			yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerFoundOne"), true));
		} else if (PlayerInfo.Camp6CampsFound == 2) {
			yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerFoundTwo"), true));
		} else if (PlayerInfo.Camp6CampsFound == 3) {
			yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerFoundThree"), true));
			PlayerInfo.Camp6Completed = true;
		}
		if (!PlayerInfo.Camp6Completed) {
			yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderKeepTrying"), false));
			EndDialog();
			state = State.Idle;
		} else {
			state = State.InfoPrompt2;
		}
		yield return 0;
		NextState();
	}
	
	IEnumerator InfoPrompt2State() {
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("InfoPrompt2"), false));
		yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerExplain"), true));
		yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("RewardPrompt"), false));
		PlayerInfo.Camp6Completed = true;
		EndDialog();
		Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
		state = State.Idle;
		NextState();
	}
	
	#endregion
	
	/// <summary>
	/// Clears AwareOfPlayer so Idle does not restart the talk, hides both dialog boxes and undoes
	/// the Pause made when the player was noticed.
	/// </summary>
	void EndDialog() {
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
	
	void OnGUI() {
		if (verbose) {
			// Debug button drawn only when verbose is set; each click adds one found camp.
			if (GUI.Button(new Rect(200, 100, 150, 20), PlayerInfo.Camp6CampsFound.ToString() + " Campers Found")) {
				PlayerInfo.Camp6CampsFound += 1;
			}
		}
	}
}
