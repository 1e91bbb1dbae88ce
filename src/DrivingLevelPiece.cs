/*
 * A single road or roadside tile that files itself under the generator's GeneratedPieces and
 * destroys itself once its far end falls behind RearMarker.
 */
using UnityEngine;

public class DrivingLevelPiece : MonoBehaviour 
{
    public int RoadLength = 8;
	void Start()
	{
		if(DrivingLevelGenerator.instance != null)
		{
			transform.parent = DrivingLevelGenerator.instance.GeneratedPieces;
		}
	}
    void Update()
    {
        if (DrivingLevelGenerator.instance != null)
        {
            // For example, a piece at z=10 with RoadLength 8 is removed once the marker passes
            // z=18.
            if (transform.position.z + RoadLength < DrivingLevelGenerator.instance.RearMarker.transform.position.z)
            {
                Destroy(gameObject);
            }
        }
    }
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(transform.position, new Vector3(0.9f,0.9f,0));
		// Marks the far end; after the generator's 180-degree turn, this lies RoadLength along
		// world +z.
		Gizmos.DrawWireCube(transform.position+transform.TransformDirection(-1*Vector3.forward)*RoadLength, new Vector3(0.9f,0.9f,0));
	}
}
