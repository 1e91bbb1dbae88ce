/*
 * Empty component; ObstacleSpawner reads this object's z to remove obstacles it has passed.
 */
using UnityEngine;

public class RearMarker : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {
    }
}
