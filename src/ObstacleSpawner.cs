/*
 * Fills one roadside slot with either a group of zombies or a random obstacle, then handles that
 * obstacle's contacts. ObstacleSpawnerGroup calls Spawn on chosen slots; Start first loads the
 * per-camp odds and counts, and calls Spawn itself when ForceSpawn is set. After spawning, driving
 * into the obstacle costs truck health, hard hits or lasting contact blow it up, and it is removed
 * once the RearMarker passes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{
    public bool verbose;

    /// <summary>
    /// Static, so every spawner shares the last value loaded; each Start overwrites it from the
    /// current camp's data.
    /// </summary>
    public static float ChanceToSpawnZombies = .5f;

    public List<GameObject> ObstaclePrefabs;
    public GameObject Zombieprefab;
    public GameObject explosionPrefab;
    public int MaxZombieSpawnCount = 1;
    /// <summary>
    /// Multiplier applied to MaxZombieSpawnCount before the zombie count is drawn.
    /// </summary>
    public float HalfwaySpawnReduction = 1;

    public Transform Truck;

    public float MaxRotationY = 5;

    /// <summary>
    /// Seconds of contact with the player or another obstacle, summed over frames, before it
    /// explodes.
    /// </summary>
    private float juice = 5;

    /// <summary>
    /// Clock value last used as a seed, shared by all spawners.
    /// </summary>
    private static int lastClockSeed;

    public bool ForceSpawn;
    public bool ForceSpawnObstacle;

    /// <summary>
    /// Spawn area: zombies are scattered inside it, and OnDrawGizmos outlines it.
    /// </summary>
    public BoxCollider b;
    public bool UseDebugData;

    void Start()
    {
        if (!UseDebugData)
        {
            ChanceToSpawnZombies = GameSkeleton.instance.GetDrivingObstacleZombieChance(PlayerInfo.CampSite);
            MaxZombieSpawnCount = GameSkeleton.instance.GetDrivingMaxZombiesPerObstacle(PlayerInfo.CampSite);
            HalfwaySpawnReduction = GameSkeleton.instance.GetDrivingHalfwaySpawnReduction(PlayerInfo.CampSite);
        }

        if (ForceSpawn)
            Spawn();

    }

    public void Spawn()
    {
        // Unless ForceSpawn is set, a slot within 5 units of the truck is removed instead of
        // spawning.
        if (!ForceSpawn && Vector3.Distance(transform.position, TruckLocomotion.instance.transform.position) < 5)
        {
            Destroy(gameObject);
            return;
        }
        // Reseeds the global random generator from the clock, which affects every other Random
        // user as well. Slots spawned at the same clock value go on with the sequence already
        // seeded, so they do not all draw the same values.
        int clockSeed = System.DateTime.Now.GetHashCode();
        if (clockSeed != lastClockSeed)
            UnityEngine.Random.seed = lastClockSeed = clockSeed;

        // Arms the collision and trigger handlers; until this is set, they ignore all contact.
        spawned = true;

        if (ForceSpawnObstacle)
        {
            SpawnObstacle();
            return;
        }


        if (UnityEngine.Random.value < ChanceToSpawnZombies)
        {
            SpawnZombies();
        }
        else
        {
            SpawnObstacle();
            // Detached so the obstacle no longer moves with its parent or gets destroyed with it.
            transform.parent = null;
        }
    }

    private void SpawnZombies()
    {
        collider.enabled = false;
        // The int overload of Range excludes the upper bound, so Max 4 with reduction 0.75 gives
        // (int)3 and then 1 or 2 zombies. A product that truncates to 1 or less gives exactly 1.
        int zombieCount = UnityEngine.Random.Range(1, (int)(MaxZombieSpawnCount * HalfwaySpawnReduction));
        for (int i = 0; i < zombieCount; i++)
        {
            // Offsets drawn in ±size are halved, which places each zombie within half the box size
            // of the box center in x and z, 0.01 above the slot.
            Vector3 v = transform.position + new Vector3(b.center.x, .01f, b.center.z) + new Vector3(UnityEngine.Random.Range(-b.size.x, b.size.x), 0, UnityEngine.Random.Range(-b.size.z, b.size.z)) * .5f;
            GameObject zombie = (GameObject)Instantiate(Zombieprefab, v, Quaternion.Euler(0, UnityEngine.Random.Range(-180f, 180), 0));
            zombie.AddComponent<BehindRearMarkerKiller>();
            zombie.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        }

        // Only this component is removed; the object stays, with its collider off.
        Destroy(this);
    }

    private void SpawnObstacle()
    {
        collider.enabled = true;
        int prefabToSpawn = UnityEngine.Random.Range(0, ObstaclePrefabs.Count);
        GameObject obstacle = (GameObject)Instantiate(ObstaclePrefabs[prefabToSpawn]);
        obstacle.transform.parent = transform;
        obstacle.transform.localPosition = new Vector3(0, .01f, 0); //low y position all the time to prevent reflection issues
        obstacle.transform.localRotation = Quaternion.Euler(0, UnityEngine.Random.Range(-MaxRotationY, MaxRotationY), 0);
    }

    void OnCollisionEnter(Collision col)
    {
        if (verbose)
            Debug.Log("Collided with " + col.gameObject.name, gameObject);
        if (spawned && col.gameObject.tag != "Player")
        {
            // Only non-player contacts with a relative speed above 6 blow it up; the player is
            // handled by the trigger.
            if (col.relativeVelocity.magnitude > 6)
            {
                Explode();
            }
        }
    }

    void OnCollisionStay(Collision col)
    {
        if (spawned && (col.gameObject.tag == "Player" || col.gameObject.tag == "DrivingObstacle"))
        {
            if (verbose)
                Debug.Log("CollisionStaying with " + col.gameObject.name + " drinking juice", gameObject);
            // With juice 5, five seconds of total contact make it explode.
            juice -= Time.deltaTime;
            if (juice <= 0)
            {
                if (verbose)
                    Debug.Log("Ran out of juice!");
                Explode();
            }
        }
    }

    bool exploding = false;
    /// <summary>
    /// The flag stops a second explosion from spawning during the 0.25 s before KillMe removes the
    /// object.
    /// </summary>
    private void Explode()
    {
        if (!exploding)
        {
            exploding = true;
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
            Invoke("KillMe", .25f);
        }
    }

    private void KillMe()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (spawned && other.gameObject.tag == "Player")
        {

            // Driving into it costs one health and counts a crash; the obstacle is removed at
            // once, without the delay that Explode uses.
            PlayerInfo.TruckHealth--;
            PlayerInfo.CarsRanInto++;
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
            Destroy(gameObject);

        }
    }

    bool spawned = false;

    void Update()
    {

        // Removed once the rear marker is further along z than this slot.
        if (Singleton<RearMarker>.Instance.transform.position.z > transform.position.z)
        {
            Destroy(gameObject);
        }
    }

    void OnDrawGizmos()
    {
        // Outline drawn at the offset center along world axes, ignoring rotation and scale.
        Gizmos.DrawWireCube(transform.position + b.center, b.size);
    }
}
