/*
 * Tapping the enlarged picture asks the journal to fade it out.
 */
using UnityEngine;

public class JournalExaminedPicture : MonoBehaviour {

	private void On_SimpleTap(Gesture gesture){
		Singleton<JournalScript>.Instance.SendMessage("UnExamine");
	}
}
