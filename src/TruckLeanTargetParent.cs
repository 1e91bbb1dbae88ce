/*
 * Each frame turns this object so its up axis points at the target, setting the result as its
 * local rotation.
 */
using UnityEngine;

public class TruckLeanTargetParent : MonoBehaviour
{
    public Transform target;
    void Update()
    {
        Vector3 v = target.position - transform.position;
        transform.localRotation = Quaternion.FromToRotation(Vector3.up, v);
    }
}
