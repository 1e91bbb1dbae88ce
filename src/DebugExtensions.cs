using UnityEngine;

/// <summary>
/// Log helpers.
/// </summary>
public static class DebugExtensions {
	
	/// <summary>
	/// The message prefixed with the script's type and its object's name, e.g.
	/// "[TruckLocomotion:PlayerTruck] Collided by a zombie!!".
	/// </summary>
	public static string tagString(this Object obj, string message) {
		return "[" + obj.GetType().Name + ":" + obj.name + "] " + message;
	}
}
