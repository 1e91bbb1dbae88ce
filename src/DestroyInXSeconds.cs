using UnityEngine;

/// <summary>
/// Destroys its GameObject a set time after it starts. Added to a held pickup as a safety net, so
/// the item goes away even if nothing else removes it.
/// </summary>
public class DestroyInXSeconds : MonoBehaviour {

	public float seconds = 5.0f;	// delay from Start until the object is destroyed

	void Start()
	{
		Destroy(gameObject, seconds);
	}
}
