/*
 * Holds a public UILabel reference and has no behaviour of its own.
 */
using UnityEngine;

public class BackerMaker : MonoBehaviour {
	
	public UILabel label;
}
