/*
 * A tap turns the journal forward one page, ignored while a picture is enlarged.
 */
using UnityEngine;

public class JournalNextPage : MonoBehaviour
{
	public JournalScript Journal;

	private void On_SimpleTap(Gesture gesture){
		if(!Journal.isExamining){
			Journal.NextPage();
		}
	}
}
