/*
 * Drives the player truck. After StartTruck's ignition delay, each Update copies the rigidbody
 * velocity and steers a ConfigurableJoint toward a target at a speed set from
 * targetDistancePercent. It also plays screech and engine audio. Collisions send Crash to zombies
 * and Explode to hard-hit obstacles, and swerve blocks start a short swerve that retargets the
 * joint. DoDamage knocks the truck back, lowers PlayerInfo.TruckHealth and flashes a shared
 * material while the truck is invulnerable. StopTruck removes the joint, may play a destruction
 * sequence and loads the failure scene.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TruckLocomotion : MonoBehaviour, IPausable {
	public bool verbose = false;
	
	/// <summary>
	/// Set by the first instance to run Start; later instances leave it unchanged.
	/// </summary>
	public static TruckLocomotion instance;
	public TruckAudioController truckAudioController;
	public AudioSource miscSoundSource;
	public AudioClip startSound;
	public AudioClip accellSound;
	public AudioClip DecelSound;
	public AudioClip OutOfGasSound;
	public List<AudioClip> LongScreechSounds;
	public List<AudioClip> ShortScreechSounds;
	
	public GameObject explosionPrefab;
	public Vector3 SwerveTorque = new Vector3(0f, 45f, 0f);

	#region driving variables
	public Transform gameplayMount;
	public float GameplaySpeed = 3.5f;
	public float MinGameplaySpeed = 2f;
	public float MaxGameplaySpeed = 8f;
	public float MaxTurnSpeed = 20f;
	public float MinTurnSpeed = 10f;
	public float xTolerance = 0.05f;	
	public Transform target;
	public Transform swerveTarget;
	public float targetX;
	public float targetDistancePercent;
	public float smoothTime = 0.2f;
	/// <summary>
	/// Copied from the rigidbody on each started Update; TruckStates reads it to pick animations.
	/// </summary>
	internal Vector3 velocity = Vector3.zero;
	public float accel = 1f;
	public float horizontalAccel = 1f;
	public float maxHorizontalSpeed = 2f;
	public float horizontalDamping = 0.2f;
	public float maxXdistFromcenter = 0.7f;
	internal Vector3 startPosition;

	private bool truckIsStopped;
	#endregion

	#region new joint driving
	public float MinDamp = 50f;	
	internal ConfigurableJoint cJoint;
	bool swerving = false;
	#endregion
	
	/// <summary>
	/// Static, so all instances share the screech cooldown.
	/// </summary>
	static float lastScreechTime = 0f;
	static float screechThresh = 0.65f;
	bool started = false;		

	#region pausing
	/// <summary>
	/// Pausing makes the rigidbody kinematic so physics stops moving it; the truck registers in
	/// Start and unregisters when destroyed.
	/// </summary>
	public void Pause(){ rigidbody.isKinematic = true; }
	public void UnPause(){ rigidbody.isKinematic = false; }
	void OnDestroy(){PauseSystem.UnRegisterPausable(this);}

	#endregion
	
	void Start(){		
		if(instance == null){ instance = this; }
		cJoint = GetComponent<ConfigurableJoint>();

		// Reading material yields one instance, which is then put on every child renderer so that
		// a single SetColor in InvulnerableFlashing tints the whole truck.
		mat = MainTX.GetComponentInChildren<MeshRenderer>().material;
		foreach(MeshRenderer r in MainTX.GetComponentsInChildren<MeshRenderer>()) {
			r.material = mat;
		}
		// Falls back to a scene object named TruckTarget when no target is assigned.
		if(target==null) {
			target = GameObject.Find("TruckTarget").transform;
		}		
		PauseSystem.RegisterPausable(this);
	}
	
	public void StartTruck() {
		StartCoroutine(StartIgnition());
	}
	
	IEnumerator StartIgnition() {
		this.miscSoundSource.clip = this.startSound;
		this.miscSoundSource.Play();
		// Driving begins halfway through the start clip, e.g. 1.5 seconds into a 3-second clip;
		// until then Update does nothing.
		yield return new WaitForSeconds(startSound.length*0.5f);
		started = true;
		rigidbody.isKinematic = false;		
		yield return false;
	}
	
	#region end game scripting

	public Transform MainTX;
	public GameObject truckRig;
	public Vector3 targetDir;
	internal bool isExiting;
	Material mat;

	void StopTruck() {
		StartCoroutine(StopTruckScript());
	}

	IEnumerator StopTruckScript() {		
		// Only the first call proceeds. Destroying the joint ends steering, and the flag keeps
		// UpdateConfigurableJoint from touching the destroyed joint.
		if(!truckIsStopped) {
			truckIsStopped = true;			
			Destroy(cJoint);
			
			// With no health left, the truck explodes after 1.5 seconds, its rig is hidden 0.25
			// seconds later, and the scene change waits another 3.5 seconds.
			if(PlayerInfo.TruckHealth<=0) {
				yield return new WaitForSeconds(1.5f);				
				Instantiate(explosionPrefab, transform.position, Quaternion.identity);
				yield return new WaitForSeconds(0.25f);
				truckRig.SetActive(false);			
				yield return new WaitForSeconds(3.5f);
			}

			// The tank's own level: the stored fuel is written only when the tank is destroyed.
			if(GetComponent<TruckFuel>().Fuel <= 0) {
				this.miscSoundSource.clip = this.OutOfGasSound;
				this.miscSoundSource.Play();
			}
			
			Application.LoadLevel("FailureScene");
		}
		yield return true;
	}

	#endregion	
	
	void Update(){
		if (started) {
			velocity = rigidbody.velocity;
			UpdateConfigurableJoint();
			PlayScreeches();
			// The engine loops get speed as a fraction of MaxGameplaySpeed, clamped to 0–1: 4
			// units per second with the default 8 gives 0.5.
			truckAudioController.UpdateAudioLoops(Mathf.InverseLerp(0f, MaxGameplaySpeed, rigidbody.velocity.magnitude));
		}
	}

	/// <summary>
	/// A screech needs 0.2 seconds since the last one and a yaw rate above screechThresh in the
	/// positive y direction only. Above speed 6 a long clip plays and above 3 a short one; at 3 or
	/// below nothing plays and the cooldown is not reset.
	/// </summary>
	public void PlayScreeches(){
		if(Time.time - lastScreechTime>0.2f){
			if(rigidbody.angularVelocity.y>screechThresh){
				if(GameplaySpeed>6f){
					msAudio.PlaySceneSound(LongScreechSounds.Random(), transform.position);
					lastScreechTime = Time.time;			
				} else if(GameplaySpeed > 3f){
					msAudio.PlaySceneSound(ShortScreechSounds.Random(), transform.position);
					lastScreechTime = Time.time;			
				}
			}
		}
	}
	
	#region driving
		
	void UpdateConfigurableJoint(){
		// Lerp clamps targetDistancePercent, so 0.5 with the defaults gives 2 + 0.5 × 6 = 5; while
		// exiting, GameplaySpeed keeps its current value.
		if(!isExiting){ GameplaySpeed = Mathf.Lerp(MinGameplaySpeed, MaxGameplaySpeed, targetDistancePercent); }
		// swerve instead
		Transform myTarget = (swerving)? swerveTarget : target;
		
		// Skipped once StopTruckScript has destroyed the joint.
		if(!truckIsStopped){
			cJoint.targetVelocity = new Vector3(0f,0f,-GameplaySpeed);
			cJoint.targetPosition = myTarget.position;
			JointDrive linearDrive = cJoint.xDrive;
			// The sideways spring stiffens with speed, from 0.05 at rest to 0.25 at
			// MaxGameplaySpeed; at half speed it is 0.15.
			linearDrive.positionSpring = Mathf.Lerp(0.05f, 0.25f, Mathf.InverseLerp(0f, MaxGameplaySpeed, rigidbody.velocity.magnitude));
			cJoint.xDrive = linearDrive;
						
			targetDir = (myTarget.position - transform.position).normalized;
			var rootAngle = Vector3.Angle(transform.forward, targetDir);
			var rootSign = -1f * Math3d.AngleDir(transform.forward, targetDir, transform.up);		 
			
			// Get the angle between the two vectors, and extract the y delta (it's signed so if you start over resting at the line, you might get either + / -...)
			JointDrive cLockDrive = cJoint.angularYZDrive;
			// The yaw spring likewise grows from 0 to 9, so at rest the joint does not turn the
			// truck toward its target.
			cLockDrive.positionSpring = Mathf.Lerp(0f, 9f, Mathf.InverseLerp(0f, MaxGameplaySpeed, rigidbody.velocity.magnitude));			
			cJoint.angularYZDrive = cLockDrive;
			// The yaw target is twice the angle to the target, with the sign from Math3d.AngleDir
			// negated; a target 10 degrees off asks for a 20-degree rotation.
			cJoint.targetRotation = Quaternion.Euler(0f, rootSign*rootAngle*2f, 0f);
		}
	}

	#endregion

	#region collisions

	void OnCollisionEnter(Collision collision) {
		if(verbose) Debug.Log(this.tagString("Collided with...."+collision.gameObject.name));
		// Zombies are matched by their GameObject tag and the other cases by the struck collider's
		// tag; zombies receive Crash with the collision.
		if(collision.gameObject.tag == "zombie") {
			if(verbose) Debug.Log(this.tagString("Collided by a zombie!!"));
			collision.gameObject.SendMessage("Crash", collision, SendMessageOptions.DontRequireReceiver);
		} else if(collision.collider.tag == "DrivingObstacle") {
			if(verbose) Debug.Log("Car hit a Driving Obstacle: "+collision.gameObject.name);
			if(verbose) Debug.Log("relativeVelocityMagnitude; "+collision.relativeVelocity.magnitude);
			Transform obstacle = collision.transform;			
			// Both impact points are flattened to y = 0. The obstacle's point uses its x and its
			// collider's near z bound, and the truck's point uses its x and its own far z bound.
			// The dot-product angle is only logged.
			Vector3 objectPointOfImpact = new Vector3(obstacle.position.x, 0f, collision.collider.bounds.min.z);
			Vector3 carPointOfImpact = new Vector3(transform.position.x, 0f, collider.bounds.max.z);
			float impactDist = Mathf.Abs(objectPointOfImpact.z - carPointOfImpact.z);
			float impactAngle = Vector3.Angle(Vector3.forward, objectPointOfImpact - carPointOfImpact);
			if(verbose) Debug.Log("Impact Angle: "+impactAngle, collision.gameObject);			
			if(verbose) Debug.Log("Impact Dist: "+impactDist, collision.gameObject);
			float angle = Math3d.DotProductAngle(Vector3.forward, objectPointOfImpact - carPointOfImpact);			
			if(verbose) Debug.Log("Dot Product Angle: "+angle);
			// An obstacle explodes only above relative speed 6, and then only if it lies within
			// 110 degrees of straight ahead or under 0.5 apart in z. For example, one directly
			// ahead hit at speed 7 gives angle 0 and explodes.
			if(collision.relativeVelocity.magnitude>6f) {				
				if(impactAngle<110f || impactDist < 0.5f) {
					collision.gameObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
				}
			}
		} else if(collision.collider.tag == "DrivingSwerveBlock") {
			StartCoroutine(BlockerSwerve(collision));
		}
	}
	
	void StartedTouching(Collider other) {
		Debug.Log(this.tagString("TruckLoco Touched by a "+other.name));
		// Crash is sent up the other object's hierarchy, so a parent can receive it.
		other.gameObject.SendMessageUpwards("Crash", other, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnCollisionStay(Collision collision) {
		if(collision.collider.tag == "DrivingSwerveBlock") {
			if(verbose) Debug.Log("Car still touching a Driving Obstacle, swerving "+collision.gameObject.name);
			// While contact lasts, a quarter of SwerveTorque is added as an impulse on each
			// physics step.
			rigidbody.AddTorque(SwerveTorque*0.25f, ForceMode.Impulse);			
		}		
	}
	
	IEnumerator BlockerSwerve(Collision collision) {
		if(verbose) Debug.Log("Blocker Swerve Started!");
		swerving = true;
		JointDrive YZDrive = cJoint.angularYZDrive;
		// The angular drive is switched off so its spring does not cancel the swerve torque, and
		// swerving points the joint at swerveTarget. After 0.5 seconds the drive returns to
		// position mode.
		YZDrive.mode = JointDriveMode.None;
		cJoint.angularYZDrive = YZDrive;
		 
		rigidbody.AddTorque(SwerveTorque, ForceMode.Impulse);
		rigidbody.AddForce(new Vector3(2f, 0f,0f), ForceMode.Impulse);
		yield return new WaitForSeconds(0.5f);
		YZDrive.mode = JointDriveMode.Position;
		cJoint.angularYZDrive = YZDrive;
		swerving = false;
		if(verbose) Debug.Log("Blocker Swerve Ended!");
		yield return false;
	}
	#endregion
	
	#region damage and force
	public bool invulnerable = false;
	public void DoDamage(){
		// Hits during the invulnerable flash are ignored entirely.
		if(!invulnerable){		
			StartCoroutine(DamageKnockback());
		}
	}

	IEnumerator DamageKnockback() {
		if(verbose) Debug.Log("Damage Knockback Started!");
		// A unit impulse pushes the truck back along negative z. Names starting with the given
		// prefix keep their health, and the hit counter rises either way.
		rigidbody.AddForce(Vector3.forward*-1f, ForceMode.Impulse);
		if(!PlayerInfo.Name.StartsWith(" Tester_God")) {
			PlayerInfo.TruckHealth--;
		}
		PlayerInfo.CarsRanInto++;
		StartCoroutine(InvulnerableFlashing());
		yield return false;
	}
		
	/// <summary>
	/// At flashRate 5 each half flash takes 0.1 seconds. The sequence is a red-to-black fade, then
	/// 0.2-second red-white-red cycles repeated until at least 1.25 seconds pass, then a final
	/// red-to-black fade. The time is checked only between cycles, so about seven cycles run, for
	/// about 1.4 seconds. invulnerable stays set throughout.
	/// </summary>
	IEnumerator InvulnerableFlashing() {
		invulnerable = true;
		mat.SetColor("_EmissiveColor", Color.red);
		float flashRate = 5f;
		float halfFlash = (1f/flashRate)*0.5f;
		float l = 0f;
		float startTime = Time.timeSinceLevelLoad;
		while(l<1f) {
			l = Mathf.InverseLerp(startTime,startTime+halfFlash, Time.timeSinceLevelLoad);
			mat.SetColor("_EmissiveColor", Color.Lerp(Color.red, Color.black, l));
			yield return true;
		}
		startTime = Time.timeSinceLevelLoad;
		while(Time.timeSinceLevelLoad - startTime < 1.25f) {
			float innerStartTime = Time.timeSinceLevelLoad;
			l = 0f;
			while(l<1f) {
				l = Mathf.InverseLerp(innerStartTime, innerStartTime+halfFlash, Time.timeSinceLevelLoad);
				mat.SetColor("_EmissiveColor", Color.Lerp(Color.red, Color.white, l));
				yield return true;
			}
			l = 0f;
			innerStartTime = Time.timeSinceLevelLoad;
			while(l<1f) {
				l = Mathf.InverseLerp(innerStartTime, innerStartTime+halfFlash, Time.timeSinceLevelLoad);
				mat.SetColor("_EmissiveColor", Color.Lerp(Color.white, Color.red, l));
				yield return true;
			}
		}
		l = 0f;
		startTime = Time.timeSinceLevelLoad;
		while(l<1f) {
			l = Mathf.InverseLerp(startTime,startTime+halfFlash, Time.timeSinceLevelLoad);
			mat.SetColor("_EmissiveColor", Color.Lerp(Color.red, Color.black, l));
			yield return true;
		}
		mat.SetColor("_EmissiveColor", Color.black);
		invulnerable = false;
	}
	#endregion

}
