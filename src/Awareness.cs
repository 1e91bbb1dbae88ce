/*
 * Tracks which GameObjects on chosen layers overlap this object's trigger, or touch it through a
 * CharacterController, and keeps them in AwarenessList. Enter, stay and controller-hit callbacks
 * add entries and announce them, exit removes them, and a coroutine started in OnEnable prunes
 * destroyed objects every half second. Each change is reported twice: by SendMessageUpwards to
 * this object and its ancestors, and by a C# event whose sender is the other GameObject and whose
 * arguments are null. Callers read the list through AwareOfSomething, AwareOf and GetClosest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Awareness : MonoBehaviour {

	public bool debugVerbose;
	/// <summary>
	/// Walks from the end so RemoveAt only shifts entries already checked; a destroyed GameObject
	/// compares equal to null under Unity's equality, and those are what get removed. The loop ends
	/// once enabled goes false.
	/// </summary>
	IEnumerator PurgeAwareness()
	{
		while( enabled )
		{
				if(AwarenessList.Count > 0)
			{
				int i=AwarenessList.Count-1;

				while( i >= 0 )
				{
					if( AwarenessList[i] == null )
					{
						AwarenessList.RemoveAt(i);
						if( debugVerbose ) Debug.Log("Aware of a null object here - removing");
						
					}
				i--;
				}
			}
			yield return new WaitForSeconds(0.5f);

		}
	}
	
	public List<GameObject> AwarenessList;
		
	public LayerMask AwareOfLayer;
	
	// Property to let us know if we're aware of anything
	public bool AwareOfSomething
	{
		// Destroyed entries not yet purged still count, so this can stay true for up to half a
		// second after the last object is gone.
		get
		{
			if( AwarenessList.Count > 0 ) return true;
			else return false;
		}
	}
	// Determines if we're aware of a specific object
		public bool AwareOf(GameObject gObject)
	{
		if( AwarenessList.Contains(gObject) ) return true;
		else return false;
	}	

	/// <summary>
	/// An empty list gives null, and a one-entry list gives that entry even if destroyed. Otherwise
	/// the nearest live entry wins; e.g. with [destroyed, A at 5, B at 2], A seeds the minimum, B
	/// beats it and B is returned. If every entry is destroyed the result is null.
	/// </summary>
	public GameObject GetClosest()
	{
		if(AwarenessList.Count > 0)
		{
			if(AwarenessList.Count > 1)
			{
				// The scan starts from the first live entry, so destroyed entries are never returned
				// while a live one remains.
				GameObject retVal = AwarenessList[0];
				for(int j=1; retVal == null && j < AwarenessList.Count; j++) retVal = AwarenessList[j];
				if(retVal != null)
				{
					float minDistance=Vector3.Distance(retVal.transform.position,this.transform.position);
					// Starting at 1 can revisit the seed, but the strict comparison never replaces
					// it with itself, and ties keep the earlier entry.
					for(int i=1; i< AwarenessList.Count; i++)
					{
						if(AwarenessList[i] != null)
						{
							float distance = Vector3.Distance(AwarenessList[i].transform.position,this.transform.position);
							if(distance < minDistance)
							{
								minDistance=distance;
								retVal=AwarenessList[i];
							}
						}
					}
				}
				return retVal;
			}
			else
			{
				return(AwarenessList[0]);
			}
		}
		else
		{
			return null;
		}
	}
	
	public bool verbose=true;
	
			public event EventHandler AwarenessEntered;
			public event EventHandler StillAwareOf;
			public event EventHandler AwarenessExited;
						
	void Start ()
	{
	}
	

    void OnEnable()
    {
		// The list is rebuilt or emptied on every enable, so awareness never carries over a
		// disable; the purge starts again with it.
		if( AwarenessList == null ) AwarenessList = new List<GameObject>();
		else AwarenessList.Clear();
		StartCoroutine(PurgeAwareness());
    }
	
	void OnDisable()
	{
		if( AwarenessList != null ) AwarenessList = null;
	}
	
    void OnTriggerEnter(Collider other)
    {
		if( enabled )
		{
	        if (debugVerbose) Debug.Log(transform.parent.gameObject.name + " Awareness pre-sensed enter of " + other.gameObject.name, gameObject);
			// With OnlyAwareOfPhysical set, trigger colliders are ignored and only solid ones
			// count.
			if( OnlyAwareOfPhysical && other.isTrigger ) return;
			// Tests the bit for the other object's layer; layer 8 checks 1<<8 = 256 in
			// AwareOfLayer.
			if (other != null && other.gameObject != null && ((AwareOfLayer.value & 1 << other.gameObject.layer) != 0))
	        {
	            if (verbose) Debug.Log(transform.parent.gameObject.name + " Awareness sensed enter of " + other.gameObject.name, gameObject);
	                // Keeps entries unique, so stay and controller-hit paths that route here
	                // announce each object once.
	                if (!AwarenessList.Contains(other.gameObject))
	                {
	                    AwarenessList.Add(other.gameObject);
						// Pass on the message
						gameObject.SendMessageUpwards("AwarenessEntered",other, SendMessageOptions.DontRequireReceiver);
						if(AwarenessEntered != null)AwarenessEntered(other.gameObject,null);
						else if (verbose) Debug.Log("Event was unhooked");

	                }
	        }
		}
    }
 	
    void OnTriggerStay(Collider other)
    {
		
 		if( enabled )
		{		
			if( OnlyAwareOfPhysical && other.isTrigger ) return;
	        if (other != null && other.gameObject != null && ((AwareOfLayer.value & 1 << other.gameObject.layer) != 0) && AwarenessList != null)
	        {
	            if (AwarenessList.Contains(other.gameObject))
			    {
					// The StillAwareOf message goes out only when debugVerbose is set; the event
					// below fires on every stay callback.
					if(debugVerbose) gameObject.SendMessageUpwards("StillAwareOf", other, SendMessageOptions.DontRequireReceiver);
					if(StillAwareOf != null) StillAwareOf(other.gameObject,null);
			    }
				else
				{
					// lets just make sure
					if(verbose) Debug.Log("OnTriggerStay triggering OnTriggerEnter again");
					// Objects already overlapping when OnEnable cleared the list get no new enter
					// callback; this re-adds them.
					OnTriggerEnter(other);
				}
	        }
		}
    }
	
	
	public bool OnlyAwareOfPhysical = true;
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
		if( enabled )
		{
			if( verbose ) Debug.Log("Awareness hit by a cc");
			if ((AwareOfLayer.value & 1 << hit.gameObject.layer) != 0)
			{
				if (AwarenessList.Contains(hit.gameObject))
				{
					gameObject.SendMessageUpwards("StillAwareOf", hit.collider, SendMessageOptions.DontRequireReceiver);
					if(StillAwareOf != null) StillAwareOf(hit.gameObject,null);
				}
				else
				{
					OnTriggerEnter(hit.collider);
				}
			}
		}
    }
	
    void OnTriggerExit(Collider other)
    {
		if( enabled )
		{
	        // An ignored trigger collider was never added, so Contains fails and nothing is
	        // announced.
	        if (other != null && other.gameObject != null && ((AwareOfLayer.value & 1 << other.gameObject.layer) != 0))
	        {
			
					if (AwarenessList.Contains(other.gameObject))
					{
						AwarenessList.Remove(other.gameObject);

						gameObject.SendMessageUpwards("AwarenessExited", other, SendMessageOptions.DontRequireReceiver);
						if(AwarenessExited != null) AwarenessExited(other.gameObject,null);
					}
			}
		}
    }

	
}
