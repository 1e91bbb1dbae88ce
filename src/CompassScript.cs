/*
 * Points a needle from the player toward the exit gate in collection scenes. Outside them the
 * object is turned off; in the tutorial or at the first gatekeeper its children are hidden until
 * BeginAligningCompass shows them and records the gate's position. After that, each frame turns
 * the needle.
 */
using UnityEngine;

public class CompassScript : MonoBehaviour {
	public Transform Needle;

	Transform playerTX, gateTX;
	
	public Vector3 exitPosition;
	
	bool startAligning = false;
	
	public float angleDiff;
	public float angleSign;
	// Use this for initialization
	void Start () {
		playerTX = Player_Selrora.Instance.transform;
		
		if(!Application.loadedLevelName.StartsWith("CollectionLevel"))
		{
			this.gameObject.SetActive(false);
			return;
		}
		if(PlayerInfo.FirstGatekeeper)
		{
			Debug.Log ("Hiding compass (FirstGatekeper)");
			NGUITools.SetActiveChildren(this.gameObject, false);
			return;
		}
		if(Application.loadedLevelName == "CollectionLevel_TutorialScene") 
		{
			Debug.Log ("Hiding compass");
			NGUITools.SetActiveChildren(this.gameObject, false);
			return;
		}
	}
	
	public void SetVisible() {
		NGUITools.SetActiveChildren(this.gameObject, true);
	}
	
	public void BeginAligningCompass() {
		SetVisible ();
		Debug.Log ("Showing compass");
		gateTX = FindObjectOfType<DynamicGate>().transform;
		exitPosition = gateTX.position;
		startAligning = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(startAligning) {
			var exitToPlayer = playerTX.position-exitPosition;
			
			var toVector = new Vector3(exitToPlayer.x,0,exitToPlayer.z).normalized;
			
			// Angle between world forward and the flattened exit-to-player direction, from 0 to
			// 180; the sign from AngleDir turns it into a signed rotation about the needle's z
			// axis.
			angleDiff = Vector3.Angle(new Vector3(0,0,1), toVector);
			angleSign = Math3d.AngleDir(new Vector3(0,0,1), (playerTX.transform.position-exitPosition).normalized, Vector3.up);

			this.Needle.localRotation = Quaternion.Euler(0,0,angleDiff*angleSign);
		}
	}
}
