using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The scene's touch hub. Each scene holds one; it starts enabled. It reads the finger every frame
/// and, while enable is on, sends each gesture as an On_* message with a Gesture to every object in
/// receiverObjects.
/// </summary>
public class solriniaTouch : MonoBehaviour {

	public static solriniaTouch instance;
	
	public bool verbose = false;
	public bool enable = true;
	public List<GameObject> receiverObjects = new List<GameObject>();
	
	/// <summary>
	/// A finger held this long without moving is a long tap.
	/// </summary>
	public float longTapTime = 1.0f;
	/// <summary>
	/// A finger that moves this many pixels is a swipe, not a tap.
	/// </summary>
	public float swipeDistance = 40.0f;
	
	private float touchStartTime;
	private Vector2 touchStartPosition;
	private bool longTapStarted = false;
	private bool swiped = false;
	private int touchCount = 0;
	
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		Vector2 position = Input.mousePosition;
		
		if(Input.GetMouseButtonDown(0))
		{
			touchCount++;
			touchStartTime = Time.time;
			touchStartPosition = position;
			longTapStarted = false;
			swiped = false;
			Send("On_TouchStart", position);
		}
		
		if(Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
		{
			Send("On_TouchDown", position);
			if(Vector2.Distance(position, touchStartPosition) > swipeDistance)
			{
				swiped = true;
			}
			else if(!swiped && Time.time - touchStartTime >= longTapTime)
			{
				Send(longTapStarted ? "On_LongTap" : "On_LongTapStart", position);
				longTapStarted = true;
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			Send("On_TouchUp", position);
			if(longTapStarted)
				Send("On_LongTapEnd", position);
			else if(swiped)
				Send("On_Swipe", position);
			else
				Send("On_SimpleTap", position);
		}
	}
	
	private void Send(string message, Vector2 position)
	{
		if(!enable)
			return;
		
		if(verbose)
			Debug.Log(message + " at " + position);
		
		Gesture gesture = new Gesture(position);
		foreach(GameObject receiver in receiverObjects.ToArray())
		{
			if(receiver != null)
				receiver.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Ends on the next new touch, whether or not enable is on and the game is paused.
	/// </summary>
	public IEnumerator WaitForTouch()
	{
		int touchesBefore = touchCount;
		while(touchCount == touchesBefore)
			yield return null;
	}
}
