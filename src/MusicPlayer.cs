/*
 * Chooses and plays background music for whichever scene is loaded, and makes this object defer to
 * any other audio listener in the scene. Start and every later scene load run OnLevelWasLoaded,
 * which first sorts out listeners, then stops the previous soundtrack coroutine and starts
 * PlaySoundtrack. PlaySoundtrack picks clips by scene name, by the current camp site or by a
 * random draw, and chains an intro into a loop where a scene has both.
 */
using UnityEngine;
using System.Collections;


public class MusicPlayer : MonoBehaviour {

	public AudioClip MenuBase;
	public AudioClip MenuLoop;
	public AudioClip CollectionLevel1Forest;
	public AudioClip CollectionLevel2City;
	public AudioClip CollectionLevel3Desert;
	public AudioClip CampingLevel1Forest;
	public AudioClip CampingLevel2Desert;
	public AudioClip CampingLevel3City;
	public AudioClip DrivingLevel1;
	public AudioClip DrivingLevel2;
	public AudioClip Tombstone;
	public AudioClip Storyline;
	public AudioClip Winning;

	/// <summary>
	/// Becomes true when the menu intro starts, and is cleared on a NewGameScene load after the
	/// stop check has read it.
	/// </summary>
	private bool 			startedMenu = false;
	private GameSkeleton 	skeleton;
	/// <summary>
	/// Only consulted in the editor; builds always start the soundtrack.
	/// </summary>
	public bool				PlayMusic = true;
	// Use this for initialization
	void Start () {
		skeleton = GameSkeleton.instance;
		// Unity sends OnLevelWasLoaded only for later loads, so the scene open at start is handled
		// by calling it directly.
		OnLevelWasLoaded(Application.loadedLevel);
	}
	
	void OnLevelWasLoaded(int level) {

		// When another listener exists, this object drops its own and follows that listener's
		// object through a PointConstraint with no kept offset. When none exists, it adds a
		// listener to itself.
		Object[] audioListeners = GameObject.FindObjectsOfType(typeof(AudioListener));
		AudioListener audioListener = gameObject.GetComponent<AudioListener>();
		if (audioListener == null) {
			if (audioListeners.Length > 0) {
				for (int i=0; i<audioListeners.Length; i++) {
					AudioListener lis = (AudioListener) audioListeners[i];
					if (lis != audioListener) {
						PointConstraint follow = gameObject.GetComponent<PointConstraint>();
						if (follow == null) {
							follow = gameObject.AddComponent<PointConstraint>();
						}
						follow.RememberOffset = false;
						follow.Target = lis.gameObject;
						
						Destroy(gameObject.GetComponent<AudioListener>());
						break;
					} // END IF
				} // END FOR
			} else {
				gameObject.AddComponent(typeof(AudioListener));
			} // END IF
		} else {
			// This object holds one of several listeners, so it follows the first other one, snaps
			// its local position to zero and removes its own.
			if (audioListeners.Length > 1) {
				for (int i=0; i<audioListeners.Length; i++) {
					AudioListener lis = (AudioListener) audioListeners[i];
					if (lis != audioListener) {
						PointConstraint follow = gameObject.AddComponent<PointConstraint>();
						follow.RememberOffset = false;
						follow.Target = lis.gameObject;
						transform.localPosition = Vector3.zero;
						break;
					} // END IF
				} // END FOR
				Destroy(gameObject.GetComponent<AudioListener>());
			} else if (audioListeners.Length <= 0) {
				gameObject.AddComponent(typeof(AudioListener));
			} // END IF
		} // END IF
		
		// Once the menu intro has started, its coroutine is left running into NewGameScene, which
		// plays nothing of its own, so the menu loop still follows the intro there.
		if (!startedMenu || Application.loadedLevelName != "NewGameScene") {
			StopAllCoroutines();
		}
		if (Application.loadedLevelName == "NewGameScene") startedMenu = false;
		if (!PlayMusic && Application.isEditor)  
			return;

		StartCoroutine(PlaySoundtrack());
	}
	
	IEnumerator PlaySoundtrack() {

		
		
		if (Application.loadedLevelName == "MainMenuScene") {
			audio.clip = MenuBase;
			audio.loop = false;
			audio.Play();
			startedMenu = true;
			while (audio.isPlaying) yield return false;
			audio.clip  = MenuLoop;
			audio.loop  = true;
			audio.Play();

		} else if (Application.loadedLevelName == "FailureScene") {

			audio.clip = Tombstone;
			audio.loop = false;
			audio.Play();
			while (audio.isPlaying) yield return false;
			audio.clip = Storyline;
			audio.loop  = true;
			audio.Play();

		} else if (Application.loadedLevelName.StartsWith("CampSite")) {
			Debug.Log ("Playing CampSite Music");
			// City maps to the Level3 clip and Desert to the Level2 clip; any unrecognised type
			// falls back to the forest collection clip.
			string currentCampType = skeleton.GetCampType(PlayerInfo.CampSite);
			if (currentCampType == "Forest") {
				audio.clip = CampingLevel1Forest;
			} else if (currentCampType == "City") {
				audio.clip = CampingLevel3City;
			} else if (currentCampType == "Desert" || currentCampType == "DesertAsphalt") {
				audio.clip = CampingLevel2Desert;
			} else {
				Debug.LogWarning ("Music Player couldn't tell what type of camp type we're at");
				audio.clip = CollectionLevel1Forest;
			}
			
			
			audio.loop = true;
			audio.Play();
			
			
		} else if (Application.loadedLevelName.StartsWith("CollectionLevel")) {
			
			// Reads column 1 of the LevelData row keyed by the camp site number and matches by
			// prefix, so a value like DesertAsphalt picks the desert clip.
			string currentCampType = GameSkeleton.instance.LevelData.RowCell(PlayerInfo.CampSite.ToString(),1);
			if (currentCampType.StartsWith("Forest")) {
				audio.clip = CollectionLevel1Forest;
			} else if (currentCampType.StartsWith("City")) {
				audio.clip = CollectionLevel2City;
			} else if (currentCampType.StartsWith("Desert")) {
				audio.clip = CollectionLevel3Desert;
			} else {
				Debug.LogWarning ("Music Player couldn't tell what type of camp type we're at");
				audio.clip = CollectionLevel1Forest;
			}
			
			
			audio.loop = true;
			audio.Play();
			
			
		} else if (Application.loadedLevelName == "DrivingLevel") {
			
			// A draw of 0.7 picks DrivingLevel1; any draw at or below 0.5 picks DrivingLevel2.
			float coin = UnityEngine.Random.Range(0f,1f);
			if (coin > 0.5) audio.clip = DrivingLevel1;
			else 			audio.clip = DrivingLevel2;
			
			audio.loop = true;
			audio.Play();
			
		} else if (Application.loadedLevelName == "VictoryScene") {
			
			audio.clip = Winning;
			audio.loop = true;
			audio.Play();
			
		} else if (Application.loadedLevelName == "MapScene") {

			audio.clip = Storyline;
			audio.loop = true;
			audio.Play();
		}
		
	
		yield return null;
	}
}
