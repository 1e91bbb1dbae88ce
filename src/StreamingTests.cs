using UnityEngine;

/// <summary>
/// Empty Start and Update hooks; nothing runs.
/// </summary>
public class StreamingTests : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
