using UnityEngine;

/// <summary>
/// Makes the level generators' block copies.
/// </summary>
public static class AssetPool
{
	/// <summary>
	/// A new copy of the original, typed as a GameObject so callers need no cast.
	/// </summary>
	public static GameObject Instantiate(GameObject original)
	{
		return (GameObject)Object.Instantiate(original);
	}
}
