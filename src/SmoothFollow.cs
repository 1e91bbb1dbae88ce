/*
 * Eases this object toward a point ahead of the player in scenes whose name starts with
 * CollectionLevel or CampSite. In other scenes Start disables the component, so Update never runs
 * without a player.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public float smoothTime = 0.3f;
	
	private Vector3 targetPosition;
	private Transform player;
	private Vector3 velocity;

	public float PredictionOffsetMult = 1f;

// Use this for initialization
	void Start() {
		if( Application.loadedLevelName.StartsWith("CollectionLevel") || Application.loadedLevelName.StartsWith("CampSite") ) {
			player = Player_Selrora.Instance.transform;
			targetPosition = player.position;
		}
		else {
			enabled = false;
		}
	}// Start()

// Update is called once per frame
	void Update () {

		targetPosition = player.position;

		// The target lies along the player's facing at a distance of controller speed times
		// PredictionOffsetMult. For example, speed 4 with multiplier 1 puts it 4 units ahead.
		Vector3 motorVelocity = player.forward*PredictionOffsetMult*Player_Selrora.Instance.cc.velocity.magnitude;
		targetPosition += motorVelocity;

		transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);

	}// Update()

	void OnDrawGizmos() {
			// Cyan means the component is active and red means it is disabled. Nothing is drawn
			// until Start has found the player.
			if( player != null ) {
					if( enabled ) {
							Gizmos.color = Color.cyan;
							Gizmos.DrawWireCube( transform.position, Vector3.one * 0.5f);
							Gizmos.DrawLine( transform.position, player.position );
					}
					else {
							Gizmos.color = Color.red;
							Gizmos.DrawWireCube( transform.position, Vector3.one * 0.5f);
							Gizmos.DrawLine( transform.position, player.position );
					}
			}
	}
}
