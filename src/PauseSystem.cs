/*
 * Keeps a static list of IPausable objects and pauses or resumes them all at once, alongside a
 * flag that blocks player input. A single PauseSystem component exists to reset that state on each
 * scene load, and registering creates one on demand.
 */
using UnityEngine;
using System.Collections.Generic;


public class PauseSystem : MonoBehaviour {

	public bool verbose = false;

	static List<IPausable> Pausables = new List<IPausable>();
	
	static bool _paused = false;
	public static bool IsPaused {get{return _paused;}}

	public static bool DisablePlayerInput = false;
	public static bool IsPlayerInputDisabled { get{ if (IsPaused || DisablePlayerInput) return true; else return false; }}
	
	private static PauseSystem Instance = null;
	
	void OnEnable() {
		if (Instance == null)
			Instance = this;
		else if (Instance != this) {
			if (verbose)
				Debug.Log ("Destroying PauseSystem.");
			Destroy(this);
			return;
		}
	}
	
	void OnLevelWasLoaded(int level) {
		// Everything registered in the previous scene is dropped and both flags reset, so each
		// scene starts unpaused.
		Pausables.Clear ();
		_paused = false;
		DisablePlayerInput = false;
	}
	
	public static void RegisterPausable(IPausable pausable) {
		if (Instance == null) {
			new GameObject("PauseSystem").AddComponent<PauseSystem>();
		}
		
		
		// Duplicate registrations are ignored, so each object gets one call per pause.
		if (!Pausables.Contains(pausable))
			Pausables.Add(pausable);
	}
	
	public static void UnRegisterPausable(IPausable pausable) {
		if (Pausables.Contains(pausable)) 
			Pausables.Remove(pausable);
	}


	public static void Pause() {
		if (!_paused) {
			_paused = true;
			List<int> clear = new List<int>();
			for (int i=0;i<Pausables.Count;i++) {
				if (Pausables[i] == null) {
					clear.Add(i);
				} else {
					Pausables[i].Pause();
				}
			}
			
			if (clear.Count > 0) {
				// Null entries are removed back to front so earlier indices stay valid; with nulls
				// at 1 and 3, index 3 goes first.
				for (int i=clear.Count-1;i>=0;i--) {
					Pausables.RemoveAt(clear[i]);
				}
			}
		}
	}
	
	public static void UnPause() {
		
		if (_paused) {
			_paused = false;
			List<int> clear = new List<int>();
			for (int i=0;i<Pausables.Count;i++) {
				if (Pausables[i] != null) {
					Pausables[i].UnPause();
				} else {
					clear.Add(i);
				}
			}
			
			if (clear.Count > 0) {
				for (int i=clear.Count-1;i>=0;i--) {
					Pausables.RemoveAt(clear[i]);
				}
			}
		}
	}
	
}
