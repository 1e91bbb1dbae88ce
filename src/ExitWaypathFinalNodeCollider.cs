/*
 * Tells the exit controller to load the camp when the object named PlayerTruck enters this node's
 * trigger.
 */
using UnityEngine;

public class ExitWaypathFinalNodeCollider : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "PlayerTruck")
        {
            FindObjectOfType<ExitSignsController>().SendMessage("LoadCampSite");
        }
    }
}
