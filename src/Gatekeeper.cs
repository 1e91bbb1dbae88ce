/*
 * Drives the gatekeeper NPC as a coroutine state machine used in both camp scenes and the
 * collection level. Start resolves scene references through HookupPlugs and picks a display name
 * and a starting State from the loaded and previous scene names. NextState then launches the
 * coroutine named after the state. Each state either loops while its state holds or changes state
 * itself, then calls NextState again. Gate crossings call DynamicGate.Activate and switch the
 * blocker collider between trigger and solid. Leaving camp loads CollectionLevel; coming back
 * moves carried supplies into camp stock, saves progress and loads CampSite.
 */
using UnityEngine;
using System.Collections;


public class Gatekeeper : Character
{
	/// <summary>
	/// Current state. Its enum name picks the coroutine NextState starts. In scenes matching
	/// neither the CampSite nor the CollectionLevel prefix, the Inspector value is the starting
	/// state.
	/// </summary>
	public State state;
	public AudioClip countDown;
	public AudioClip countDownFinish;
	/// <summary>
	/// Handed to DialogueSheetReader in Start; lines such as ExitNegative and HesDeadJim are read
	/// from it by key.
	/// </summary>
	public TextAsset GamekeeperDialogue;
	
	// Dialog state vars
	bool AwareOfPlayer;
	DialogueSheetReader dialogue;
	
	/// <summary>
	/// Each member name with "State" appended must match a coroutine method here, because NextState
	/// starts coroutines by string; renaming one side without the other breaks that transition.
	/// </summary>
	public enum State
	{
		IdleCamp,
		Camp_Enter,
		Scavenge_Load,
		Scavenge_LoadFromSave,
		Scavenge_Enter,
		Scavenge_StartAtGate,
		Scavenge_WaitByGate
	}


	
	// Unique Script Stuff
	public bool				ForceCampEnter;
	/// <summary>
	/// Not serialized; HookupPlugs looks it up by object name on every call, so each scene needs an
	/// object named NPCGateWaypoint carrying a Waypoint.
	/// </summary>
	Waypoint				NPCGateWaypoint;
	public Waypoint			PlayerGateWaypoint;
	public Waypoint			WPlayMeOffPianoCat;
	
	/// <summary>
	/// These four are looked up only outside collection-level scenes and drive the walk in through
	/// the gate in Camp_EnterState.
	/// </summary>
	public Waypoint			PlayerEnterFromScavenge;
	public Waypoint			PlayerEnterCampFromScavenge;
	public Waypoint 		EnterFromScavenge;
	public Waypoint 		EnterFromScavenge_EnterCamp;
	/// <summary>
	/// Gate collider that stops characters. It is made a trigger while someone passes through and
	/// solid again afterwards. When a gate is found it is replaced by the first BoxCollider under
	/// it.
	/// </summary>
	public Collider 		blocker;
	
	public GateKeeperPack GateKeeperPack;
	DynamicGate gate;
	RailFollow railFollow;
	SmoothFollow smoothFollow;
	public SmoothFollow campCameraConstraint;
	public RotateBetweenTwo CameraRotator;
	
	

	/// <summary>
	/// Also runs from the editor context menu. It is called at Start and again at the top of most
	/// state coroutines. Gate, rail, follow and camera references are searched only while null; the
	/// waypoints and GateKeeperPack are looked up again on every call. A missing named object
	/// throws at its GetComponent call.
	/// </summary>
	[ContextMenu("HookupPlugs")]
	void HookupPlugs()
	{
		NPCGateWaypoint = GameObject.Find("NPCGateWaypoint").GetComponent<Waypoint>();
		if (gate==null)
			gate = FindObjectOfType<DynamicGate>();
		if (railFollow == null)
			railFollow = (RailFollow)FindObjectOfType(typeof(RailFollow));
		if (smoothFollow == null)
			smoothFollow = FindObjectOfType<SmoothFollow>();
		if (Application.loadedLevelName.StartsWith("CampSite") && campCameraConstraint == null)
		{	
		campCameraConstraint = GameObject.Find("CameraRig").GetComponent<SmoothFollow>();
		if (verbose) Debug.Log("IN GATEKEEPER HOOKUP: campCameraConstraint is "+campCameraConstraint.gameObject.name);
		}
		if (gate != null)
		{ 
			blocker = gate.GetComponentInChildren<BoxCollider>();
		}
		PlayerGateWaypoint = GameObject.Find("PlayerGateWaypoint").GetComponent<Waypoint>();
		GateKeeperPack = (GateKeeperPack)FindObjectOfType(typeof(GateKeeperPack));
		
		// Collection levels need the player gate and drop-off waypoints; every other scene needs
		// the four scavenge-entry waypoints instead.
		if (Application.loadedLevelName.StartsWith("CollectionLevel"))
		{
			PlayerGateWaypoint = GameObject.Find("PlayerGateWaypoint").GetComponent<Waypoint>();
			WPlayMeOffPianoCat =  GameObject.Find("WPlayMeOffPianoCat").GetComponent<Waypoint>();
		}
		else
		{
		PlayerEnterFromScavenge = GameObject.Find("PlayerEnterFromScavenge").GetComponent<Waypoint>();
		PlayerEnterCampFromScavenge = GameObject.Find("PlayerEnterCampFromScavenge").GetComponent<Waypoint>();
		EnterFromScavenge = GameObject.Find("GateKeeper_EnterFromScavenge").GetComponent<Waypoint>();
		EnterFromScavenge_EnterCamp = GameObject.Find("GateKeeper_EnterFroMScavengeEnterCamp").GetComponent<Waypoint>();
		}
	}

	
	/// <summary>
	/// References and the dialogue sheet must exist before NextState, at the end, starts the first
	/// state coroutine.
	/// </summary>
	void Start()
	{
		
		HookupPlugs();
		dialogue = new DialogueSheetReader(GamekeeperDialogue);
		
		
		// Matched by exact scene name; a camp scene not listed keeps whatever CharacterName
		// already held.
		if (Application.loadedLevelName == "CampSite1")
		{
			CharacterName = "Peter";
		}
		if (Application.loadedLevelName == "CampSite2")
		{
			CharacterName = "Mike";
		}
		if (Application.loadedLevelName == "CampSite3")
		{
			CharacterName = "Ralf";
		}
		if (Application.loadedLevelName == "CampSite4")
		{
			CharacterName = "Uri";
		}
		if (Application.loadedLevelName == "CampSite5")
		{
			CharacterName = "Ragu";
		}
		if (Application.loadedLevelName == "CampSite6")
		{
			CharacterName = "Remi";
		}
		if (Application.loadedLevelName == "CampSite7")
		{
			CharacterName = "Kyle";
		}
		if (Application.loadedLevelName == "CampSite8")
		{
			CharacterName = "Jacob";
		}
		if (Application.loadedLevelName == "CampSite9")
		{
			CharacterName = "Mason";
		}
		if (Application.loadedLevelName == "CampSite10")
		{
			CharacterName = "Ethan";
		}
		if (Application.loadedLevelName == "CampSite11")
		{
			CharacterName = "Noah";
		}
		if (Application.loadedLevelName == "CampSite12")
		{
			CharacterName = "Liam";
		}
		if (Application.loadedLevelName == "CampSite13")
		{
			CharacterName = "William";
		}
		if (Application.loadedLevelName == "CampSite14")
		{
			CharacterName = "Alexander";
		}
		if (Application.loadedLevelName == "CampSite15")
		{
			CharacterName = "Elijah";
		}
		if (Application.loadedLevelName == "CampSite16")
		{
			CharacterName = "Hunter";
		}
		if (Application.loadedLevelName == "CampSite17")
		{
			CharacterName = "Grayson";
		}	
		if (Application.loadedLevelName == "CampSite18")
		{
			CharacterName = "Carlos";
		}
		
		// Coming straight from a collection level, or forced, plays the walk-in cutscene.
		// Otherwise the camera rig is snapped to the player and state keeps its current value.
		if (Application.loadedLevelName.StartsWith("CampSite"))
		{
			if (verbose) Debug.Log("Starting gatekeeper in Campsite and LastScene was: "+GameSkeleton.LastScene);
			GameSkeleton.instance.StartCoroutine("FadeUp");
			
			if (GameSkeleton.LastScene.StartsWith("CollectionLevel") || ForceCampEnter )		
			state = State.Camp_Enter;
			else
			{
				campCameraConstraint.transform.position = Player_Selrora.Instance.transform.position;
			}
			PauseSystem.UnPause();
		}
		
		else if (Application.loadedLevelName.StartsWith("CollectionLevel"))
		{
			// Collection levels begin in Scavenge_Load, which waits until state is set from
			// outside its coroutine.
			state = State.Scavenge_Load;
		}
		
	  NextState();
	}
	
	/// <summary>
	/// Only raises a flag; the polling loops in the idle states consume it.
	/// </summary>
	void PlayerEnteredAwareness(object sender, System.EventArgs ea)
	{    
		if (verbose) Debug.Log("Aware of Player!");
		AwareOfPlayer = true;
	}
	
	/// <summary>
	/// Example: State.IdleCamp starts "IdleCampState". Callers set state first, then call this.
	/// </summary>
	void NextState()
	{
		string methodName = state.ToString()+"State";
		StartCoroutine(methodName);
	}
	
	
	/// <summary>
	/// Camp idle loop that waits for the player. Ok in the pack dialog walks both characters
	/// through the gate and loads CollectionLevel. Cancel closes the pack and says the negative
	/// exit line.
	/// </summary>
	IEnumerator IdleCampState()
	{
		HookupPlugs();
		anim.CrossFade("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;
		AwareOfPlayer = false;
		awareness.AwarenessEntered += new System.EventHandler(PlayerEnteredAwareness);
		string prompt = "Leaving?  Tap supplies to put them in your pack.  Tap supplies in your pack to remove them. Let me know when you're All Done!";
		
		if (verbose) Debug.Log("Idle Loop starting", gameObject);
		while (state == State.IdleCamp)
		{
			if (AwareOfPlayer)
			{
				anim.CrossFade("npcChatA", 0.25f);
				PauseSystem.Pause();
				
				yield return StartCoroutine(NPCDialog.Say(gameObject, "Gatekeeper", prompt, false, false));
				GateKeeperPack.Open();
				
				// Polls once per frame until the pack dialog leaves Open; the resulting state
				// picks the branch below.
				while (GateKeeperPack.dialogState == DialogState.Open)
				{
					yield return false;
				}
				
				if (GateKeeperPack.dialogState == DialogState.Ok)
				{
					GateKeeperPack.Close();
					
					PauseSystem.DisablePlayerInput = true;
					
				
					yield return StartCoroutine(NPCDialog.Say(gameObject, "Gatekeeper", "I will take you out of camp!", true, false));
					
					// Awareness is switched off so the player cannot re-trigger the dialog during
					// the exit walk.
					awareness.enabled = false;
					yield return StartCoroutine(TurnTo(NPCGateWaypoint.gameObject));
	
					anim.CrossFade("npcWalk", 0.25f);
					anim["npcWalk"].speed = 1.5f;
					yield return StartCoroutine(GoTo(NPCGateWaypoint));
					anim.CrossFade("npcidle", 0.25f);
					
					// If a gate exists, the player only walks once it reports open; with no gate
					// the wait is skipped.
					if (gate!=null)
					{
						gate.Activate();
						while (!gate.open)
						{
							yield return 0;
						}
					}
					blocker.isTrigger = true;
					
					campCameraConstraint.enabled = false;
					
				    yield return StartCoroutine(Player_Selrora.Instance.GoTo(PlayerGateWaypoint));
					yield return StartCoroutine(TurnTo(Player_Selrora.Instance));
				
					anim.CrossFade("npcWalk", 0.25f);
					anim["npcWalk"].speed = 1.5f;
					// Not awaited: the NPC starts walking, the player follows it half a second
					// later, and two seconds after that the level loads wherever both have
					// reached.
					StartCoroutine(Follow(NPCGateWaypoint));
					yield return new WaitForSeconds(.5f);
					StartCoroutine(Player_Selrora.Instance.Follow(gameObject));	
					
					yield return new WaitForSeconds(2f);
					Debug.Log("Made it to loadscene");
					GameSkeleton.LoadScene("CollectionLevel");
				}
			
				else if (GateKeeperPack.dialogState == DialogState.Cancel)
				{
					GateKeeperPack.Close();
					PauseSystem.UnPause();
					yield return StartCoroutine(NPCDialog.Say(gameObject, "Gatekeeper", dialogue.Line("ExitNegative"), true, false));
				}
				PlayerDialog.Hide();
			}
			// Cleared every frame, so one AwarenessEntered event starts at most one conversation.
			AwareOfPlayer = false;
			yield return 0;
		}
		awareness.AwarenessEntered -= new System.EventHandler(PlayerEnteredAwareness);
		NextState();		
	}
	
	
	/// <summary>
	/// Arrival cutscene: both characters are teleported outside the gate, walk up, the gate opens
	/// and both walk in. The gate is closed again once the player's motor reports it has arrived.
	/// </summary>
	IEnumerator Camp_EnterState()
	{
		HookupPlugs();
		PauseSystem.DisablePlayerInput = true;
		campCameraConstraint.enabled = false;
		transform.position = EnterFromScavenge.transform.position;
		Player_Selrora.Instance.transform.position = PlayerEnterFromScavenge.transform.position;
		StartCoroutine(Player_Selrora.Instance.Follow(PlayerEnterFromScavenge));
		anim.CrossFade("npcWalk", 0.25f);
		anim["npcWalk"].speed = 1.5f;
		yield return StartCoroutine(Follow(EnterFromScavenge));
		anim.CrossFade("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;
		gate.Activate();
		blocker.isTrigger = true;
		yield return new WaitForSeconds(1.25f);
		StartCoroutine(Player_Selrora.Instance.Follow(PlayerEnterCampFromScavenge));
		anim.CrossFade("npcWalk", 0.25f);
		anim["npcWalk"].speed = 1.5f;
		yield return StartCoroutine(Follow(EnterFromScavenge_EnterCamp));
		anim.CrossFade("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;
		yield return StartCoroutine(TurnTo(gate.transform));
		yield return new WaitForSeconds(.25f);
		
		// Waits for the player to be through before the blocker turns solid again.
		while(!Player_Selrora.Instance.motor.reachedDest)
			yield return false;
		
		gate.Activate();
		blocker.isTrigger = false;

		// First completion of CampSite1 plays extra player dialog, plus a camera pan to the truck
		// when FirstPlayWithName is set. The flag is then saved so this runs once.
		if (Application.loadedLevelName == "CampSite1" && !PlayerInfo.Camp1Completed)
		{
			Debug.Log ("Camp1Completed!  - " + PlayerInfo.Camp1Completed);
			yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("HesDeadJim"),true));
			
			if (PlayerInfo.FirstPlayWithName)
		
			{
				GameObject truck = GameObject.Find("PLAYERTRUCK");
				// Each pan lasts 4 seconds, and the matching 4-second wait lets the camera arrive
				// before the next line.
				campCameraConstraint.gameObject.MoveTo(truck.transform.position,4f,0,EaseType.easeInOutSine);
				yield return new WaitForSeconds(4);
				yield return StartCoroutine(PlayerDialog.Say("Ash gave me the keys to his truck.  I hope it works!",true));
				campCameraConstraint.gameObject.MoveTo(Player_Selrora.Instance.transform.position,4f,0, EaseType.easeInOutSine);
				yield return new WaitForSeconds(4);
			}
			PlayerInfo.Camp1Completed = true;
			PlayerInfo.Save();
		}
		
		PauseSystem.DisablePlayerInput=false;
		campCameraConstraint.enabled = true;
		yield return StartCoroutine(TurnTo(Player_Selrora.Instance));
		AwareOfPlayer = false;
		state = State.IdleCamp;
		NextState();
		yield return 0;
	}
	
	/// <summary>
	/// Disables the rail follower, then polls each frame until state changes, and starts the new
	/// state.
	/// </summary>
	IEnumerator Scavenge_LoadState()
	{
		HookupPlugs();
		railFollow.enabled = false;
		while(state == State.Scavenge_Load)
			yield return false;
		NextState();
	}
	

	/// <summary>
	/// Restoring a save: GateKeeperWalkedOff false places the gatekeeper at the gate to wait; true
	/// replays the full Scavenge_Enter walk.
	/// </summary>
	IEnumerator Scavenge_LoadFromSaveState()
	{
		HookupPlugs();
		if (!PlayerInfo.GateKeeperWalkedOff)
		{
			transform.position = NPCGateWaypoint.transform.position;
			state = State.Scavenge_WaitByGate;
		}
		else
		{
			state = State.Scavenge_Enter;
		}
		NextState();
		yield return false;
	}
	
	/// <summary>
	/// Level-opening cutscene: the player is placed at WPlayMeOffPianoCat, both walk to the gate,
	/// it opens, and dialog plays. The player walks out and the gate closes; pause and input are
	/// then restored before Scavenge_WaitByGate.
	/// </summary>
	IEnumerator Scavenge_EnterState()
	{
	
		PauseSystem.Pause();
		PauseSystem.DisablePlayerInput = true;
		HookupPlugs();
		Player_Selrora.Instance.transform.position = WPlayMeOffPianoCat.transform.position;
		yield return new WaitForSeconds(2);
		// Not awaited, so player and NPC walk to the gate at the same time.
		StartCoroutine(Player_Selrora.Instance.GoTo(PlayerGateWaypoint));
		Debug.Log ("And I'm off to teh gate");

		anim.CrossFade("npcWalk", 0.25f);
		anim["npcWalk"].speed = 1.5f;		
		yield return StartCoroutine(GoTo(NPCGateWaypoint));
		anim.CrossFade("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;
		yield return StartCoroutine(TurnTo(Player_Selrora.Instance));
				
		gate.Activate();
		blocker.isTrigger = true;
		
		yield return new WaitForSeconds(.25f);		
		
		anim.CrossFade("npcChatA", 0.25f);
		// FirstGatekeeper is cleared before the dialog, so the compass introduction plays only
		// once.
		if (PlayerInfo.FirstGatekeeper)
		{
		PlayerInfo.FirstGatekeeper = false;
		yield return StartCoroutine(NPCDialog.Say(gameObject,"GateKeeper","You need to go out into the wild, find the supplies you need, and return with them alive.", false, true));
		yield return StartCoroutine(NPCDialog.Say(gameObject,"GateKeeper","Take this compass. It always points back to the gate.", false, true));
		CompassScript compass = FindObjectOfType<CompassScript>();
		compass.gameObject.SetActive(true);
		compass.BeginAligningCompass();

		}
		yield return StartCoroutine(NPCDialog.Say(gameObject,"GateKeeper","Good Luck!  I'll wait here for you to return with supplies.",false,false));
		
		yield return StartCoroutine(Player_Selrora.Instance.Follow(PlayerGateWaypoint));	
		
		NPCDialog.Hide();
		PlayerDialog.Hide();
		gate.Activate();
		blocker.isTrigger = false;
		
		PauseSystem.UnPause();
		
		
		
		// Re-enabled for the time outside; the return branch of Scavenge_WaitByGate disables it
		// again.
		smoothFollow.enabled = true;
		AwareOfPlayer = false;
		yield return 0;
		state = State.Scavenge_WaitByGate;
		PauseSystem.DisablePlayerInput = false;
		NextState();
	}
		
		
	IEnumerator Scavenge_StartAtGateState()
	{
		HookupPlugs();
		transform.position = NPCGateWaypoint.transform.position;
		state = State.Scavenge_WaitByGate;
		NextState();
		yield return false;
	}
	
	
	/// <summary>
	/// Waits at the gate and asks on approach whether to come back in. Yes deposits supplies, walks
	/// both through, records the walk-off and loads CampSite. No unpauses and keeps waiting.
	/// </summary>
	IEnumerator Scavenge_WaitByGateState()
	{
		HookupPlugs();
		transform.position = NPCGateWaypoint.transform.position;
		anim.CrossFade("npcidle", 0.25f);
		anim["npcidle"].speed = 1.5f;
		AwareOfPlayer = false;
		awareness.AwarenessEntered += new System.EventHandler(PlayerEnteredAwareness);
		
		if (verbose) Debug.Log("Idle Loop starting");
		while (state == State.Scavenge_WaitByGate)
		{
			if (AwareOfPlayer)
			{
				PauseSystem.Pause();
				yield return StartCoroutine(TurnTo(Singleton<Player_Selrora>.Instance.transform));
				yield return StartCoroutine(NPCDialog.Say(gameObject,"Gatekeeper","Ready to come back in?", false, false));
				
				string[] returnPromptAnswers = {"Yes","No"};
				
				yield return StartCoroutine(PlayerDialog.Ask(returnPromptAnswers,true));
				
				// AskResponse indexes returnPromptAnswers: 0 is Yes, 1 is No.
				if (PlayerDialog.AskResponse == 0)
				{
					
					
					if (PlayerInfo.TotalItemsHeld > 0)
					{
						yield return StartCoroutine(NPCDialog.Say(gameObject,"Gatekeeper","Ooh, that's some nice stuff you got there.  We'll just hold on to that for you",false, false));
						yield return new WaitForSeconds(1.5f);

						// Each carried category moves into its camp counterpart. Example: MedsHeld
						// 2 and CampMedsHeld 3 give CampMedsHeld 5 and MedsHeld 0.
						if (PlayerInfo.MedsHeld > 0)
						{
							PlayerInfo.CampMedsHeld += PlayerInfo.MedsHeld;
							PlayerInfo.MedsHeld = 0;
						}
						if(PlayerInfo.FoodHeld > 0)
						{
							PlayerInfo.CampFoodHeld += PlayerInfo.FoodHeld;
							PlayerInfo.FoodHeld = 0;
						}
						if(PlayerInfo.PartsHeld > 0)
						{
							PlayerInfo.CampPartsHeld += PlayerInfo.PartsHeld;
							PlayerInfo.PartsHeld = 0;
						}
						if(PlayerInfo.GasHeld > 0)
						{
							PlayerInfo.CampGasHeld += PlayerInfo.GasHeld;
							PlayerInfo.GasHeld=0;
						}
						msAudio.PlaySceneSound(countDownFinish,Camera.main.transform.position);
					}
					else
					{
						yield return StartCoroutine(NPCDialog.Say(gameObject,"Gatekeeper","Well c'mon in then!",false,false));
					}
					
					Debug.Log ("About to activate gate");
					gate.Activate();
					blocker.isTrigger = true;
					smoothFollow.enabled = false;
					Debug.Log ("Activated gate");
					yield return new WaitForSeconds(1f);
					
					// The gate opens before the player walks to PlayerGateWaypoint and closes
					// right after, with the blocker solid again.
					yield return StartCoroutine(Player_Selrora.Instance.GoTo(PlayerGateWaypoint));
					gate.Activate();
					blocker.isTrigger = false;
					anim.CrossFade("npcWalk", 0.25f);
					StartCoroutine(GoTo(WPlayMeOffPianoCat));

					yield return new WaitForSeconds(.5f);
					StartCoroutine(Player_Selrora.Instance.Follow(gameObject));
					yield return new WaitForSeconds(2);
					// GateKeeperWalkedOff is what Scavenge_LoadFromSaveState later checks; level
					// objects are saved through the collection controller before the scene
					// changes.
					PlayerInfo.GateKeeperWalkedOff = true;
					PlayerInfo.SavedCampSite = PlayerInfo.CampSite;
					CollectionLevelController.Instance.SaveLevelObjects();
					GameSkeleton.LoadScene("CampSite");
				}
				else if (PlayerDialog.AskResponse == 1)
				{
					GateKeeperPack.Close();
					PauseSystem.UnPause();

				}
				AwareOfPlayer = false;
				Debug.Log ("About to Hide!");
				NPCDialog.Hide();
				PlayerDialog.Hide();
			}
			yield return false;
		}
		AwareOfPlayer = false;
		NextState();
	}
	
	
	
}
