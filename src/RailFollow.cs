/*
 * Each LateUpdate, moves this object toward the player along a rail. The CameraOrienter's
 * orientation picks one horizontal axis, which is held at the current tile's center. The player is
 * tracked on the other axes, with a look-ahead along the free one. SmoothDamp eases toward that
 * point. Outside scenes whose name starts with CollectionLevel, Start deactivates the object.
 * OnEnable resets the stored player position, so the velocity estimate does not jump after the
 * object is turned back on.
 */
using UnityEngine;

public class RailFollow : MonoBehaviour {
	public bool verbose = false;
	public CameraOrienter camOrient;
	public float smoothTime = 0.3f;
	public float PredictionOffsetMult = 1f;
	public float drag = 0.1f;

	private Vector3 predictionOffset = Vector3.zero;
	private Vector3 targetPosition;
	private Transform player;
	private Vector3 lastPlayerPos = Vector3.zero;
	private Vector3 velocity;
	private float predictionLerp;

	void OnEnable() {
		if( player != null ) {
			lastPlayerPos = player.position;
			targetPosition = player.position;
		}
	}
		
// Use this for initialization
	void Start() {
		player = Player_Selrora.Instance.transform;

		lastPlayerPos = player.position;
		targetPosition = player.position;

		if( !Application.loadedLevelName.StartsWith("CollectionLevel") ) {
			gameObject.SetActive( false );
		}
	}// Start()

// Update is called once per frame
	void LateUpdate() {
		// Nothing moves until a CollectionLevelController exists and has a current tile.
		if( CollectionLevelController.Instance == null )
			return;
		if( CollectionLevelController.Instance.CurrentTile == null ) {
			if( verbose ) { Debug.Log( "CurrentTile is Null" ); }
			return;
		}

		var currentTilePos = CollectionLevelController.Instance.CurrentTile.transform.position;
		// Player velocity is measured from the change in position since the last frame, divided by
		// deltaTime.
		var playerVelocity = (player.position - lastPlayerPos)/Time.deltaTime;
		lastPlayerPos = player.position;

		if( camOrient.Orientation == CameraOrienter.CamOrientation.North ) {
			targetPosition = new Vector3( currentTilePos.x, player.position.y, player.position.z);
			predictionOffset = new Vector3( 0f , 0f , playerVelocity.z*PredictionOffsetMult );
		}
		else if( camOrient.Orientation == CameraOrienter.CamOrientation.South ) {
			targetPosition = new Vector3( currentTilePos.x, player.position.y, player.position.z);
			predictionOffset = new Vector3( 0f , 0f , playerVelocity.z*PredictionOffsetMult );
		}
		else if( camOrient.Orientation == CameraOrienter.CamOrientation.West ) {
			targetPosition = new Vector3( player.position.x, player.position.y, currentTilePos.z);
			predictionOffset = new Vector3( playerVelocity.x*PredictionOffsetMult, 0f , 0f );
		}
		else if( camOrient.Orientation == CameraOrienter.CamOrientation.East ) {
			targetPosition = new Vector3( player.position.x, player.position.y, currentTilePos.z);
			predictionOffset = new Vector3( playerVelocity.x*PredictionOffsetMult, 0f , 0f );
		}
		
		// Removes a share of SmoothDamp's velocity each frame. For example, drag 0.1 keeps 90%.
		// This is applied per frame and not scaled by time.
		velocity -= velocity * drag;

		// InverseLerp clamps the result to 0 to 1. For example, motor Speed 10 and a measured
		// speed of 5 give 0.5, so half of the predicted offset is added.
		predictionLerp = Mathf.InverseLerp(0f, Player_Selrora.Instance.motor.Speed, playerVelocity.magnitude);

		transform.position = Vector3.SmoothDamp(transform.position, targetPosition+Vector3.Lerp(Vector3.zero, predictionOffset, predictionLerp), ref velocity, smoothTime);

	}// LateUpdate()

	void OnDrawGizmos() {
		if (Application.isPlaying && verbose && player != null ) {
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere( targetPosition, 0.2f );
		}
	}
}
