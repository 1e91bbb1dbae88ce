// Stand-in for UnityEngine.NavMeshAgent (Unity is not on these machines). The scripts only declare
// a field of this type (CollectionLevel_GroundTouch.agent, never set or read), so it has no members.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
	}
}
