/*
 * When ReplaceOnStart is set and a prefab is assigned, spawns the prefab at this object's pose on
 * Start, then destroys this object.
 */
using UnityEngine;

public class ReplaceWithPrefab : MonoBehaviour
{
	public bool ReplaceOnStart = false;
	public GameObject Prefab;
	
	// Use this for initialization
	void Start() 
	{
		if (Prefab != null && ReplaceOnStart)
		{
			Debug.Log("Replaceing!");
			GameObject go = (GameObject) Instantiate(Prefab, transform.position, transform.rotation);
			// Removes the copy's ReplaceWithPrefab scripts so the copy does not repeat the
			// replacement.
			ReplaceWithPrefab[] scripts = go.GetComponents<ReplaceWithPrefab>();
			
			foreach (ReplaceWithPrefab script in scripts)
			{
				Destroy(script);
			}
			
			Destroy(gameObject);
		}
		else
		{
			Debug.Log("Not Replacing.");
		}
	}
}
