/*
 * Trigger volume that, when an object tagged Player enters it, tells the scene's
 * ExitSignsController to leave the driving level. At start it gives that controller the waypoint
 * where the truck's exit path begins. In the editor it also draws its box collider as a yellow
 * wire gizmo.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DrivingLevelCarDetector : MonoBehaviour {
	public bool verbose = false;
	public Waypoint TruckExitPathStart;
	private ExitSignsController exitSign;

	void Start() {
		// The scene must contain an ExitSignsController, or the next line fails on null.
		exitSign = FindObjectOfType(typeof(ExitSignsController)) as ExitSignsController;
		exitSign.TruckExitPathStart = TruckExitPathStart;
	}//Start()

	/// <param name='other'>
	/// Other Object.
	/// </param>
	void OnTriggerEnter(Collider other) {
		if (verbose) { Debug.Log("triggerEnter!"); }
		if (other.tag == "Player") {
			exitSign.ExitDrivingLevel();
		}//is car
	}//OnTriggerEnter()

	#region GIZMO
	//Gizmo
	private BoxCollider _bc = null;
	private Matrix4x4 _oldMatrix;
	private Color _oldColor;
	void OnDrawGizmos() {
		if (_bc == null) { _bc = gameObject.GetComponent<BoxCollider>(); }
		// The Gizmos matrix and color are saved and restored so other gizmo drawing is unaffected.
		// The local-to-world matrix makes the cube follow this object's position, rotation and
		// scale.
		_oldMatrix = Gizmos.matrix;
		_oldColor = Gizmos.color;
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(_bc.center,_bc.size);
		Gizmos.DrawWireSphere(_bc.center,2);
		Gizmos.color = _oldColor;
		Gizmos.matrix = _oldMatrix;
	}//OnDrawGizmos();
	#endregion
}//DrivingLevelCarDetector
