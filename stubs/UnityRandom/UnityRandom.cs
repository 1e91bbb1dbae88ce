// Stand-in for the UnityRandom asset (class UnityRandom): a random generator of its own, seeded,
// apart from UnityEngine.Random. The same seed gives the same sequence.
public class UnityRandom
{
	readonly System.Random generator;

	public UnityRandom(int seed) { generator = new System.Random(seed); }

	/// <summary>A float from 0 to 1.</summary>
	public float Value() { return (float)generator.NextDouble(); }

	/// <summary>A float from min to max.</summary>
	public float Range(float min, float max) { return min + (max - min) * Value(); }

	/// <summary>A whole number from min to max, both included (min when max is below it).</summary>
	public int Range(int min, int max) { return max > min ? generator.Next(min, max + 1) : min; }
}
