using UnityEngine;

/// <summary>
/// Holds a prefab and a count of 5 set in the editor; no logic here.
/// </summary>
public class ReloadablePrefab : MonoBehaviour {
	
	public GameObject SourcePrefab;
	public int maintain = 5;
	
	
}
