// Stand-in for UnityEngine.Matrix4x4 (Unity is not on these machines): a translation, rotation and
// scale kept as they are, enough for the Gizmos matrix the scripts set.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		Vector3 translation;
		Quaternion rotation;
		Vector3 scale;

		public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m;
			m.translation = pos;
			m.rotation = q;
			m.scale = s;
			return m;
		}
	}
}
