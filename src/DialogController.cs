/*
 * Base component holding a dialog state that buttons set and subclasses read.
 */
using UnityEngine;

public class DialogController : MonoBehaviour {
		public DialogState dialogState;
}
