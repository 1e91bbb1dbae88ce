using UnityEngine;

/// <summary>
/// Turns the collection-level camera rig to face a compass direction. North looks along +z, East
/// along +x, South along -z and West along -x; the rig turns toward the set direction each frame
/// while enabled.
/// </summary>
public class CameraOrienter : MonoBehaviour {

	public enum CamOrientation { North, South, East, West }
	
	public static CameraOrienter Instance;
	
	/// <summary>
	/// Degrees the rig turns a second.
	/// </summary>
	public float turnSpeed = 180.0f;
	
	private CamOrientation orientation = CamOrientation.North;
	public CamOrientation Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	void Update()
	{
		transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(0.0f, Yaw(orientation), 0.0f), turnSpeed * Time.deltaTime);
	}
	
	static float Yaw(CamOrientation direction)
	{
		switch(direction)
		{
		case CamOrientation.East: return 90.0f;
		case CamOrientation.South: return 180.0f;
		case CamOrientation.West: return 270.0f;
		default: return 0.0f;
		}
	}
}
