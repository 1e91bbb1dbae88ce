// Stand-in for UnityEngine.ScriptableObject (Unity is not on these machines): a data object kept
// outside the scene. The scripts' own kinds (segment sets) are made with `new` by the host and
// handed to their fields, as the project's asset files would be.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
