using System;
using UnityEngine;

/// <summary>
/// Short forms of iTween's tweens for a GameObject: a target, a time, a delay and, for moves, an
/// ease. Each can be called as an extension or statically.
/// </summary>
public static class iTweenExtensions {
	
	/// <summary>
	/// Moves the object to the world position over time seconds, after delay seconds.
	/// </summary>
	public static void MoveTo(this GameObject go, Vector3 position, float time, float delay, EaseType ease) {
		iTween.MoveTo(go, iTween.Hash("position", position, "time", time, "delay", delay, "easetype", ToiTween(ease)));
	}
	
	/// <summary>
	/// Punches the object's scale by amount and lets it settle back over time seconds, after delay
	/// seconds.
	/// </summary>
	public static void PunchScale(this GameObject go, Vector3 amount, float time, float delay) {
		iTween.PunchScale(go, iTween.Hash("amount", amount, "time", time, "delay", delay));
	}
	
	/// <summary>
	/// Fades the object's colour to color over time seconds, after delay seconds.
	/// </summary>
	public static void ColorTo(this GameObject go, Color color, float time, float delay) {
		iTween.ColorTo(go, iTween.Hash("color", color, "time", time, "delay", delay));
	}
	
	/// <summary>
	/// The game's EaseType values carry iTween's ease names, so they map by name.
	/// </summary>
	static iTween.EaseType ToiTween(EaseType ease) {
		return (iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), ease.ToString());
	}
}
