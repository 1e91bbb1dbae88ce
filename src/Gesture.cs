using UnityEngine;

/// <summary>
/// One touch event as solriniaTouch sends it to its receivers.
/// </summary>
public class Gesture {
	
	/// <summary>
	/// Screen point of the finger, in pixels with y up.
	/// </summary>
	public Vector2 position;
	
	public Gesture(Vector2 position)
	{
		this.position = position;
	}
}
