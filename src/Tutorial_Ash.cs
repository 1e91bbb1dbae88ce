/*
 * Drives Ash, the tutorial companion, as a chain of coroutine stages that walk the player through
 * healing, fetching fuel, knocking over a zombie, eating, collecting parts and leaving for camp.
 * Start runs only in the tutorial scene. It subscribes to awareness events, caches the player,
 * camera and gate, and then calls NextState. NextState starts the coroutine whose name is the
 * current State plus "State". Each stage sets the next state and calls NextState before it ends.
 * The stages share the AwareOfPlayer flag, the PauseSystem pause and input lock around dialogue,
 * and the camera's SmoothFollow toggle. The last stage moves the player's held supplies into camp
 * totals and loads CampSite1.
 */
using UnityEngine;

using System.Collections;

using System.Linq;



public class Tutorial_Ash : Character {
    public UnityEngine.TextAsset AshDialogue;

    /// <summary>
    /// Set true by the entered and still-aware handlers and false by the exit handler. Stages clear
    /// it before a wait, so the wait lasts until an awareness event fires again.
    /// </summary>
    public bool AwareOfPlayer = false;

    public AudioClip PickupSound = null;

    /// <summary>
    /// NextState finds each coroutine by string, so a member must keep a matching method named with
    /// the member's name plus "State", e.g. StageB and StageBState. Renaming one side alone means
    /// the lookup finds no method.
    /// </summary>
    public enum State { Idle, StageA, StageB, StageC, WaitingByParts }

    public State state = State.Idle;

    bool playerKnowsHowToScavenge = false;
    /// <summary>
    /// Cached player object from HookupPlugs, used as the turn and dialogue target.
    /// </summary>
    GameObject pgo;
    DialogueSheetReader dialogue;
    /// <summary>
    /// First BoxCollider under the gate. The final stage makes it a trigger so the player can pass.
    /// </summary>
    Collider blocker = null;
    DynamicGate gate = null;
    GameObject CameraRoot;
    /// <summary>
    /// SmoothFollow on the rail camera. The stages disable it before iTween moves the camera, so
    /// the two do not fight over its position, and enable it again afterwards.
    /// </summary>
    SmoothFollow follow;


    public Waypoint StageA_SelroraWaitWP = null;

    public Waypoint StageA_AshEntranceWP = null;

    public Waypoint StageA_FuelWaypoint = null;

    public Waypoint StageB_SpotZombieWayWP = null;
    public Waypoint StageB_FleeZombieWayWP = null;
    public Waypoint StageB_PlayerFleeExplosionWP = null;
    public Waypoint StageB_AshFleeExplosionWP = null;
    public Waypoint StageB_MoveToKillZombieWayWP = null;

	public Waypoint HealthWaypoint;
	public Waypoint DropWaypathStart;
    public Waypoint DropWaypoint;
    public Waypoint PartsWaypoint;
    public Waypoint RunToPartsWaypathStart;
    public Waypoint ReturnTripStart;
    public Waypoint ReturnApproachIntersectionStart;
    public Waypoint LeadZombiesAwayPath;
    public Waypoint ExitWayPathStart;
    public Waypoint HeadStartBack;
    public Waypoint TutorialExitDirectionWP;

    public Waypoint EditTutorialLevelWaypoint;


    public GameObject MedicalCrate = null;
    public GameObject FuelCanFireBomb = null;
    public GameObject FoodPickup = null;    
    
    public GameObject FuelCan = null;
    public GameObject Parts = null;

    public Zombie LoneZombie = null;
    public GameObject ZombieHorde = null;

    void Start() 
    {
        CharacterName="Ash";

	    // The scene check comes first, so copies in other scenes deactivate without subscribing or
	    // starting any coroutine.
	    if (Application.loadedLevelName != "CollectionLevel_TutorialScene")
	    {
            gameObject.SetActive(false);
		    return;
	    }
		
		// Later stages call dialogue.Line, so this path relies on AshDialogue being assigned.
		if(AshDialogue != null)
		{
			dialogue = new DialogueSheetReader(AshDialogue);
		}

        awareness.AwarenessEntered += PlayerEnteredAwareness;
        awareness.AwarenessExited += PlayerExitedAwareness;
        awareness.StillAwareOf += PlayerStillAwareOf;

        // HookupPlugs must run before NextState, because StageAState uses follow on its first
        // line.
        HookupPlugs();

        NextState();
    }

    void HookupPlugs()
    {
        pgo = Player_Selrora.Instance.gameObject;
        // GameObject.Find returns null when no "RailCamera" exists, and the GetComponent call on
        // the next line then throws.
        CameraRoot = GameObject.Find("RailCamera");
        follow = CameraRoot.GetComponent<SmoothFollow>();

        if(gate == null)
         gate = FindObjectOfType(typeof(DynamicGate)) as DynamicGate;

        if(gate != null)
        blocker = gate.GetComponentInChildren<BoxCollider>();
    }

    void PlayerEnteredAwareness(object sender, System.EventArgs ea)
    {
        AwareOfPlayer = true;
    }

    void PlayerStillAwareOf(object sender, System.EventArgs ea)
    {
        AwareOfPlayer = true;
    }

    void PlayerExitedAwareness(object sender, System.EventArgs ea)
    {
        AwareOfPlayer = false;
    }

    /// <summary>
    /// Plays the pickup sound where Ash stands and destroys any touching object tagged "pickup". A
    /// destroyed object compares equal to null in Unity, which is what the stages' null-polling
    /// loops wait for.
    /// </summary>
    void StartedTouching(Collider col)
    {
        if(col.gameObject.tag == "pickup") {
            msAudio.PlaySceneSound(PickupSound,transform.position);
            Destroy(col.gameObject);
        }
    }
	
	void NextState() {
		// For example, State.StageC starts "StageCState". The guard skips the start while Ash is
		// disabled or inactive, since StartCoroutine cannot run on an inactive object.
		if (enabled && gameObject.activeInHierarchy) StartCoroutine(state.ToString()+"State");
	}
	
	IEnumerator StageAState() {

        follow.enabled = false;
        yield return new WaitForSeconds(3);          
		
		// Input is locked while Selrora is walked to his mark, so the player cannot wander off
		// before the intro.
		PauseSystem.DisablePlayerInput = true;
        // Yielding the started coroutine holds this stage until Selrora reaches the waypoint. The
        // TurnTo just below is not awaited, so it runs alongside Ash's walk.
        yield return StartCoroutine(Player_Selrora.Instance.GoTo(StageA_SelroraWaitWP));

        Debug.Log("After Goto");

        StartCoroutine(Player_Selrora.Instance.TurnTo(this.gameObject));

        Debug.Log("After Turnto");

		anim.CrossFade("walk",0.25f);
		// Sets the idle clip's playback speed ahead of the later cross-fade to idle.
		anim["idle"].speed = 1.5f;		
        yield return StartCoroutine(GoTo(StageA_AshEntranceWP));

        Debug.Log("After GoToAshEntrance");

		anim.CrossFade("idle",0.25f);

        // Move Camera
        iTweenExtensions.MoveTo(CameraRoot,transform.position,1.0f,0,EaseType.easeInOutSine);
		
		PauseSystem.DisablePlayerInput = false;
        yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash",string.Format("Oh there you are {0}! You don't look so hot. Here, take this. Tap it to pick it up.",PlayerInfo.Name),true,true));
		
        Debug.Log("After AshTalk");

		// Spawns the crate two units ahead of Ash: TransformDirection turns the local +z offset
		// into world space. The 270° x rotation is applied to the prefab.
		var meds = Instantiate(MedicalCrate,transform.position + transform.TransformDirection(new Vector3(0.0f,0.0f,2.0f)) ,Quaternion.Euler(new Vector3(270,0,0))) as GameObject;

        // Unfollow
		follow.enabled = false;



		PauseSystem.UnPause();
        // Input is unpaused, and the loop yields one frame per pass until the crate is destroyed
        // by pickup.
        while(meds != null) {
            yield return false;
        }

        yield return new WaitForSeconds(1);

        // Follow
        follow.enabled = true;
		
		PauseSystem.Pause();
		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash","Great, you're all healed up.  Now let's get moving!",true,true));

		anim.CrossFade("walk",0.25f);

		yield return StartCoroutine(TurnTo(StageA_FuelWaypoint));

		PauseSystem.UnPause();
		yield return StartCoroutine(GoTo(StageA_FuelWaypoint));

		StartCoroutine(TurnTo(pgo));

		anim.CrossFade("idle",0.25f);

		// Cleared on arrival, so the wait below holds until an awareness event fires after Ash
		// reaches the fuel waypoint.
		AwareOfPlayer = false;

		while(!AwareOfPlayer) {
			yield return true;
		}

		PauseSystem.Pause();
		yield return StartCoroutine(TurnTo(pgo));


		yield return new WaitForSeconds(0.2f);

		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash","Oh great there's a can of gas for my truck! Can you go grab that for me?",true));

		// Faces the waypoint after StageA_FuelWaypoint while the player fetches the can.
		yield return StartCoroutine(TurnTo(StageA_FuelWaypoint.NextWaypoint));

		PauseSystem.UnPause();

        // Unfollow
        follow.enabled = false;

        // FuelCan is a scene object; the loop waits until it has been destroyed.
        while(FuelCan != null)
		yield return false;

         // Follow
        follow.enabled = true;

		anim.CrossFade("walk",0.1f);
		// Walks the path that starts at the fuel waypoint, then turns back to the player before
		// speaking.
		yield return StartCoroutine(Follow(StageA_FuelWaypoint));	
		yield return StartCoroutine(TurnTo(pgo));
		anim.CrossFade("idle",0.1f);

		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash",dialogue.Line("KeepUpExclamation"),true));

		PauseSystem.UnPause();
		
		// Setting state before NextState makes the chained call start StageBState; this coroutine
		// then finishes.
		state = State.StageB;
        NextState();
	}
	
	IEnumerator StageBState() {
		anim.CrossFade("walk",0.1f);
		yield return StartCoroutine(GoTo(StageB_SpotZombieWayWP));
		StartCoroutine(TurnTo(pgo));
		anim.CrossFade("idle",0.1f);		
		
		// Each pass re-faces the player until awareness fires, so Ash keeps tracking him while he
		// approaches.
		while(! AwareOfPlayer) {
			yield return StartCoroutine(TurnTo(pgo));
		}

		PauseSystem.Pause();
		
		yield return StartCoroutine(TurnTo(pgo));
	

		yield return new WaitForSeconds(0.25f);

		// The zombie's state is changed before the prompt, and the camera then pans to it for two
		// seconds.
		LoneZombie.state = Zombie.State.Confused;
		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash",dialogue.Line("HelpPromptB"),true));
		
        follow.enabled = false;
        
        // Move Camera
        iTweenExtensions.MoveTo(CameraRoot,LoneZombie.transform.position,2.0f,0,EaseType.easeInOutSine);
			
        yield return new WaitForSeconds(2);
        
		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash",dialogue.Line("HelpPromptC"),true));
	
        // Move Camera back
        iTweenExtensions.MoveTo(CameraRoot,transform.position,2.0f,0,EaseType.easeInOutSine);  
	
        yield return new WaitForSeconds(2);
		
        follow.enabled = false;

		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash","Quick run up and knock it over so it can't follow us! Just tap on it to knock it over.",true));

        PauseSystem.UnPause();

        // Polls once per frame; the loop ends on the first frame the zombie's state is anything
        // other than Frozen.
        while(LoneZombie.state == Zombie.State.Frozen)  {
            yield return false;
        }

        PauseSystem.Pause();

        follow.enabled = false;

		// Move Camera
        iTweenExtensions.MoveTo(CameraRoot,LoneZombie.transform.position,1.0f,0,EaseType.easeInOutSine);
		
		anim.CrossFade("walk",0.1f);
 		yield return StartCoroutine(GoTo(StageB_MoveToKillZombieWayWP));

		anim.CrossFade("idle",0.1f);

        // A speed of 0 holds the zombie's shovedOver clip at its current frame while Ash walks up.
        LoneZombie.GetComponentInChildren<Animation>()["shovedOver"].speed = 0;

		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash","You can also drop a can of gas to really take care of them!",true));

		// The fire bomb appears two units ahead of Ash with no rotation, just before both
		// characters retreat.
		Instantiate(FuelCanFireBomb,transform.position + transform.TransformDirection(new Vector3(0.0f,0.0f,2.0f)),Quaternion.identity);


		anim.CrossFade("walk",0.1f);
        // Selrora's retreat is started without waiting so both characters flee the blast at the same
        // time; only Ash's arrival is awaited.
        StartCoroutine(Player_Selrora.Instance.GoTo(StageB_PlayerFleeExplosionWP));
        yield return StartCoroutine(GoTo(StageB_AshFleeExplosionWP));
        
		anim.CrossFade("idle",0.1f);

        yield return new WaitForSeconds(1);

        // Follow
        follow.enabled = true;

		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash","We should head the other way that explosion might attract more zombies.",true));

		PauseSystem.UnPause();


		anim.CrossFade("walk",0.1f);
		// After the closing line, Ash walks to the flee waypoint, where StageC waits for the
		// player.
		yield return StartCoroutine(GoTo(StageB_FleeZombieWayWP));
		anim.CrossFade("idle",0.1f);
		
		AwareOfPlayer = false;
		// Waits one frame after clearing the flag, then chains to StageC.
		yield return false;
		state = State.StageC;
		NextState();
	}
	
	IEnumerator StageCState() {
		
		anim.CrossFade("idle",0.1f);
		// Ash idles here until awareness fires, then pauses the game and pans the camera to
		// himself.
		while(! AwareOfPlayer) {
			yield return false;
		}
		
		PauseSystem.Pause();

        follow.enabled = false;
	    
        // Move Camera
        iTweenExtensions.MoveTo(CameraRoot,transform.position,1.0f,0,EaseType.easeInOutSine);   

		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash","We need to make tracks! Here, use some of my food and water to speed you up.",true));

		// The food spawns the same way as the crate, and the loop after it waits for it to be
		// destroyed.
		var food = Instantiate(FoodPickup,transform.position + transform.TransformDirection(new Vector3(0.0f,0.0f,2.0f)),Quaternion.Euler(new Vector3(270,0,0))) as GameObject;

		PauseSystem.UnPause();
		
		while(food != null) {
			yield return false;
		}

		PauseSystem.Pause();
		
		yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash",dialogue.Line("KeepUpExclamation"),true));
		PauseSystem.UnPause();

        follow.enabled = true;
			
		anim.CrossFade("walk",0.1f);
		yield return StartCoroutine(GoTo(DropWaypathStart));
		// GoTo first brings Ash to the start of the drop path. FollowWaypath then walks that path,
		// and the next call walks the path starting at PartsWaypoint.
		yield return StartCoroutine(motor.FollowWaypath(DropWaypathStart));

        yield return StartCoroutine(motor.FollowWaypath(PartsWaypoint));
		
        anim.CrossFade("idle",0.1f);
		StartCoroutine(TurnTo(pgo));


		PauseSystem.UnPause();

		PauseSystem.UnPause();
		
		AwareOfPlayer = false;
		yield return 0;
		// Chains to WaitingByPartsState after a one-frame yield.
		state = State.WaitingByParts;
		NextState();
	}
	
	
	/// <summary>
	/// Waits beside the parts, using awareness.AwareOf directly instead of the flag. It then runs
	/// the return trip and the exit, and ends by loading the camp scene.
	/// </summary>
	IEnumerator WaitingByPartsState() {
		
		anim.CrossFade("idle",0.25f);
		anim["idle"].speed = 1.5f;		
		
		AwareOfPlayer = false;
		
		// Local copy shadows the pgo field; both come from the same Player_Selrora instance.
		var pgo = Player_Selrora.Instance.gameObject;
		
		while(state == State.WaitingByParts) {		
			while(!awareness.AwareOf(pgo)) yield return false;
			
			PauseSystem.Pause();
		
			yield return StartCoroutine(TurnTo(pgo.transform.position));
			yield return new WaitForSeconds(0.25f);
			
			// Parts already null means the player collected them before Ash spoke, so a different
			// line plays. Otherwise input unpauses until they are destroyed.
			if(Parts == null)
				yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash",dialogue.Line("BeatMeToParts"),true));
			else {
				yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash",dialogue.Line("FoundParts"),true));

				PauseSystem.UnPause();
				while(Parts != null)
					yield return false;
			
				PauseSystem.Pause();
			}
		
			yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash","Remember, you can also use the parts to leave a trail that you can follow back later.",true));
			yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash",dialogue.Line("ScavYesPrompt"),true));
				
				anim.CrossFade("walk",0.1f);
				// Each leg is awaited in turn: head start, return trip, then the intersection
				// approach.
				yield return StartCoroutine(Follow(HeadStartBack));
				PauseSystem.UnPause();

				yield return StartCoroutine(Follow(ReturnTripStart));
				PauseSystem.UnPause();

				// The horde is switched on only after the first two return legs are done.
				ZombieHorde.SetActive(true);

				yield return StartCoroutine(Follow(ReturnApproachIntersectionStart));
				
				anim.CrossFade("idle",0.2f);
                motor.Stop();
				
				Debug.Log("Waiting for Player");
				while(! AwareOfPlayer) {
					yield return false;
				}
				
				PauseSystem.Pause();
				Debug.Log("Turning to Player");
				yield return StartCoroutine(TurnTo(pgo.transform.position));
				
				Debug.Log("Talking to Player");
				
				yield return StartCoroutine(NPCDialog.Say(this.gameObject,"Ash",dialogue.Line("ByePrompt"),false));
				
				
				Debug.Log(playerKnowsHowToScavenge);

				// Runs the plot exchange whenever playerKnowsHowToScavenge is false.
				if (!playerKnowsHowToScavenge)
				{
					yield return StartCoroutine(ExplainThePlot());
				}

				yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("ByePromptF"), true));

				// Turns the backpack singleton's object back on before Ash leads the zombies off.
				Singleton<BackpackScript>.Instance.gameObject.SetActive(true);
								
				yield return StartCoroutine(TurnTo(LeadZombiesAwayPath));

				anim.CrossFade("walk",0.1f);
				
				
				
				yield return StartCoroutine(GoTo(LeadZombiesAwayPath));
				// The speed is raised only after Ash reaches LeadZombiesAwayPath, so the follow
				// that starts below runs at 2.2.
				motor.Speed = 2.2f;
				PauseSystem.UnPause();
				// From here the exit is scripted: Ash is set to 2.2 speed and leads the horde away
				// on a coroutine that is not awaited, while input is locked and Selrora is walked
				// out.
				PauseSystem.DisablePlayerInput = true;
				StartCoroutine(Follow(LeadZombiesAwayPath));
				yield return new WaitForSeconds(0.5f);

				// Yielding the Coroutine returned by Selrora's StartCoroutine waits for him to
				// finish. That coroutine runs on his object, not Ash's.
				yield return Player_Selrora.Instance.StartCoroutine(Player_Selrora.Instance.Follow(ExitWayPathStart));
                Debug.Log("after selrora followed");
				
				yield return Player_Selrora.Instance.StartCoroutine(Player_Selrora.Instance.GoTo(TutorialExitDirectionWP));
				// The gate opens and its blocker becomes a trigger only once Selrora reaches the
				// exit direction point, so he cannot pass earlier.
				gate.Activate();
				blocker.isTrigger = true;
                yield return new WaitForSeconds(1.2f);
				// Not awaited; Selrora keeps walking out while the rest of this block runs.
				Player_Selrora.Instance.StartCoroutine(Player_Selrora.Instance.Follow(TutorialExitDirectionWP));

                follow.enabled = false;
			
				
				// Each carried count is added to its camp total and then zeroed, e.g. MedsHeld 2
				// and CampMedsHeld 1 give CampMedsHeld 3 and MedsHeld 0. This happens before the
				// scene load.
				PlayerInfo.CampMedsHeld += PlayerInfo.MedsHeld;
				PlayerInfo.MedsHeld = 0;
				
				PlayerInfo.CampFoodHeld += PlayerInfo.FoodHeld;
				PlayerInfo.FoodHeld = 0;
				
				PlayerInfo.CampPartsHeld += PlayerInfo.PartsHeld;
				PlayerInfo.PartsHeld = 0;
				
				PlayerInfo.CampGasHeld += PlayerInfo.GasHeld;
				PlayerInfo.GasHeld = 0;
				
				GameSkeleton.LoadScene("CampSite1");
		}
	}
    /// <summary>
    /// Alternates player and Ash lines, each awaited so they show in order. The lines mix dialogue
    /// sheet keys and literal text, so every key must exist in the sheet.
    /// </summary>
    private IEnumerator ExplainThePlot()
    {
        yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("ByePromptResponse"), true));
        yield return StartCoroutine(NPCDialog.Say(this, "The Necro OmNomNom. It's what I have been meaning to tell you about. I need you to get the book back to Sweet Home! The world depends on it!", true));
        yield return StartCoroutine(PlayerDialog.Say("Wait, you want me to travel across the country? Why can't you do it?", true));
        yield return StartCoroutine(NPCDialog.Say(this, "I've been bit! I need you to go to Sweet Home and read from the book before the end of the month!", true));
        yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("ByePromptCResponse"), true));
        yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("ByePromptD"), true));
        yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("ByePromptDResponse"), true));
        yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("ByePromptE"), true));
        yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("ByePromptEResponse"), true));
    }

	/// <summary>
	/// Greets the player each time the flag is set, for as long as state stays Idle. This is the
	/// state a default-initialised Ash starts in.
	/// </summary>
	IEnumerator IdleState() {
		
		anim.CrossFade("idle",0.25f);
		anim["idle"].speed = 1.5f;		
		
		AwareOfPlayer = false;
		
		// Adds a second subscription alongside the one from Start. The removal after the loop
		// takes one of them back off.
		awareness.AwarenessEntered += PlayerEnteredAwareness;

		var pgo = Player_Selrora.Instance.transform.gameObject;
		
		while(state == State.Idle) {
			while(! AwareOfPlayer) {
				yield return true;
			}

			PauseSystem.Pause();
		
			yield return StartCoroutine(TurnTo(pgo.transform.position));
			yield return StartCoroutine(PlayerDialog.Say("Hey there dude.",true));

			PauseSystem.UnPause();
		}
							
		awareness.AwarenessEntered -= PlayerEnteredAwareness;

		// Starts whichever stage state holds after the loop exits.
		NextState();
	}
}
