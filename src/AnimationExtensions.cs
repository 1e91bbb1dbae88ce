using UnityEngine;
using System.Collections;

/// <summary>
/// Coroutines that wait on an Animation: start them with StartCoroutine or yield them directly.
/// </summary>
public static class AnimationExtensions {
	
	/// <summary>
	/// Waits while any clip plays.
	/// </summary>
	public static IEnumerator WhilePlaying(this Animation animation) {
		while (animation.isPlaying) {
			yield return null;
		}
	}
	
	/// <summary>
	/// Waits while the named clip plays.
	/// </summary>
	public static IEnumerator WhilePlaying(this Animation animation, string clipName) {
		return animation.WhilePlaying(clipName, 0f);
	}
	
	/// <summary>
	/// Waits while the named clip plays, but stops endEarly seconds before its end, so the next
	/// clip can cross-fade in over that time (callers pass their CrossFade time).
	/// </summary>
	public static IEnumerator WhilePlaying(this Animation animation, string clipName, float endEarly) {
		AnimationState state = animation[clipName];
		while (animation.IsPlaying(clipName) && state.time < state.length - endEarly * Mathf.Abs(state.speed)) {
			yield return null;
		}
	}
}
