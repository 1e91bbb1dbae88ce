/*
 * Tapping a journal slot sets that slot's offset and opens the enlarged picture, unless one is
 * already being examined.
 */
using UnityEngine;

public class JournalExaminePage : MonoBehaviour {
	public int PageOffset;

	private void On_SimpleTap(Gesture gesture){
		if(!Singleton<JournalScript>.Instance.isExamining){
			JournalScript.examineOffset = PageOffset;
			Singleton<JournalScript>.Instance.SendMessage("Examine");
		}
	}
}
