using UnityEngine;

/// <summary>
/// A point in the scene that characters walk to. Points are chained into a waypath through
/// NextWaypoint; the last point of a path has none.
/// </summary>
public class Waypoint : MonoBehaviour {

	public Waypoint NextWaypoint;	// next point of the path, null at its end
}
