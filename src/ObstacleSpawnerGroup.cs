/*
 * Chooses how many of its child ObstacleSpawner slots to spawn for one road piece, spawns them,
 * then destroys the spawner components still in its list. A group within 12 units of the truck at
 * Start is destroyed instead.
 */
using UnityEngine;
using System.Collections.Generic;
public class ObstacleSpawnerGroup : MonoBehaviour {
    public bool verbose;
    public int MaxSpawnCount;
    public bool UseDebugData;


	void Start () {

        if (!UseDebugData)
        {
            MaxSpawnCount = GameSkeleton.instance.GetDrivingMaxSpawnersPerTile(PlayerInfo.CampSite);
        }

        if (Vector3.Distance(TruckLocomotion.instance.transform.position, transform.position) < 12)
        {
            DestroyObject(gameObject);
            return;
        }

        List<ObstacleSpawner> children = new List<ObstacleSpawner>();

        children.AddRange(gameObject.GetComponentsInChildren<ObstacleSpawner>());

        // The upper bound is exclusive: MaxSpawnCount 3 gives 0, 1 or 2 spawns, and the result is
        // then capped at the number of slots.
        int spawnCount = UnityEngine.Random.Range(0, MaxSpawnCount);
        if (spawnCount > children.Count)
            spawnCount = children.Count;
        for (int i = 0; i < spawnCount; i++)
        {
            children.TakeRandom().Spawn();
        }

        for (int i = children.Count - 1; i >= 0; i--)
        {
            if (verbose)
                Debug.Log("removing " + i + " child ");
            DestroyObject(children[i]);
        }
    }
}
