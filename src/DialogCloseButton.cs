/*
 * A tap sets the linked dialog's state to Closed.
 */
using UnityEngine;

public class DialogCloseButton : MonoBehaviour {
		public DialogController dialog;
		
	
		void On_SimpleTap(Gesture gesture){
				dialog.dialogState = DialogState.Closed;
			}
		}
