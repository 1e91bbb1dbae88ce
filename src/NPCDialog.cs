/*
 * Static entry points run the TextDialog SayDialog coroutine on the single NPCDialog instance,
 * naming the speaker from a Character or from a given name; the dialog hides itself on Start.
 * Callers yield on Say to wait until the line is finished, and waitForTouch is true unless the
 * five-argument overload passes it.
 */
using UnityEngine;
using System.Collections;

public class NPCDialog : TextDialog {
		// Use this for initialization
		void Start () {
				Hide ();
		}

		#region IDialogCode implementation
		override	protected void postSetup(){
				
				}
	
		public static void Hide(){
				Singleton<NPCDialog>.Instance.SendMessage("HideDialog");
			}

		public static IEnumerator Say(Character ch, string dialog, bool hideAfterwards = false) {
				yield return Singleton<NPCDialog>.Instance.StartCoroutine(Singleton<NPCDialog>.Instance.SayDialog(ch.gameObject, ch.CharacterName, dialog, hideAfterwards, true));
		}
	
		public static IEnumerator Say(GameObject go, string name, string dialog, bool hideAfterwards = false) {
				yield return Singleton<NPCDialog>.Instance.StartCoroutine(Singleton<NPCDialog>.Instance.SayDialog (go, name, dialog, hideAfterwards, true));
		}
	
		public static IEnumerator Say(GameObject go, string name, string dialog, bool hideAfterwards, bool waitForTouch) {
				yield return Singleton<NPCDialog>.Instance.StartCoroutine(Singleton<NPCDialog>.Instance.SayDialog (go, name, dialog, hideAfterwards, waitForTouch));
		}
	#endregion IDialogCode
}
