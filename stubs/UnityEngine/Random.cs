// Stand-in for UnityEngine.Random (Unity is not on these machines): a seeded generator shared by
// the whole game, as Unity's is.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();
		static int _seed;

		public static int seed
		{
			get { return _seed; }
			set { _seed = value; generator = new System.Random(value); }
		}

		public static float value { get { return (float)generator.NextDouble(); } }

		/// <summary>Min inclusive, max exclusive (returns min when max is not above it).</summary>
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }

		/// <summary>Min and max both inclusive.</summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)generator.NextDouble(); }

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f || v.sqrMagnitude < 1e-4f);
				return v.normalized;
			}
		}
	}
}
