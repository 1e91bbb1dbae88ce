/*
 * A tap sets the linked dialog's state to Cancel after delayTime seconds, through Invoke.
 */
using UnityEngine;

public class DialogCancelButton : MonoBehaviour {
		public DialogController dialog;
		public float delayTime = 0;
	
		void On_SimpleTap(Gesture gesture){
				Invoke("SetCancelled", delayTime);
			}
	
		void SetCancelled(){
				dialog.dialogState = DialogState.Cancel;
			}
		}
