using UnityEngine;

/// <summary>
/// Sits on the root of a spawned zombie and carries its seed, which the collection level saves
/// with the zombie's position and gives back when it respawns it.
/// </summary>
public class SeedRoot : MonoBehaviour {
	
	public int seed;
}
