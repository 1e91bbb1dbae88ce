/*
 * Runs a coroutine state machine for a camper body. The first touch in the game sets Camp8Located
 * and switches to Found, which pauses the game, plays the player's line, hides the dialogs and
 * unpauses. NextState starts the coroutine named after the state plus "State", so each enum member
 * needs a matching method.
 */
using UnityEngine;
using System.Collections;

public class Camp8_DeadCamper : MonoBehaviour
{
	public enum State
	{
		Lost,
		Found
	}
	
	public TextAsset CampLeader8Dialogue;
	DialogueSheetReader dialogue;
	
	public State state = State.Lost;
	
	void Start()
	{
		dialogue = new DialogueSheetReader(CampLeader8Dialogue);
		NextState();
	}
	
	void NextState()
	{
        string next = state.ToString() + "State";
        StartCoroutine(next);
    }	
	
	void StartedTouching(object sender)
	{
		if(!PlayerInfo.Camp8Located)
		{
			PlayerInfo.Camp8Located = true;
			state = State.Found;
		}
    }

    IEnumerator LostState()
    {
        while (state == State.Lost)
            yield return 0;
        NextState();
    }

    IEnumerator FoundState()
    {
		PauseSystem.Pause();
        yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerFoundCamper"), true));
        EndDialog();
		
		while(state == State.Found)
            yield return 0;
        NextState();
    }
	
	void EndDialog()
	{
        NPCDialog.Hide();
        PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
	
}
