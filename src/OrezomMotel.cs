/*
 * Plays the game's ending when the player reaches the motel. A one-shot awareness trigger starts
 * EndGame, a long coroutine that takes over the player and camera, walks the player through
 * waypoints and fades the HUD overlay through colour stages around a typed closing text. If camps
 * 2 through 18 are all completed, Death's scene plays before the end-game driving scene loads.
 * Each step yields on the one before it, so the order of yields sets the pacing.
 */
using UnityEngine;
using System.Collections;

public class OrezomMotel : MonoBehaviour {
	




	public GameObject 	HellWayPoint;
	public GameObject 	CameraRoot;
	public Death		death;
	public TextAsset EndGameData;
	public Waypoint WalkOffInit;
	public Waypoint WalkOffStart;
	public Waypoint FadeWaypoint;
	public GameObject SignLocation;
	/// <summary>
	/// EndGame sets this before its first yield. StartCoroutine runs a coroutine synchronously up
	/// to that point, so the flag is already true when AwarenessEntered returns and repeat entries
	/// start nothing.
	/// </summary>
	private bool		triggered = false;
	private DialogueSheetReader dialogue;

	public float charTypeDelay = 0.1f;

	void Start() {
		dialogue = new DialogueSheetReader(EndGameData);
	}

	void AwarenessEntered(object other) {
		if (!triggered) {
			Collider col = (Collider) other;
			Debug.Log ("OrezomMotel aware of " + col.gameObject.name);
			StartCoroutine(EndGame());
		}
	}
	IEnumerator EndGame() {
		Player_Selrora selrora = Player_Selrora.Instance;
		
		RailFollow rail = CameraRoot.GetComponent<RailFollow>();
		PointConstraint point = CameraRoot.GetComponent<PointConstraint>();
		SmoothFollow follow = CameraRoot.GetComponent<SmoothFollow>();

		HUD2DOverlay hud = HUD2DOverlay.Instance;
		TweenColor tc = hud.textureTween;
		TweenColor labeltc = hud.labelTween;
		string texturePath = "JournalPages/PageFinal";
		Debug.Log ("Setting Texture to " + texturePath);
		hud.SetTextureResource(texturePath);
		hud.label.text = string.Empty;
		hud.SetVisible (false);
		
		
		triggered = true;
		// The player stays invulnerable and input stays disabled for the rest of the scene.
		// PauseSystem clears DisablePlayerInput on the next scene load.
		selrora.invulnerable = true;
		PauseSystem.DisablePlayerInput = true;
		yield return StartCoroutine(Player_Selrora.Instance.GoTo(WalkOffInit));

		// All three camera-following components go off before the pan. Only point and follow are
		// switched back on afterwards, so the rail stays off for the rest of the scene.
		rail.enabled = false;
		point.enabled = false;
		follow.enabled = false;
		CameraRoot.MoveTo(SignLocation.transform.position, 2, 0, EaseType.easeInOutSine);
		yield return new WaitForSeconds(2.0f);

		yield return StartCoroutine(PlayerDialog.Say ("This is the OreZom Trails Motel! This is what I've been looking for!",true));

		CameraRoot.MoveTo(Player_Selrora.Instance.transform.position, 2, 0, EaseType.easeInOutSine);
		yield return new WaitForSeconds(2.0f);
		point.RememberOffset = false;
		point.enabled = true;
		follow.enabled = true;
		CameraOrienter co = CameraOrienter.Instance;
		
		
		Debug.Log ("CameraOrienter : " + co.name + " " + co.transform.parent.gameObject.name);
		co.enabled = false;

		co = CameraOrienter.Instance;
		Debug.Log("After 2nd CameraOrienter Instance");

		// Waits for WalkOffStart, but the walk toward FadeWaypoint is started without waiting, so
		// the fade runs while the player is still moving.
		yield return StartCoroutine(selrora.Follow(WalkOffStart));
		StartCoroutine(selrora.Follow(FadeWaypoint));
		hud.SetVisible (true);
		// The overlay goes from clear to opaque black over 1.5 seconds. The 2.5-second wait holds
		// black for a further second before the fade to white.
		tc.duration = 1.5f;
		tc.from = new Color (0.0f, 0.0f, 0.0f, 0.0f);
		tc.to = new Color (0.0f, 0.0f, 0.0f, 1.0f);
		tc.ResetToBeginning();
		tc.Play(true);
		yield return new WaitForSeconds ( 2.5f );
		tc.from = new Color (0.0f, 0.0f, 0.0f, 1.0f);
		tc.to = new Color (1.0f, 1.0f, 1.0f, 1.0f);

		tc.ResetToBeginning();
		tc.Play(true);
		// The label is forced to opaque white so the typed text shows once the texture turns
		// white.
		labeltc.value = new Color (1.0f, 1.0f, 1.0f, 1.0f); 

		// Literal backslash-n pairs in the sheet line become real line breaks, and string.Format
		// puts the player's name in place of {0}. The two callbacks after null fade the texture
		// from white to dark green, then from dark green to black.
		yield return StartCoroutine(hud.TypeDialog ( string.Format(dialogue.Line("Common").Replace(@"\n", "\n"), PlayerInfo.Name), 
		                                              null, 
		                                              delegate (){
			tc.from = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			tc.to = new Color (0.0f, 0.35f, 0.0f, 1.0f);
			tc.ResetToBeginning();
			tc.Play(true);
			
		}, 
		                                              delegate () {
			tc.from = new Color (0.0f, 0.35f, 0.0f, 1.0f);
			tc.to = new Color (0.0f, 0.0f, 0.0f, 1.0f);
			
			tc.ResetToBeginning();
			tc.Play(true);
		} ));
		// After a touch, the label fades to black over the same duration as the texture tween.
		yield return StartCoroutine (solriniaTouch.instance.WaitForTouch());
		labeltc.from = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		labeltc.to = new Color (0.0f, 0.0f, 0.0f, 1.0f);
		labeltc.duration = tc.duration;
		labeltc.ResetToBeginning();
		labeltc.Play(true);
		GameObject.Find("CameraOrienter").transform.localRotation = Quaternion.Euler(0.0f, 270.0f, 0.0f);
		yield return new WaitForSeconds ( labeltc.duration + 1.0f);
		// Camp 1 is not part of this check; only camps 2 through 18 decide which ending runs.
		bool AllYourBase = PlayerInfo.Camp2Completed && 
				PlayerInfo.Camp3Completed && 
				PlayerInfo.Camp4Completed && 
				PlayerInfo.Camp5Completed && 
				PlayerInfo.Camp6Completed && 
				PlayerInfo.Camp7Completed && 
				PlayerInfo.Camp8Completed && 
				PlayerInfo.Camp9Completed && 
				PlayerInfo.Camp10Completed && 
				PlayerInfo.Camp11Completed && 
				PlayerInfo.Camp12Completed && 
				PlayerInfo.Camp13Completed && 
				PlayerInfo.Camp14Completed && 
				PlayerInfo.Camp15Completed && 
				PlayerInfo.Camp16Completed && 
				PlayerInfo.Camp17Completed && 
				PlayerInfo.Camp18Completed;
		
		// Both branches submit the high score and load DrivingLevel_EndGame; only the
		// all-completed branch plays Death's scene first.
		if (!AllYourBase) {
			GameSkeleton.SubmitHighScore();
			GameSkeleton.LoadScene("DrivingLevel_EndGame");
		} else {
			// Player, camera root and destination all move to HellWayPoint and the camera
			// components go off, so the view holds still while the overlay fades in from black
			// over two seconds.
			Player_Selrora.Instance.transform.position = HellWayPoint.transform.position;
			CameraRoot.transform.position = HellWayPoint.transform.position;
			Player_Selrora.Instance.Destination = HellWayPoint.transform.position;
			Player_Selrora.Instance.state = Player_Selrora.State.FellDown;
			point.enabled = false;
			follow.enabled = false;
			rail.enabled = false;
			float dur = 2.0f;
			hud.label.text = string.Empty;
			hud.SetTextureColorTo(new Color(0.0f,0.0f,0.0f,1.0f));
			hud.FadeTextureColorTo(new Color(0.0f,0.0f,0.0f,0.0f),dur);
			yield return new WaitForSeconds(dur);
			
			yield return new WaitForSeconds(3.0f);
			yield return StartCoroutine(NPCDialog.Say(death.gameObject,
		                                              "Death","I've been waiting for you."));
			yield return StartCoroutine(NPCDialog.Say(death.gameObject,
		                                              "Death","When that bumpkin, Ash, read from my book it shattered my power,"));
			yield return StartCoroutine(NPCDialog.Say(death.gameObject,
		                                              "Death","Leaving me trapped between worlds, and your dead trapped here, hungry for life."));
			yield return StartCoroutine(NPCDialog.Say(death.gameObject,
		                                              "Death","I could sense you growing closer... I could feel you return each page to it's binding."));
			yield return StartCoroutine(NPCDialog.Say(death.gameObject,
		                                              "Death","From the time it was first read, the NecroOmNomNom has been trying to return here, to me."));
			yield return StartCoroutine(NPCDialog.Say(death.gameObject,
		                                              "Death","And now that you've brought it here I am free!"));
			yield return StartCoroutine(NPCDialog.Say(death.gameObject,
		                                              "Death","This world is too far gone to save.  We'll have to scrap it all, and start all over again.  Again."));
			yield return StartCoroutine(NPCDialog.Say(death.gameObject,
		                                              "Death","And I'm not done with you yet - oh no...  There's plenty more for you..."));
			yield return StartCoroutine(NPCDialog.Say(death.gameObject,
		                                              "Death","In OreZom Trails 2!!",true));
			yield return StartCoroutine(PlayerDialog.Say(	"What?!"));
					
			yield return new WaitForSeconds(1.5f); 
			// Final fade to black, held three seconds before the score is submitted and the scene
			// changes.
			tc.from = new Color (0.0f, 0.0f, 0.0f, 0.0f);
			tc.to = new Color (0.0f, 0.0f, 0.0f, 1.0f);
			tc.ResetToBeginning();
			tc.Play(true);
			yield return new WaitForSeconds ( 3.0f);
			GameSkeleton.SubmitHighScore();
			GameSkeleton.LoadScene ("DrivingLevel_EndGame");
		}
	}
}
