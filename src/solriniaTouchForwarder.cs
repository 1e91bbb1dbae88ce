/*
 * Relays touch gesture events to another GameObject. Each On_ handler is called by name with a
 * Gesture and passes its own name and that Gesture to ForwardGesture. ForwardGesture re-sends the
 * event to ForwardTarget under the same name, so the target handles it as if it had received the
 * event directly.
 */
using UnityEngine;

/// Attach to the 'pinch'-object for the 'two-finger' character control
public class solriniaTouchForwarder : MonoBehaviour
{
	/// <summary>
	/// When true, each relayed gesture is logged with its message name and the target's name before
	/// it is sent.
	/// </summary>
	public bool		verbose			= false;
	/// <summary>
	/// Must be assigned before any gesture arrives: both the log and the send dereference it, so a
	/// null target throws a NullReferenceException.
	/// </summary>
	public GameObject ForwardTarget;


	/// <summary>
	/// The message name is passed through unchanged, so the target needs a method with exactly that
	/// name taking a Gesture. DontRequireReceiver means a target without a matching method gets
	/// nothing, and no error is raised.
	/// </summary>
	private void ForwardGesture(string message, Gesture gesture )
	{
		if (verbose) Debug.Log("Forwarding gesture: " + message + " to " + ForwardTarget.name);
		
		ForwardTarget.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
	}	
	
	// forwarders for each possible gesture:
	
	private void On_TouchCancel(Gesture gesture) {
		// The handlers can stay private because Unity's SendMessage finds methods by name whatever
		// their access level.
		ForwardGesture( "On_TouchCancel", gesture );
	}
	
	private void On_TouchStart(Gesture gesture) {
		ForwardGesture( "On_TouchStart", gesture );
	}
	private void On_TouchDown(Gesture gesture) {
		ForwardGesture( "On_TouchDown", gesture );
	}
	private void On_TouchUp(Gesture gesture) 
	{ 
		ForwardGesture( "On_TouchUp", gesture );
	}
	private void On_SimpleTap(Gesture gesture) { 
		ForwardGesture( "On_SimpleTap", gesture );
	}
	private void On_DoubleTap(Gesture gesture) 
	{ 
		ForwardGesture( "On_DoubleTap", gesture );
	}
	private void On_LongTapStart(Gesture gesture) {
		ForwardGesture( "On_LongTapStart", gesture );
	}
	private void On_LongTap(Gesture gesture) {
		ForwardGesture( "On_LongTap", gesture );
	}
	private void On_LongTapEnd(Gesture gesture) {
		ForwardGesture( "On_LongTapEnd", gesture );
	}
	
	private void On_DragStart(Gesture gesture) {
		ForwardGesture( "On_DragStart", gesture );
	}
	private void On_Drag(Gesture gesture) {
		ForwardGesture( "On_Drag", gesture );
	}
	private void On_DragEnd(Gesture gesture) {
		ForwardGesture( "On_DragEnd", gesture );
	}
	private void On_SwipeStart(Gesture gesture) {
		ForwardGesture( "On_SwipeStart", gesture );
	}
	private void On_Swipe(Gesture gesture) {
		ForwardGesture( "On_Swipe", gesture );
	}
	private void On_SwipeEnd(Gesture gesture) {
		ForwardGesture( "On_SwipeEnd", gesture );
	}
	/// <summary>
	/// The two-finger handlers below relay the same way as the one-finger ones, each under its own
	/// name.
	/// </summary>
	private void On_TouchStart2Fingers(Gesture gesture) {
		ForwardGesture( "On_TouchStart2Fingers", gesture );
	}
	private void On_TouchDown2Fingers(Gesture gesture) {
		ForwardGesture( "On_TouchDown2Fingers", gesture );
	}
	private void On_TouchUp2Fingers(Gesture gesture) {
		ForwardGesture( "On_TouchUp2Fingers", gesture );
	}
	private void On_SimpleTap2Fingers(Gesture gesture) {
		ForwardGesture( "On_SimpleTap2Fingers", gesture );
	}
	private void On_DoubleTap2Fingers(Gesture gesture) {
		ForwardGesture( "On_DoubleTap2Fingers", gesture );
	}
	private void On_LongTapStart2Fingers(Gesture gesture) {
		ForwardGesture( "On_LongTapStart2Fingers", gesture );
	}
	private void On_LongTap2Fingers(Gesture gesture) {
		ForwardGesture( "On_LongTap2Fingers", gesture );
	}
	/// <summary>
	/// The name sent here has no trailing s, so a target must declare On_LongTapEnd2Finger to
	/// receive this event.
	/// </summary>
	private void On_LongTapEnd2Finger(Gesture gesture) {
		ForwardGesture( "On_LongTapEnd2Finger", gesture );
	}
	private void On_Twist(Gesture gesture) {
		ForwardGesture( "On_Twist", gesture );
	}
	private void On_TwistEnd(Gesture gesture) {
		ForwardGesture( "On_TwistEnd", gesture );
	}
	private void On_PinchIn(Gesture gesture) {
		ForwardGesture( "On_PinchIn", gesture );
	}
	private void On_PinchOut(Gesture gesture) {
		ForwardGesture( "On_PinchOut", gesture );
	}
	private void On_PinchEnd(Gesture gesture) {
		ForwardGesture( "On_PinchEnd", gesture );
	}
	private void On_DragStart2Fingers(Gesture gesture) {
		ForwardGesture( "On_DragStart2Fingers", gesture );
	}
	private void On_Drag2Fingers(Gesture gesture) {
		ForwardGesture( "On_Drag2Fingers", gesture );
	}
	private void On_DragEnd2Fingers(Gesture gesture) {
		ForwardGesture( "On_DragEnd2Fingers", gesture );
	}
	private void On_SwipeStart2Fingers(Gesture gesture) {
		ForwardGesture( "On_SwipeStart2Fingers", gesture );
	}
	private void On_Swipe2Fingers(Gesture gesture) {
		ForwardGesture( "On_Swipe2Fingers", gesture );
	}
	private void On_SwipeEnd2Fingers(Gesture gesture) {
		// Only the gesture names that have a handler in this class ever reach ForwardTarget; any
		// other message sent to this object stops here.
		ForwardGesture( "On_SwipeEnd2Fingers", gesture );
	}
	
}
