using UnityEngine;

/// <summary>
/// Marks the Death character waiting below the OreZom Trails Motel. OrezomMotel uses its object as
/// the speaker of the final dialog; the character has no behaviour of its own.
/// </summary>
public class Death : MonoBehaviour {
}
