using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
    /// 
/// As a note, this is made as MonoBehaviour because we need Coroutines.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Component
{
	private static T instance;
	
	public static T Instance {
		get {
			// Unity's overloaded equality treats a destroyed component as null, so a destroyed
			// instance is searched for again and recreated.
			if (instance == null) {
				instance = FindObjectOfType(typeof (T)) as T;
				if (instance == null) {
					// A new object named after the type is made only when the scene holds none.
					GameObject obj = new GameObject(typeof(T).ToString());
                    instance = obj.AddComponent<T>();
				}
			}
			
			return instance;
		}
	}
}
