/*
 * Adds the camp leader component for the current camp site by type name, e.g. CampSite 10 adds
 * CampLeader10, outside the editing scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class CampLeader : MonoBehaviour {
	
	public List<TextAsset> CampDialogues;


	
	// Use this for initialization
	void Start () {
		//editor hack
		if (Application.loadedLevelName != "Characters_EditScene")
		{
			gameObject.AddComponent("CampLeader" + PlayerInfo.CampSite.ToString());
		}
		
	}
	
}
