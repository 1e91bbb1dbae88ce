/*
 * Tags a pickup with its kind. When the pickup is touched, the player's destination is set to its
 * position unless player input is disabled.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    [System.Serializable]
    public enum PickupType
    {
        Health = 0,
        Food,
        Parts,
        Gas,
        ToolBoxBreadCrumb
    }

    public PickupType Type;

    void On_TouchStart(Gesture gesture)
    {
        if (!PauseSystem.IsPlayerInputDisabled)
            Player_Selrora.Instance.Destination = transform.position; //Set out final destination
    }
}
