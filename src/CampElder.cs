/*
 * Runs an NPC who, when its awareness component reports an entry, pauses the game and plays a
 * dialogue with the player. NextState starts the coroutine named after the state, and Idle is the
 * only state. The first meeting sets Camp4Located and runs the full exchange with one question;
 * later meetings get a single familiar line. EndDialog then hides both dialogue boxes and
 * unpauses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampElder : Character {
	public enum State{
		Idle,
	}

	
	public TextAsset CampLeader4Dialogue;
	
	
	private DialogueSheetReader dialogue;
	
	private bool AwareOfPlayer;
	
	public State state;


	void Start () {
		
		CharacterName = "Papa VooDoo";

		dialogue = new DialogueSheetReader(CampLeader4Dialogue);
		
		NextState();
	}
	
	private void NextState(){
		string methodName = state.ToString() + "State";
		StartCoroutine(methodName);
	}
	
	/// <summary>
	/// Any entry reported by the awareness component sets the flag; the sender is not checked.
	/// </summary>
	private void PlayerEnteredAwareness(object sender, System.EventArgs ea)
	{
		Debug.Log("Reagan became Aware of player!");
		AwareOfPlayer = true;
	}
	
	IEnumerator IdleState()
	{
		anim.CrossFade("idle",0.25f);
		anim["idle"].speed = 1.5f;
		// Clearing before subscribing drops any arrival flagged before this state began.
		AwareOfPlayer = false;
		awareness.AwarenessEntered += PlayerEnteredAwareness;
		while (state == State.Idle) 
		{
			if(AwareOfPlayer)
			{
				Debug.Log("Papa Voodoo is Aware of player!");
				PauseSystem.Pause();
				if(!PlayerInfo.Camp4Located){
					PlayerInfo.Camp4Located = true;

					yield return StartCoroutine(TurnTo(Singleton<Player_Selrora>.Instance.transform.position));
					yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("ElderPrompt")));
					yield return StartCoroutine(PlayerDialog.Say( dialogue.Line("PlayerTellElder")));
					yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("ElderInfoPrompt")));
					yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerAskElder")));
					yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("ElderInfo2Prompt")));
					
					List<string> answerList = new List<string>();
					answerList.Add(dialogue.Line("PlayerElderRespondWhat"));
					answerList.Add(dialogue.Line("PlayerElderRespondOK"));
					string[] answers = answerList.ToArray();
					yield return StartCoroutine(PlayerDialog.Ask(answers));
					
					// The chosen index is mapped back to its text, so the branch compares lines
					// rather than positions.
					string retAnswer = answers[PlayerDialog.AskResponse];
					if(retAnswer == dialogue.Line("PlayerElderRespondWhat")){
						yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("ElderInfo3Prompt")));
					}
					yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("ElderEndPrompt")));
				}else{
					yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("ElderFamiliarPrompt")));
				}
				
				EndDialog();
			}
			yield return 0;
		}
		awareness.AwarenessEntered -= PlayerEnteredAwareness;
		NextState();
	}
	
	/// <summary>
	/// Undoes the Pause taken in IdleState; clearing the flag lets the next entry start another
	/// exchange.
	/// </summary>
	void EndDialog(){
		AwareOfPlayer = false;
		NPCDialog.Hide();
		PlayerDialog.Hide();
		PauseSystem.UnPause();
	}

}
