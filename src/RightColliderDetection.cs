/*
 * Trigger at one end of an exit zone. The Entrance kind turns the road's right collider into a
 * trigger when the player truck enters, deploys the exit sign for CampNumber and activates the
 * camera. The Exit kind makes that collider solid again when the truck leaves and retracts the
 * sign. Objects are matched by name, so the road collider must be called RoadColliderRight and the
 * truck PlayerTruck.
 */
using UnityEngine;

public class RightColliderDetection : MonoBehaviour
{
    public bool verbose;
    ExitSignsController esc;
    Collider roadColliderRight;
    public enum DetectionType
    {
        Entrance,
        Exit
    }
    /// <summary>
    /// Camp this exit leads to, passed to DeploySign.
    /// </summary>
    public int CampNumber = 1;
    public DetectionType detectionType;

    void Start()
    {
        esc = FindObjectOfType(typeof(ExitSignsController)) as ExitSignsController;
    }

    void OnTriggerEnter(Collider other)
    {

        Debug.Log(other.gameObject.name + " entered the trigger of " + gameObject.name);
        if (detectionType == DetectionType.Entrance)
        {
            // The road's right collider usually enters first; if the truck arrives earlier, it is
            // looked up by name, as the exit detector does.
            if (other.gameObject.name == "RoadColliderRight")
            {
                roadColliderRight = other.collider;
            }
            else if (other.gameObject.name == "PlayerTruck")
            {
                if (roadColliderRight == null) roadColliderRight = GameObject.Find("RoadColliderRight").collider;
                // While it is a trigger, the right road collider no longer blocks physical
                // contact, so the truck can cross it.
                roadColliderRight.collider.isTrigger = true;
                if (esc != null)
                {
                    esc.DeploySign(CampNumber);
                }
                else
                {
                    Debug.Log("Couldn't Locate ExitSignsController");
                }
                // Unlike the exit branch, this send requires a receiver on the camera.
                Camera.main.SendMessage("Activate");
            }

        }
    }

    void OnTriggerExit(Collider other)
    {

        Debug.Log(other.gameObject.name + " exited the trigger of " + gameObject.name);
        if (detectionType == DetectionType.Exit)
        {
            if (other.gameObject.name == "PlayerTruck")
            {

                Camera.main.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);

                // Makes the right road edge solid again once the truck leaves the zone.
                GameObject.Find("RoadColliderRight").GetComponent<BoxCollider>().isTrigger = false;
                if (esc != null)
                {
                    if (verbose)
                        Debug.Log("You missed your exit");
                    esc.UnDeploySign();
                }
                else if(verbose)
                {

                    Debug.Log("Couldn't Locate ExitSignsController");
                }

            }
        }
    }
}
