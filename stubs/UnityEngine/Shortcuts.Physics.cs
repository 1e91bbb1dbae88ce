// Stand-in for Unity 4's legacy component shortcuts of the physics and camera kind (Unity is not
// on these machines): gameObject.rigidbody, .collider, .camera and the same on any component. Each
// is the first such component on the object, or null.
namespace UnityEngine
{
	public partial class GameObject
	{
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public partial class Component
	{
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
	}
}
