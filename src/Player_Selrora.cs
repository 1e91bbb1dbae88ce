/*
 * Drives the player character with a coroutine state machine: NextState starts the coroutine named
 * after the current `state`, and each state loop runs until something changes `state`, then calls
 * NextState again. Triggers, pickups and hits change `state`, Health and the PlayerInfo resource
 * counts. Update watches Health to keep PlayerInfo in sync and to switch to Death, and in
 * collection levels it recomputes movement speed, animation and camera smoothing from the number
 * of items carried. Hurt flashing, stamina boost and bread crumbs run as side coroutines that
 * share the material `mat` and counters such as breadCrumbs and StaminaBoostRemaining. OnEnable
 * must set up `mat` before any effect runs, and Start begins in Idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_Selrora : Character, IPausable
{
	/// <summary>
	/// Only CheckForSpecialName sets this. The `invulnerable` setter never writes it, so
	/// invulnerability granted by a name survives `invulnerable = false`.
	/// </summary>
	private bool _specialNameInvulnerability = false;
	private bool _invulnerability = false;
	/// <summary>
	/// Reads true if either flag is set, but writing changes only the flag used for hits and
	/// shoves.
	/// </summary>
	public bool invulnerable
	{
		get { 
			return _invulnerability || _specialNameInvulnerability;
		}
		set{
			_invulnerability = value;
		} 
	}

	public GameObject ToolBoxBreadCrumb;
	public GameObject ToolBoxBreadCrumbXmas;
	public GameObject ToolBoxBreadCrumbEaster;
	public GameObject ToolBoxBreadCrumbPaddys;
	public GameObject LeprechaunHead;
	public GameObject EasterBunnyEars;

	public Transform headNode;
	public GameObject CorgiPrefab;

	public SelroraSkinSwapper skinSwapper;

	/// <summary>
	/// Set in OnEnable, so the most recently enabled player is the one used here. SonicRingsplosion
	/// spawns its drops at this instance's position.
	/// </summary>
	public static Player_Selrora Instance;
	/// <summary>
	/// One material instance is shared by every child MeshRenderer, so flashing and outline changes
	/// recolour the whole model together.
	/// </summary>
	internal Material mat;
	TouchSensor touch;

	public SmoothFollow camFollow;

	public Transform rightArm;
	/// <summary>
	/// NextState starts a coroutine by the string name + "State", so each member here needs a
	/// matching method. If the names do not match, the next state loop does not start.
	/// </summary>
	public enum State{Idle, Walk, WalkToShoveZombie, Shove, PickedUpItem, GotJournalPage, Death, FellDown}

	public State state;
	/// <summary>
	/// HurtKnockback and pickups change Health. Update compares it with lastHealth each frame to
	/// detect a change, clamp it to maxHealth and copy it into PlayerInfo.
	/// </summary>
	public int Health = 4;
	int lastHealth = 4;
	int maxHealth = 4;
	
	public Character shoveZombie;
	GameObject holdingItem;

	/// <summary>
	/// breadCrumbsEnabled is true while ToolBoxBreadCrumbs runs. breadCrumbs counts the crumbs
	/// still to drop.
	/// </summary>
	internal bool breadCrumbsEnabled;
	internal int breadCrumbs;

	GameObject DynamicObjectsParent;
	
	/// <summary>
	/// Sets the emissive colour to red, fades it to black over halfFlash, then repeats
	/// red→white→red cycles of 0.2 s until 1.25 s have passed, fades red to black again and ends on
	/// black. The 1.25 s limit is checked only between whole cycles, so the middle phase can run
	/// slightly longer.
	/// </summary>
	IEnumerator InvulnerableFlashing()
	{
		float logTimeStart = Time.timeSinceLevelLoad;
		mat.SetColor("_EmissiveColor",Color.red);
		
		float flashRate = 5f;
		// With a rate of 5, this is (1/5) * 0.5 = 0.1 s for each half of a flash.
		float halfFlash = (1f/flashRate) * 0.5f;
		float l = 0f;
		float startTime = Time.timeSinceLevelLoad;
		while(l < 1f)
		{
			// InverseLerp clamps its result to 0..1, so l reaches exactly 1 after 0.1 s and the
			// loop ends.
			l =Mathf.InverseLerp(startTime, startTime + halfFlash, Time.timeSinceLevelLoad);
			mat.SetColor("_EmissiveColor",Color.Lerp(Color.red, Color.black,l));
			yield return true;
		}
		
		startTime = Time.timeSinceLevelLoad;
		while(Time.timeSinceLevelLoad - startTime < 1.25f)
		{
			float innerStartTime = Time.timeSinceLevelLoad;
			l = 0f;
			while(l < 1f)
			{
				l = Mathf.InverseLerp(innerStartTime, innerStartTime + halfFlash, Time.timeSinceLevelLoad);
				mat.SetColor("_EmissiveColor",Color.Lerp(Color.red, Color.white,l));
				yield return true;
			}

			l = 0f;
			innerStartTime = Time.timeSinceLevelLoad;
			while(l < 1f)
			{
				l = Mathf.InverseLerp(innerStartTime, innerStartTime + halfFlash, Time.timeSinceLevelLoad);
				mat.SetColor("_EmissiveColor",Color.Lerp(Color.white,Color.red,l));
				yield return true;
			}
		}
		
		l = 0f;
		startTime = Time.timeSinceLevelLoad;
		while(l < 1f)
		{
			l =Mathf.InverseLerp(startTime, startTime + halfFlash, Time.timeSinceLevelLoad);
			mat.SetColor("_EmissiveColor",Color.Lerp(Color.red, Color.black,l));
			yield return true;
		}
		
		mat.SetColor("_EmissiveColor",Color.black);
		float logTimeEnd = Time.timeSinceLevelLoad;
		Debug.Log("Completed Flashing - it took " + (logTimeEnd - logTimeStart));
	}

	/// <summary>
	/// Drops one crumb for every 2.25 units walked until breadCrumbs reaches zero. For example,
	/// with 3 crumbs they appear at about 2.25, 4.5 and 6.75 units. If breadCrumbs is already 0 or
	/// less, the loop never runs and the flag is cleared at once. Crumbs are parented under a
	/// "DynamicObjects" object, which is found or created.
	/// </summary>
	public IEnumerator ToolBoxBreadCrumbs()
	{
		breadCrumbsEnabled = true;
		if(DynamicObjectsParent == null)
		{
			DynamicObjectsParent = GameObject.Find("DynamicObjects");
		}
		
		if(DynamicObjectsParent == null)
		{
			DynamicObjectsParent = new GameObject("DynamicObjects");
		}
		
		float distanceTravelled = 0f;
		
		Transform t = transform;
		Vector3 lastPosition = t.position;
		float dist = 0f;
		
		while(breadCrumbs > 0)
		{
			// This is the distance moved since the last frame. Vector3.Distance counts vertical
			// movement too, and standing still adds nothing.
			dist = Vector3.Distance(lastPosition, t.position);
			lastPosition = t.position;
			
			if(dist > 0f)
			{
				distanceTravelled += dist;
				if(distanceTravelled >= 2.25f)
				{
					// The total is reset to zero instead of reduced by 2.25, so any distance past
					// the threshold in that frame is dropped.
					distanceTravelled = 0f;
					breadCrumbs--;
					
					GameObject crumb = null;
					
					// Each name compared here starts with a space, and only an exact match picks a
					// themed crumb prefab.
					if(PlayerInfo.Name == " Santa" || PlayerInfo.Name == " ElfSki")
					{
						crumb = Instantiate(ToolBoxBreadCrumbXmas) as GameObject;
					}
					else if(PlayerInfo.Name == " DarbSki")
					{
						crumb = Instantiate(ToolBoxBreadCrumbPaddys) as GameObject;
					}
					else if(PlayerInfo.Name == " BunnySki")
					{
						crumb = Instantiate(ToolBoxBreadCrumbEaster) as GameObject;
					}
					else
					{
						crumb = Instantiate(ToolBoxBreadCrumb) as GameObject;
					}

					// The crumb sits at a fixed height of 0.015 below the player's x/z, with a
					// random yaw between -20 and 20 degrees.
					crumb.transform.position = new Vector3(t.position.x, 0.015f, t.position.z);
					crumb.transform.localRotation = Quaternion.Euler(new Vector3(0f,UnityEngine.Random.Range(-20,20f),0f));
					crumb.transform.parent = DynamicObjectsParent.transform;
				}
			}
			
			yield return 0;
		}
		
		breadCrumbsEnabled = false;
	}

	public GameObject MedsPickup;
	public GameObject FoodPickup;
	public GameObject PartsPickup;
	public GameObject FuelPickup;

	public AudioClip HurtSound;
	public List<AudioClip> HurtGruntSounds;
	public List<AudioClip> ShoveSounds;
	public List<AudioClip> DeathSounds;
	public AudioClip StaminaBoostSound;
	public AudioClip PickupSound;

	public AudioClip GotPageSound;

	public Color StaminaBoostColorA;
	public Color StaminaBoostColorB;

	internal bool staminaBoostEngaged;
	
	Shader defaultShader;
	public Shader outlineShader;

	public float outlineSize = 0.01f;

	internal float StaminaBoostDuration = 10f;
	internal float StaminaBoostRemaining;
	
	/// <summary>
	/// Sets the boost flag and recomputes speed, since UpdatePlayerSpeed adds 2 while the flag is
	/// set. It then switches to the outline shader and pulses the outline colour A→B→A in 0.1 s
	/// halves. Meanwhile the outline shrinks from outlineSize to 0 as StaminaBoostRemaining counts
	/// down from StaminaBoostDuration. When it ends, it restores the saved shader, clears the flag
	/// and forces a speed recompute.
	/// </summary>
	public IEnumerator StaminaBoost()
	{
		float logTimeStart = Time.timeSinceLevelLoad;
		
		staminaBoostEngaged = true;
		
		UpdatePlayerSpeed();
		
		mat.shader = outlineShader;
		mat.SetColor("_OutlineColor", StaminaBoostColorA);
		mat.SetFloat("_OutlineSize", this.outlineSize);
		
		float flashRate = 5f;
		float halfFlash = (1f/flashRate) * 0.5f;
		float l = 0f;

		StaminaBoostRemaining = StaminaBoostDuration;

		msAudio.PlaySceneSound(this.StaminaBoostSound, transform.position, 0.65f);
		
		while(this.StaminaBoostRemaining > 0f)
		{
			float innerStartTime = Time.timeSinceLevelLoad;
			l = 0f;
			while(l < 1f)
			{
				// The countdown stops while paused. Colour timing uses timeSinceLevelLoad, so
				// after a long pause the current half-flash finishes at once.
				while(PauseSystem.IsPaused)
				{
					yield return false;
				}

				// With a duration of 10: remaining 10 gives 0, 5 gives 0.5 and 0 gives 1. The size
				// is then outlineSize * (1 - effectLerp), for example 0.01 at the start and 0.005
				// halfway.
				float effectLerp = Mathf.InverseLerp(StaminaBoostDuration, 0f, StaminaBoostRemaining);
				
				float newSize = Mathf.Lerp(this.outlineSize, 0f, effectLerp);
				mat.SetFloat("_OutlineSize", newSize);
				
				// Only the outer loop checks the remaining time, so the current half-flash always
				// finishes even after the count drops below zero.
				StaminaBoostRemaining -= Time.deltaTime;
				
				l = Mathf.InverseLerp(innerStartTime, innerStartTime + halfFlash, Time.timeSinceLevelLoad);
				mat.SetColor("_OutlineColor",Color.Lerp(StaminaBoostColorA, StaminaBoostColorB,l));
				yield return true;
			}

			l = 0f;
			innerStartTime = Time.timeSinceLevelLoad;
			while(l < 1f)
			{
				while(PauseSystem.IsPaused)
				{
					yield return false;
				}

				float effectLerp = Mathf.InverseLerp(StaminaBoostDuration, 0f, StaminaBoostRemaining);
				
				float newSize = Mathf.Lerp(this.outlineSize, 0f, effectLerp);
				mat.SetFloat("_OutlineSize", newSize);
				
				StaminaBoostRemaining -= Time.deltaTime;
				
				l = Mathf.InverseLerp(innerStartTime, innerStartTime + halfFlash, Time.timeSinceLevelLoad);
				mat.SetColor("_OutlineColor",Color.Lerp(StaminaBoostColorB,StaminaBoostColorA,l));
				yield return true;
			}
		}
		
		mat.shader = defaultShader;
		
		staminaBoostEngaged = false;
		// Setting -1 makes UpdatePlayerSpeed see a change on its next call, so the speed without
		// the boost is applied even if the item count is the same.
		lastTotalResources = -1;
		UpdatePlayerSpeed();

		float logTimeEnd = Time.timeSinceLevelLoad;
		Debug.Log("Completed StaminaEffect - it took " + (logTimeEnd - logTimeStart));
	}
	
	
	/// <summary>
	/// Scatters everything carried. It builds a list with one entry per held unit, then repeatedly
	/// picks a random entry, spawns the matching pickup near the player, lowers that PlayerInfo
	/// count and removes the entry. For example, 2 fuel and 1 food give 3 pickups in random order,
	/// 0.025 s apart.
	/// </summary>
	public IEnumerator SonicRingsplosion()
	{
		List<string> sequence = new List<string>();
		
		
		for (int i = 0;i < PlayerInfo.GasHeld;i++)
		{
			sequence.Add("g");
		}
		
		for (int i = 0;i < PlayerInfo.FoodHeld;i++)
		{
			sequence.Add("f");
		}
		
		for (int i = 0;i < PlayerInfo.PartsHeld;i++)
		{
			sequence.Add("p");
		}
		
		for (int i = 0;i < PlayerInfo.MedsHeld;i++)
		{
			sequence.Add("m");
		}
		
		while(sequence.Count > 0)
		{
			int index = UnityEngine.Random.Range(0,sequence.Count);
			
			Vector3 dir = UnityEngine.Random.onUnitSphere;
			// A downward direction is mirrored into the upper half, so drops spawn level with or
			// above the player and are thrown upward.
			if(dir.y < 0)
			{
				dir = new Vector3(dir.x, -dir.y, dir.z);
			}
			Transform t = Instance.transform;
			GameObject g = null;
			
			if(sequence[index] == "g")
			{
				g = Instantiate(this.FuelPickup, t.position + dir, Quaternion.Euler(new Vector3(270,0,0))) as GameObject;
				PlayerInfo.GasHeld--;
			}
			else if(sequence[index] == "f")
			{
				g = Instantiate(this.FoodPickup, t.position + dir, Quaternion.Euler(new Vector3(270,0,0))) as GameObject;
				PlayerInfo.FoodHeld--;
			}
			else if(sequence[index] == "p")
			{
				g = Instantiate(this.PartsPickup, t.position + dir, Quaternion.Euler(new Vector3(270,0,0))) as GameObject;
				PlayerInfo.PartsHeld--;
			}
			else if(sequence[index] == "m")
			{
				g = Instantiate(this.MedsPickup, t.position + dir, Quaternion.Euler(new Vector3(270,0,0))) as GameObject;
				PlayerInfo.MedsHeld--;
			}

			// The horizontal speed is scaled by 3.5 and the vertical by 5.5, which gives each drop
			// an upward arc.
			g.rigidbody.velocity = new Vector3(dir.x * 3.5f,dir.y * 5.5f,dir.z * 3.5f);
			
			sequence.RemoveAt(index);
			yield return new WaitForSeconds(0.025f);
		}
	}
	
	public void AlienNoticedMe(GameObject alien)
	{
		StartCoroutine(AlienNoticedMeCR(alien));
	}
	
	/// <summary>
	/// Pauses the game, which also sets this player to Idle through Pause(). It then turns off
	/// camera follow, pans the camera to the alien over 1 s, waits for two dialog lines, turns
	/// follow back on and unpauses.
	/// </summary>
	IEnumerator AlienNoticedMeCR(GameObject alien)
	{
		if(verbose)
		{
			Debug.Log("Alien is aware of player");
		}
		
		PauseSystem.Pause();
		yield return new WaitForSeconds(0.5f);
		
		camFollow.enabled = false;
		
		camFollow.gameObject.MoveTo(alien.transform.position, 1f, 0f, EaseType.easeInOutSine);
		yield return new WaitForSeconds(1f);
		
		yield return StartCoroutine(PlayerDialog.Say("That must be the strange zombie I'm looking for!",true,true));
		yield return StartCoroutine(PlayerDialog.Say("I'll have to push him over to get the sample.",true,true));
		
		yield return new WaitForSeconds(0.25f);
		camFollow.enabled = true;
		PauseSystem.UnPause();
		
		yield return false;
		
	}
	
	/// <summary>
	/// On a hit it plays the sound, scatters all carried items, starts the flash, sets the hit
	/// invulnerability flag and lowers Health; Update then handles the new value. For 0.25 s the
	/// rigidbody is made non-kinematic and the motor and controller are disabled, so the explosion
	/// impulse pushes the player. Invulnerability ends 1 s after control returns.
	/// </summary>
	public IEnumerator HurtKnockback(Vector3 damageSource)
	{
		msAudio.PlaySceneSound(HurtSound, transform.position);
		StartCoroutine(SonicRingsplosion());
		StartCoroutine(InvulnerableFlashing());
		invulnerable = true;
		Health--;
		
		rigidbody.isKinematic = false;
		motor.enabled = false;
		cc.enabled = false;
		
		rigidbody.AddExplosionForce(4f,damageSource, 2f, 0f, ForceMode.Impulse);
		
		yield return new WaitForSeconds(0.25f);
		// Destination is moved to where the knockback left the player before the motor is turned
		// back on.
		Destination = transform.position;
		
		rigidbody.isKinematic = true;
		cc.enabled = true;
		motor.enabled = true;
		yield return new WaitForSeconds(1f);
		invulnerable = false;
	}

	/// <summary>
	/// Handles only objects tagged "pickup". It disables their collider, physics and shadow, counts
	/// the item by scene name prefix and attaches it to rightArm. In CollectionLevel scenes a
	/// health pickup heals if health is below max and is otherwise stored as meds. CampSite scenes
	/// use separate camp counters. Each store is capped at 9, and a pickup for a full store is
	/// still taken but not counted.
	/// </summary>
	void StartedTouching(Collider col)
	{
		if(verbose)
		{
			Debug.Log("Player just touched " + col.gameObject.name);
		}
		if(col.gameObject.tag == "pickup")
		{
			msAudio.PlaySceneSound(PickupSound, transform.position);

			Pickup p = col.gameObject.GetComponent<Pickup>();
			col.enabled = false;
			col.rigidbody.isKinematic = true;
			col.GetComponentInChildren<ShadowController>().renderer.enabled = false;
			
			if(Application.loadedLevelName.StartsWith("CollectionLevel"))
			{
				if(p.Type == Pickup.PickupType.Health)
				{
					// This reads PlayerInfo.PlayerHealth, which Update copies from Health after
					// each change.
					if(PlayerInfo.PlayerHealth < maxHealth)
					{
						Player_Selrora.Instance.Health++;
						PlayerInfo.TotalMedsCollected++;
					}
					else if(PlayerInfo.MedsHeld < 9)
					{
						PlayerInfo.MedsHeld++;
						PlayerInfo.TotalMedsCollected++;
					}
				}
				else if(p.Type == Pickup.PickupType.Food && PlayerInfo.FoodHeld < 9)
				{
					PlayerInfo.FoodHeld++;
					PlayerInfo.TotalFoodCollected++;
				}
				else if(p.Type == Pickup.PickupType.Parts && PlayerInfo.PartsHeld < 9)
				{
					PlayerInfo.PartsHeld++;
					PlayerInfo.TotalPartsCollected++;
				}
				else if(p.Type == Pickup.PickupType.Gas && PlayerInfo.GasHeld < 9)
				{
					PlayerInfo.GasHeld++;
					PlayerInfo.TotalFuelCollected++;
				}
			}	
			else if(Application.loadedLevelName.StartsWith("CampSite"))
			{
				if(p.Type == Pickup.PickupType.Health && PlayerInfo.CampMedsHeld < 9)
				{
					PlayerInfo.CampMedsHeld++;
				}
				else if(p.Type == Pickup.PickupType.Food && PlayerInfo.CampFoodHeld < 9)
				{
					PlayerInfo.CampFoodHeld++;
				}
				else if(p.Type == Pickup.PickupType.Parts && PlayerInfo.CampPartsHeld < 9)
				{
					PlayerInfo.CampPartsHeld++;
				}
				else if(p.Type == Pickup.PickupType.Gas && PlayerInfo.CampGasHeld < 9)
				{
					PlayerInfo.CampGasHeld++;
				}
			}

			// Only one item is held at a time, so any earlier one is destroyed.
			if(holdingItem != null)
			{
				Destroy(holdingItem.gameObject);
			}
			holdingItem = col.gameObject;
			holdingItem.AddComponent<DestroyInXSeconds>();
			col.transform.parent = rightArm;
			// The item now belongs to the player, so it is removed from the touch sensor's list.
			if(touch.TouchingList.Contains(col.gameObject))
			{
				touch.TouchingList.Remove(col.gameObject);
			}
			// The running state loop sees the change, exits and calls NextState, which starts
			// PickedUpItemState.
			state = State.PickedUpItem;
		}
	}

	/// <summary>
	/// Renderer.material returns a per-renderer copy. That one copy is then given to every child
	/// renderer so that effects change them all together. The original shader is saved so
	/// StaminaBoost can put it back.
	/// </summary>
	void OnEnable()
	{
		Instance = this;
		
		mat = transform.GetComponentInChildren<MeshRenderer>().material;
		foreach(MeshRenderer m in transform.GetComponentsInChildren<MeshRenderer>())
		{
			m.material = mat;
		}
		
		defaultShader = mat.shader;
	}

	/// <summary>
	/// CheckForSpecialName runs before NextState, so skin swaps and a replaced rightArm are in
	/// place before Idle starts.
	/// </summary>
	void Start()
	{
		Health = PlayerInfo.PlayerHealth;
		
		PauseSystem.RegisterPausable(this);
		touch = GetComponent<TouchSensor>();

		camFollow = GameObject.FindObjectOfType<SmoothFollow> ();
		cc.detectCollisions = false;
		
		CheckForSpecialName();

		NextState();
	}
	
	/// <summary>
	/// Compares PlayerInfo.Name with fixed names, each starting with a space, to swap the skin, add
	/// head pieces or change the scale. The corgi branch replaces the skin object with a prefab and
	/// points rightArm at that prefab's head bone, so held items attach there. The last branch uses
	/// StartsWith, so any name with that prefix turns on lasting invulnerability.
	/// </summary>
	void CheckForSpecialName()
	{
		if(PlayerInfo.Name == " AshSki")
		{
			this.skinSwapper.skin = SelroraSkinSwapper.Skin.Ash;
			this.skinSwapper.UpdateSkin();
		}
		else if(PlayerInfo.Name == " WolfSki")
		{
			this.skinSwapper.skin = SelroraSkinSwapper.Skin.Wolfman;
			this.skinSwapper.UpdateSkin();
		}
		else if(PlayerInfo.Name == " FawkSki")
		{
			this.skinSwapper.skin = SelroraSkinSwapper.Skin.V;
			this.skinSwapper.UpdateSkin();
		}
		else if (PlayerInfo.Name == " ElfSki")
		{
			this.skinSwapper.skin = SelroraSkinSwapper.Skin.Elf;
			this.skinSwapper.UpdateSkin();
			transform.localScale = Vector3.one;
		}
		else if (PlayerInfo.Name == " BunnySki")
		{
			GameObject hat = (GameObject)Instantiate(EasterBunnyEars, headNode.position, headNode.rotation);
			hat.transform.parent = headNode;

			this.skinSwapper.skin = SelroraSkinSwapper.Skin.Bunny;
			this.skinSwapper.UpdateSkin();

		}
		else if (PlayerInfo.Name == " DarbSki")
		{
			headNode.renderer.enabled = false;
			GameObject hat = (GameObject)Instantiate(LeprechaunHead, headNode.position, headNode.rotation);
			hat.transform.parent = headNode;
			
			this.skinSwapper.skin = SelroraSkinSwapper.Skin.Darby;
			this.skinSwapper.UpdateSkin();
			
			transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		}
		else if (PlayerInfo.Name == " Santa")
		{
			this.skinSwapper.skin = SelroraSkinSwapper.Skin.Santa;
			this.skinSwapper.UpdateSkin();
		}
		else if (PlayerInfo.Name == " BroSki")
		{
			this.skinSwapper.skin = SelroraSkinSwapper.Skin.Bronco;
			this.skinSwapper.UpdateSkin();
		}
		else if (PlayerInfo.Name == " HawkSki")
		{
			this.skinSwapper.skin = SelroraSkinSwapper.Skin.Hawk;
			this.skinSwapper.UpdateSkin();
			transform.localScale = new Vector3(1.6f,1.6f,1.6f);
		}
		else if (PlayerInfo.Name == " CorgSki")
		{
			Debug.Log("Corgi moooode!");
			GameObject g = Instantiate(CorgiPrefab) as GameObject;
			g.transform.position = skinSwapper.transform.position;
			g.transform.rotation = skinSwapper.transform.rotation;
			g.transform.parent = this.transform;

			rightArm = g.transform.FindChild("corgiRig:corgihead");

			Destroy(skinSwapper.gameObject);
		}
		else if (PlayerInfo.Name.StartsWith(" Selrora_God"))
		{
			Debug.Log("God moooode!");
			_specialNameInvulnerability = true;
		}
	}
	
	/// <summary>
	/// For example, State.Walk starts "WalkState". Every state coroutine except Death ends by
	/// calling this, which normally keeps a single state loop running.
	/// </summary>
	void NextState()
	{
		StartCoroutine(state.ToString() + "State");
	}

	/// <summary>
	/// Stops the motor and pins Destination to the player's position. It switches to Walk as soon
	/// as the motor reports it has not reached its destination, which happens when a new
	/// Destination is set.
	/// </summary>
	IEnumerator IdleState()
	{
		anim.CrossFade("idle",0.2f);
		
		motor.Stop();
		Destination = transform.position;
		while(state == State.Idle)
		{
			if(!motor.reachedDest)
			{
				state = State.Walk;
			}
			yield return 0;
		}
		NextState();
	}

	string lastLocoAnim = "walk";
	string currentLocoAnim = "walk";
	
	/// <summary>
	/// Crossfades again whenever UpdatePlayerSpeed changes currentLocoAnim. It returns to Idle once
	/// the destination is reached and the motor is not following.
	/// </summary>
	IEnumerator WalkState()
	{
		anim.CrossFade(currentLocoAnim, 0.2f);
		
		motor.performMove = true;
		motor.performTurn = true;

		while(state == State.Walk)
		{
			if(currentLocoAnim != lastLocoAnim)
			{
				anim.CrossFade(currentLocoAnim, 0.2f);
				lastLocoAnim = currentLocoAnim;
			}
			
			if(motor.reachedDest && !motor.following)
			{
				state = State.Idle;
			}
			yield return null;
		}
		NextState();
	}

	/// <summary>
	/// shoveZombie must be set before this state starts, because it is used right away. Each frame:
	/// if the target is gone, go to Idle; if it moved more than 1 unit from Destination, give up
	/// and go to Walk; otherwise keep tracking it. Within 1 unit it shoves: it turns instantly,
	/// sends GotShoved to the target, clears the target, waits for the shove animation and returns
	/// to Idle.
	/// </summary>
	IEnumerator WalkToShoveZombieState()
	{ 
		if(verbose)
		{
			Debug.Log("WalkToShove state starting...");
		}
		anim.CrossFade(currentLocoAnim,0.2f);

		motor.performMove = true;
		motor.performTurn = true;
		Destination = shoveZombie.transform.position;

		while(state == State.WalkToShoveZombie)
		{
			if(verbose)
			{
				Debug.Log("WalkToShove looping...");
			}
			if(shoveZombie == null)
			{
				state = State.Idle;
			}
			else if(Vector3.Distance(shoveZombie.transform.position, Destination) > 1f)
			{
				state = State.Walk;
			}
			else
			{
				Destination = shoveZombie.transform.position;
			}
			if(shoveZombie != null && Vector3.Distance(shoveZombie.transform.position, transform.position) < 1f)
			{
				Destination = shoveZombie.transform.position;
				invulnerable = true;
				TurnInstantly();
				if(verbose)
				{
					Debug.Log("Switching to shove");
				}
				anim.CrossFade("shove",0.1f);
				shoveZombie.SendMessage("GotShoved",SendMessageOptions.DontRequireReceiver);
				shoveZombie = null;

				if(ShoveSounds.Count > 0)
				{
					msAudio.PlaySceneSound(ShoveSounds.Random(), transform.position);
				}

				while(anim.IsPlaying("shove"))
				{
					yield return false;
				}
				state = State.Idle;

				// Only an exact match keeps the hit flag set. Names with the prefix stay
				// invulnerable anyway through the special-name flag.
				if(PlayerInfo.Name != " Selrora_God")
				{
					invulnerable = false;
				}
			}
			else
			{
				if(currentLocoAnim != lastLocoAnim)
				{
					anim.CrossFade(currentLocoAnim, 0.2f);
				}
				lastLocoAnim = currentLocoAnim;
			}
			yield return null;
		}
		NextState();
	}

	/// <summary>
	/// Putting the pickup animation on layer 100 lets it play over lower-layer locomotion. After it
	/// ends, the held item gets GotPickedUp and is destroyed. The state returns to Idle only if
	/// nothing else changed it meanwhile.
	/// </summary>
	IEnumerator PickedUpItemState()
	{
		anim["pickup"].layer = 100;
		anim.CrossFade("pickup",0.2f);
		motor.performMove = true;
		motor.performTurn = true;
		yield return StartCoroutine(anim.WhilePlaying("pickup",0.2f));
		if(holdingItem != null)
		{
			holdingItem.SendMessage("GotPickedUp",SendMessageOptions.DontRequireReceiver);
			Destroy(holdingItem);
			holdingItem = null;
		}
		if(state == State.PickedUpItem)
		{
			state = State.Idle;
		}
		NextState();
	}
	
	
	public GameObject GameJournal;


	
	/// <summary>
	/// Blocks player input, lowers the music, turns to face the camera and shows the journal in
	/// hand. It waits for the hold-up animation, half the sound's length and a touch, then puts the
	/// journal down, restores input and volume and continues in Walk.
	/// </summary>
	IEnumerator GotJournalPageState()
	{
		PauseSystem.DisablePlayerInput = true;
		
		bool musicPlayerFound = false;
		float oldMusicVolume = 0f;
		AudioSource mp = null;
		
		MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
		if(musicPlayer != null)
		{
			musicPlayerFound = true;
			mp = musicPlayer.GetComponent<AudioSource>();
			oldMusicVolume = mp.volume;
			// The music drops to a quarter of its volume, for example 0.8 to 0.2, and the saved
			// value is restored exactly afterwards.
			mp.volume = oldMusicVolume * 0.25f;
		}
		
		msAudio.PlaySceneSound(GotPageSound, transform.position);
		
		yield return StartCoroutine(TurnTo(Camera.main));
		GameObject journal = Instantiate(this.GameJournal) as GameObject;
		journal.transform.position = rightArm.transform.position;
		journal.transform.rotation = rightArm.transform.rotation;
		journal.transform.parent = rightArm.transform;
		anim.CrossFade("pickup_holdUp",0.2f);
		yield return StartCoroutine(anim.WhilePlaying("pickup_holdUp",0.2f));

		yield return new WaitForSeconds(GotPageSound.length * 0.5f);
		
		yield return StartCoroutine(solriniaTouch.instance.WaitForTouch());

		anim.CrossFade("pickup_holdDown",0.2f);
		yield return StartCoroutine(anim.WhilePlaying("pickup_holdDown",0.2f));
		
		Destroy(journal);


		PauseSystem.DisablePlayerInput = false;
		
		if(musicPlayerFound)
		{
			mp.volume = oldMusicVolume;
		}
		
		state = State.Walk;
		NextState();
		yield return true;
	}
	
	/// <summary>
	/// Waits for the death animation plus 2.5 s, then sets the failure text and loads FailureScene.
	/// Unlike the other states, it never calls NextState.
	/// </summary>
	IEnumerator DeathState()
	{
		anim.CrossFade("death",0.2f);
		motor.Stop();

		if(DeathSounds.Count > 0)
		{
			msAudio.PlaySceneSound(DeathSounds.Random(), transform.position);
		}
		yield return anim.WhilePlaying();
		yield return new WaitForSeconds(2.5f);
		FailureScreen.CauseOfDeath = "Eaten by\nZombies";
		Application.LoadLevel("FailureScene");
	}

	/// <summary>
	/// Starts the death animation 0.2 s in, holds for 1.5 s and then returns to Idle.
	/// </summary>
	IEnumerator FellDownState()
	{
		anim["death"].time = 0.2f;
		anim.CrossFade("death",0.2f);
		motor.Stop();
		yield return new WaitForSeconds(1.5f);
		state = State.Idle;
		NextState();
	}

	/// <summary>
	/// At zero or below, the return skips updating lastHealth, so this branch repeats every frame
	/// and keeps state at Death. Above maxHealth, the value is clamped, for example 5 becomes 4.
	/// </summary>
	void Update()
	{
		if(lastHealth != Health)
		{
			if(Health <= 0)
			{
				PlayerInfo.PlayerHealth = Health;
				state = State.Death;
				return;
			}
			if(Health > maxHealth)
			{
				Health = maxHealth;
			}
			PlayerInfo.PlayerHealth = Health;
			lastHealth = Health;
		}

		// UpdatePlayerSpeed does nothing unless the carried total has changed, so calling it every
		// frame here is cheap.
		if(Application.loadedLevelName.StartsWith("CollectionLevel") && enableSlowing)
		{
			UpdatePlayerSpeed();
		}
	}

	float smoothTimeStart = 0.4f;
	float smoothTimeEnd = 0.65f;

	float PredictionOffsetMultStart = 0.6f;
	float PredictionOffsetMultEnd = 0.4f;

	/// <summary>
	/// The transition is clamped to 0..1. A value of 0 gives smoothTime 0.4 and prediction 0.6, 1
	/// gives 0.65 and 0.4, and 0.5 gives 0.525 and 0.5.
	/// </summary>
	void UpdateCameraSpeed(float transition)
	{
		if(camFollow != null)
		{
			camFollow.smoothTime = Mathf.Lerp(this.smoothTimeStart, this.smoothTimeEnd, Mathf.InverseLerp(0,1,transition) );
			camFollow.PredictionOffsetMult = Mathf.Lerp(this.PredictionOffsetMultStart, this.PredictionOffsetMultEnd, Mathf.InverseLerp(0,1,transition));
		}
	}
	
	/// <summary>
	/// Clearing FirstTimeExhausted stops UpdatePlayerSpeed from starting this again.
	/// </summary>
	IEnumerator ShowFirstExhaustedTutorial()
	{
		if(verbose)
		{
			Debug.Log("Initializing Exhaustion Exit Tutorial");
		}
		PauseSystem.Pause();
		
		yield return StartCoroutine(PlayerDialog.Say("The things I'm carrying are slowing me down.",true,true));
		yield return StartCoroutine(PlayerDialog.Say("If I eat some food it will speed me up again - for a while.",true,true));
		
		PlayerInfo.FirstTimeExhausted = false;
		
		
		PauseSystem.UnPause();

		yield return false;
	}
	
	/// <summary>
	/// -1 is a sentinel that never equals a real total, so it forces a recompute.
	/// </summary>
	int lastTotalResources = -1;
	
	public bool enableSlowing = true;

	/// <summary>
	/// Adds up the four carried counts and reapplies settings only when that total changes. 0 gives
	/// speed 4.2 (run), 1-2 give 4.1 (run), 3-5 give 3.5 (walk), 6 gives 3 (walk), 7-8 give 2
	/// (shuffle) and 9-10 give 1 (shuffle). Above 10 the speed is 0 and the animation and camera
	/// are left unchanged. The boost adds 2 to each, so 8 items while boosted give speed 4.
	/// </summary>
	void UpdatePlayerSpeed()
	{
		int total = PlayerInfo.MedsHeld + PlayerInfo.FoodHeld + PlayerInfo.PartsHeld + PlayerInfo.GasHeld;
		
		if(lastTotalResources != total)
		{
			float toAdd = 0;
			if(staminaBoostEngaged)
			{
				toAdd = 2f;
			}
			
			// The tutorial shows for 3 or more items, only after the first 0.5 s of the level,
			// while it has not yet been shown and outside the tutorial scene.
			if(total >= 3 && Time.timeSinceLevelLoad > 0.5f && PlayerInfo.FirstTimeExhausted && Application.loadedLevelName != "CollectionLevel_TutorialScene")
			{
				StartCoroutine(ShowFirstExhaustedTutorial());
			}
			
			switch (total)
			{
			case 0:
				motor.Speed = 4.2f + toAdd;
				motor.TurnSpeed = 8f;
				UpdateCameraSpeed(0);
				currentLocoAnim = "run";
				break;
			case 1:
				motor.Speed = 4.1f + toAdd;
				motor.TurnSpeed = 8f;
				currentLocoAnim = "run";
				UpdateCameraSpeed(0.1f);
				break;
			case 2:
				motor.Speed = 4.1f + toAdd;
				motor.TurnSpeed = 8f;
				currentLocoAnim = "run";
				UpdateCameraSpeed(0.2f);
				break;
			case 3:
				motor.Speed = 3.5f + toAdd;
				motor.TurnSpeed = 8f;
				currentLocoAnim = "walk";
				UpdateCameraSpeed(0.3f);
				break;
			case 4:
				motor.Speed = 3.5f + toAdd;
				motor.TurnSpeed = 8f;
				currentLocoAnim = "walk";
				UpdateCameraSpeed(0.4f);
				break;
			case 5:
				motor.Speed = 3.5f + toAdd;
				motor.TurnSpeed = 8f;
				currentLocoAnim = "walk";
				UpdateCameraSpeed(0.5f);
				break;
			case 6:
				motor.Speed = 3f + toAdd;
				motor.TurnSpeed = 6f;
				currentLocoAnim = "walk";
				UpdateCameraSpeed(0.6f);
				break;
			case 7:
			case 8:
				motor.Speed = 2f + toAdd;
				motor.TurnSpeed = 6f;
				currentLocoAnim = "shuffle";
				UpdateCameraSpeed(0.8f);
				break;
			case 9:
			case 10:
				motor.Speed = 1f + toAdd;
				motor.TurnSpeed = 6f;
				currentLocoAnim = "shuffle";
				UpdateCameraSpeed(1f);
				break;
			default:
				motor.Speed = 0f + toAdd;
				motor.TurnSpeed = 6f;
				break;
			}
			
			lastTotalResources = total;
		}
	}
	
	/// <summary>
	/// Setting Idle ends the current state loop. IdleState then stops the motor.
	/// </summary>
	public void Pause()
	{
		state = State.Idle;
	}
	
	/// <summary>
	/// Unity's overloaded equality makes `this != null` false once the object is destroyed, so a
	/// late unpause does nothing.
	/// </summary>
	public void UnPause()
	{
		if(this!=null)
		{
			state = State.Idle;
			Destination = transform.position;
		}
	}
}
