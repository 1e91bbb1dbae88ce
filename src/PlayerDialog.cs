using UnityEngine;
using System.Collections;

/// <summary>
/// Player dialog.
/// </summary>
public class PlayerDialog : TextDialog {
	public int askResponse;

	public UIToggle choiceA;
	public UIToggle choiceB;
	public UIToggle choiceC;
		
	//these are the tick objects.
	public GameObject checkA;
	public GameObject checkB;
	public GameObject checkC;

	//these are the labels we will populate with optionsA, B, and C
	public UILabel labelA;
	public UILabel labelB;
	public UILabel labelC;
	
	//these are the anchors that we are going to hide when there are
	//no options. (for more compact dialog boxen
	public UIAnchor anchorA;
	public UIAnchor anchorB;
	public UIAnchor anchorC;
	
	#region IDialogCode implementation
	//overridables (i don't think that's a word)
	override	protected void postSetup(){
			

		
		NGUITools.SetActive(anchorA.gameObject, false);
		NGUITools.SetActive(anchorB.gameObject, false);
		NGUITools.SetActive(anchorC.gameObject, false);

			if (verbose) Debug.Log (" In Inherited abstract method postSetup of PlayerDialog!");
				}
	#endregion
	
   public static int AskResponse {
		// Holds -1 while a question waits for an answer, then the index 0 to 2 of the chosen
		// answer; it stays -1 after a question that offered no answer or more than three.
		get { return Singleton<PlayerDialog>.Instance.askResponse;}
		}
	
	
	// Use this for initialization
	void Start () {
				if (PlayerInfo.Name == " Sammy"){
					AdditionalOffset= new Vector3(0.06f, -0.4f, 0f);
				}
				Hide ();
	}
	
	//important not to make static or it won't work.
	internal IEnumerator AskDialog(string[] answers, bool hideAfterwards) {

				base.SetupSpeaking(Player_Selrora.Instance.gameObject);
		NGUITools.SetActive(nameLabel.gameObject, false);
		NGUITools.SetActive(textLabel.gameObject, false);
		
		// The old anchor target is saved so it can be restored after the question, when the box is
		// anchored to the first answer.
		UnityEngine.Transform oldAnchorTarget = this.background.topAnchor.target;
		
		this.background.topAnchor.target = labelA.transform;
		
		choiceA.value = false;
		choiceB.value = false;
		choiceC.value = false;
		askResponse = -1;
				// Options are spread evenly down the box: one at -0.5; two at -0.33 and -0.66;
				// three at -0.25, -0.5 and -0.75. With no answers, or more than three, none is
				// shown and nothing is waited for.
				if (answers.Length > 0 && answers.Length <= 3){
		
				if (answers.Length == 1){
					labelA.text = answers[0];
					NGUITools.SetActive(anchorA.gameObject, true);
					choiceA.value = false;
					anchorA.relativeOffset.y = -0.5f;				
					
					
				} else if (answers.Length == 2){
						labelA.text = answers[0];
						labelB.text = answers[1];
						NGUITools.SetActive(anchorA.gameObject, true);
						NGUITools.SetActive(anchorB.gameObject, true);
						choiceA.value = false;
						choiceB.value = false;
						anchorA.relativeOffset.y = -0.33f;
						anchorB.relativeOffset.y = -0.66f;
				} else if (answers.Length == 3){
						labelA.text = answers[0];
						labelB.text = answers[1];
						labelC.text = answers[2];
						NGUITools.SetActive(anchorA.gameObject, true);
						NGUITools.SetActive(anchorB.gameObject, true);
						NGUITools.SetActive(anchorC.gameObject, true);
						choiceA.value = false;
						choiceB.value = false;
						choiceC.value = false;
						anchorA.relativeOffset.y = -0.25f;
						anchorB.relativeOffset.y = -0.5f;
						anchorC.relativeOffset.y = -0.75f;
				}
			
			this.background.ResetAnchors();
			this.background.SetDirty();

			// Polls each frame until one of the toggles is set.
			while (!choiceA.value && !choiceB.value && !choiceC.value){
					yield return false;
				}
			
			// When more than one is set, the earliest one (A, then B, then C) wins.
			if (choiceA.value){
					askResponse = 0;						
				} else if (choiceB.value){
					askResponse = 1;						
				} else if (choiceC.value){
					askResponse = 2;						
					}
				}
			// The half-second pause keeps the tick visible before the choices are cleared.
			yield return new WaitForSeconds(0.5f);
			
		choiceA.value = false;
		choiceB.value = false;
		choiceC.value = false;
			
		this.background.topAnchor.target = oldAnchorTarget;
		
		
		this.background.SetDirty();
		


		if (verbose){
				Debug.Log ("Hideafterwards is " + hideAfterwards.ToString());
				}
		
		
		if (hideAfterwards){
				yield return StartCoroutine(HideDialog ());
			
				}
	}
		
	/// <summary>
	/// Hides all three answer rows; Hide uses it to clear the rows along with the dialog.
	/// </summary>
	IEnumerator HideAskStuff(){
			anchorA.gameObject.SetActive(false);
	
			anchorB.gameObject.SetActive(false);
	
			anchorC.gameObject.SetActive(false);
			
			yield return false;
		}

	
	static public IEnumerator Ask (string[] answers, bool hideAfterwards = true) {
			yield return Singleton<PlayerDialog>.Instance.StartCoroutine(Singleton<PlayerDialog>.Instance.AskDialog(answers,  hideAfterwards));
	}
	
	
	static public IEnumerator Say(string dialog, bool hideAfterwards = true) {
		yield return Singleton<PlayerDialog>.Instance.StartCoroutine(Singleton<PlayerDialog>.Instance.SayDialog(Player_Selrora.Instance.gameObject, PlayerInfo.Name, dialog, hideAfterwards, true));
		}
	
		static public IEnumerator Say(string dialog, bool hideAfterwards, bool waitForTouch) {
		yield return Singleton<PlayerDialog>.Instance.StartCoroutine(Singleton<PlayerDialog>.Instance.SayDialog(Player_Selrora.Instance.gameObject, PlayerInfo.Name, dialog, hideAfterwards, waitForTouch));
		}
	
		
	static public void Hide(){
			Singleton<PlayerDialog>.Instance.SendMessage("HideAskStuff");
			Singleton<PlayerDialog>.Instance.SendMessage("HideDialog");
		}
}
