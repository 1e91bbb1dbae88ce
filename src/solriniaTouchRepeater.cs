/*
 * Turns screen-space touch gestures into world picks. On Start it adds its own GameObject to
 * solriniaTouch.instance.receiverObjects. From then on, each On_ handler is called by name with a
 * Gesture and hands that name to ForwardGesture. ForwardGesture casts a ray from this object's
 * camera through gesture.position and sends the message to the closest collider hit on
 * PickableLayer. Touches that hit nothing pickable are dropped.
 */
using UnityEngine;

/// Forwards messages to objects which have colliders with the given raycast
///
/// Allows the world to react to touch events from solriniaTouch
/// Attach to the Camera
/// Add the designated (faux) character objects to solriniaTouch's receiverObjects list
public class solriniaTouchRepeater : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake from this GameObject. If no Camera component is attached, it stays null and
    /// ForwardGesture throws on the first gesture.
    /// </summary>
    private	  Camera cam;
	/// <summary>
	/// Bit mask of the layers the ray may hit. For example, a layer with index 8 gives value 256 (1
	/// &lt;&lt; 8). A mask of 0 hits nothing, so no gesture is ever forwarded.
	/// </summary>
	public LayerMask PickableLayer;	
		
	/// <summary>
	/// Awake runs before this object's Start, so cam is already cached when Start registers this
	/// object as a receiver.
	/// </summary>
	void Awake()
	{
		cam = GetComponent<Camera>();
	}
	
	void Start()
	{
		// Start runs after every Awake in the scene. solriniaTouch.instance must be non-null by
		// this point, or this line throws.
		solriniaTouch.instance.receiverObjects.Add( gameObject);
	}


	void ForwardGesture(string message, Gesture gesture)
	{
		// ScreenPointToRay takes pixel coordinates measured from the bottom-left of the screen, so
		// gesture.position must be in screen pixels for the pick to land under the finger.
		Ray ray 			= cam.ScreenPointToRay(gesture.position);
		RaycastHit hitInfo 	= new RaycastHit();
		// Passing float.MaxValue leaves the distance unbounded. Physics.Raycast reports only the
		// closest hit, so a nearer pickable collider hides any collider behind it.
		if ( Physics.Raycast(
			ray, 
			out hitInfo, 
			float.MaxValue, 
			PickableLayer.value
			)
		)
		{
			// SendMessage reaches only the components on the collider's own GameObject, not its
			// parents, so the receiving script must sit beside the collider. DontRequireReceiver
			// keeps objects without a matching method silent.
			hitInfo.collider.gameObject.SendMessage( message, gesture, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// forwarders for each possible gesture:
	
	private void On_TouchCancel(Gesture gesture) {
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
	/// Two-finger gestures are picked through gesture.position in the same way as one-finger ones.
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
	/// The name sent here has no trailing s, so a picked object must declare On_LongTapEnd2Finger
	/// to receive this event.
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
		ForwardGesture( "On_SwipeEnd2Fingers", gesture );
	}
	
}
