/*
 * Component whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

public class ScavengeScreen : MonoBehaviour 
{
	void Start ()
	{
	}
	
	void Update () 
	{
		
	}
}
