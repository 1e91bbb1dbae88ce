using UnityEngine;

/// <summary>
/// Shows one of its child objects, picked with rand, and hides the others. Init seeds rand;
/// subclasses override it to make the pick repeatable.
/// </summary>
public class Switcher : MonoBehaviour {
	
	protected UnityRandom rand;
	
	/// <summary>
	/// Runs at Start rather than Awake, so a spawned object is switched where it was placed.
	/// </summary>
	void Start() {
		Init();
		Switch();
	}
	
	/// <summary>
	/// Seeds rand from Unity's generator, so the pick differs from run to run.
	/// </summary>
	public virtual void Init() {
		rand = new UnityRandom(Random.Range(int.MinValue, int.MaxValue));
	}
	
	/// <summary>
	/// Turns on the picked child and turns off every other one; with no children it does nothing.
	/// </summary>
	void Switch() {
		int count = transform.childCount;
		if (count == 0) return;
		// Range's upper bound is reachable, so Count-1 gives every child a chance.
		int pick = Mathf.Clamp((int)rand.Range(0, count - 1), 0, count - 1);
		for (int i = 0; i < count; i++) {
			transform.GetChild(i).gameObject.SetActive(i == pick);
		}
	}
}
