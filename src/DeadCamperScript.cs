/*
 * Three bodies share the count in PlayerInfo.Camp6CampsFound. The first body touched plays the
 * first-body line, the next the second and the next the third, whichever bodies they are. The
 * found flag makes each body react to its first touch only. States run as coroutines named after
 * the enum plus "State". Each CampXFound state pauses the game, speaks, unpauses and drops to
 * Found, which only idles.
 */
using UnityEngine;
using System.Collections;

public class DeadCamperScript : MonoBehaviour
{
	public enum State
	{
		Lost,
		Found,
		CampAFound,
		CampBFound,
		CampCFound
	}
	
	/// <summary>
	/// Each body keeps its own state, so only the body found plays its dialog.
	/// </summary>
	public State state = State.Lost;
	
	public TextAsset CampLeader4Dialogue;
	DialogueSheetReader dialogue;
	
	public bool found = false;
	
	public static int CampsFound = 0;
	
	void Start()
	{
		dialogue = new DialogueSheetReader(CampLeader4Dialogue);
		NextState();
	}
	
	void NextState()
	{
        string next = state.ToString() + "State";
        StartCoroutine(next);
    }	
	
	void StartedTouching(object sender)
	{
		if(!found)
		{
			found = true;
			// With the count at 3 or more, a touch sets found but leaves state as it is, so no
			// dialog plays.
			if(PlayerInfo.Camp6CampsFound == 0)
			{
				PlayerInfo.Camp6CampsFound++;
				state = State.CampAFound;
			}
			else if(PlayerInfo.Camp6CampsFound == 1)
			{
				PlayerInfo.Camp6CampsFound++;
				state = State.CampBFound;
			}
			else if(PlayerInfo.Camp6CampsFound == 2)
			{
				PlayerInfo.Camp6CampsFound++;
				state = State.CampCFound;
			}
		}
    }

    IEnumerator LostState()
    {
        // Polls each frame until StartedTouching changes state.
        while (state == State.Lost)
            yield return 0;
        NextState();
    }

    IEnumerator FoundState()
    {
		while(state == State.Found)
            yield return 0;
        NextState();
    }
	
	IEnumerator CampAFoundState()
    {
		// The game stays paused for the whole line and resumes in EndDialog.
		PauseSystem.Pause();
        yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerFindFirstBody"), true));
        EndDialog();
		// Found only waits; a later body plays its own dialog when it is touched.
		state = State.Found;
        NextState();
    }
	
	IEnumerator CampBFoundState()
    {
		PauseSystem.Pause();
        yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerFindSecondBody"), true));
        EndDialog();
		state = State.Found;
        NextState();
    }
	
	IEnumerator CampCFoundState()
    {
		PauseSystem.Pause();
        yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerFindThirdBody"), true));
        EndDialog();
		state = State.Found;
        NextState();
    }
	
	void EndDialog()
	{
        NPCDialog.Hide();
        PlayerDialog.Hide();
		PauseSystem.UnPause();
	}
	
}
