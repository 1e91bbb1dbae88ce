/*
 * A tap sets the linked dialog's state to Open.
 */
using UnityEngine;

public class DialogOpenButton : MonoBehaviour {
		public DialogController dialog;
		void On_SimpleTap(Gesture gesture){
				dialog.dialogState = DialogState.Open;
			}
		}
