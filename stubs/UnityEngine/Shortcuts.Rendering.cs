// Stand-in for the legacy component shortcuts of UnityEngine.GameObject and Component (Unity is not
// on these machines) that the scripts call for rendering and sound: `renderer` and `audio`.
namespace UnityEngine
{
	public sealed partial class GameObject
	{
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public partial class Component
	{
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}
}
