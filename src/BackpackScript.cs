using UnityEngine;
using System.Collections;

/// <summary>
/// Backpack script, currently based on mailbox script
/// </summary>
public class BackpackScript : DialogController {
	public GameObject HudPack;
	public AudioClip packOpen;
	public AudioClip packClose;
	
	/// <summary>
	/// Idles until something changes the state away from Closed, then moves on to the new state's
	/// coroutine.
	/// </summary>
	IEnumerator ClosedState(){
		// Do anything we need to do when we open
		while (true){
			if (dialogState != DialogState.Closed){
				break;
			}
			else {
				yield return 0;
			}
		}
		NextState();
	}

	IEnumerator OpenState(){
		
		// Do anything we need to do when we close
		// Dont allow the backpack to be opened if the player is in dialog
		if (!Singleton<NPCDialog>.Instance.isTyping && !Singleton<PlayerDialog>.Instance.isTyping){
			PauseSystem.Pause();
			gameObject.SendMessage("Activate");
			yield return new WaitForSeconds(0.25f);
			// The 0.25 s waits let one panel animate before the other; closing toggles them in the
			// reverse order of opening.
			HudPack.SendMessage("Activate");
			if (packOpen)
				NGUITools.PlaySound(packOpen, 1f, 0.75f);
			
			while (true) {
				if (dialogState != DialogState.Open)
					break;
				else
					yield return 0;
			}
			
			if (packClose)
				NGUITools.PlaySound(packClose, 1f, 0.75f);
			HudPack.SendMessage("Activate");
			yield return new WaitForSeconds(0.25f);
			gameObject.SendMessage("Activate");
			// Unpauses only after both panels have been toggled back.
			PauseSystem.UnPause();
		}
		else
			dialogState = DialogState.Closed;
		NextState();
	}
	
	IEnumerator CancelState(){
		// Do anything we need to do when we close
		while (true){
			if (dialogState != DialogState.Cancel)
				break;
			else
				yield return 0;
		}
		NextState();
	}
	
	IEnumerator OkState(){
		while (true){
			// Do anything we need to do when we close
			if (dialogState != DialogState.Ok)
				break;
			else
				yield return 0;
		}
		NextState();
	}	
	//-------------------------------------------------------------------------------------
	void Start () {
		NextState();
	}
	
	void NextState(){
		// A state with no matching coroutine name starts nothing, which stops the loop.
		StartCoroutine(dialogState.ToString() + "State");
	}
}
