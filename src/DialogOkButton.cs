/*
 * A tap sets the linked dialog's state to Ok.
 */
using UnityEngine;

public class DialogOkButton : MonoBehaviour {
		public DialogController dialog;
	
		void On_SimpleTap(Gesture gesture){
				dialog.dialogState = DialogState.Ok;
			}
		}
