/*
 * Moves a zombie by physics: it gets a random starting heading, a constant relative forward push,
 * and a torque that iTween swings back and forth. Crash knocks it away from the truck and, after a
 * quarter second, replaces it with an explosion.
 */
using UnityEngine;
using System.Collections;

public class DrivingLevelZombie : MonoBehaviour 
{

	private Hashtable vtHt;
	
	public GameObject explosionPrefab;
	
	public Vector3 forwardForce = Vector3.zero;
    public Vector3 torque = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		transform.Rotate(new Vector3(0,Random.Range(0f,360f)));
		vtHt = new Hashtable();
		vtHt.Add("from", new Vector3(0,-2,0));
		vtHt.Add("to", new Vector3(0,2,0));
		vtHt.Add("looptype", iTween.LoopType.pingPong);
        vtHt.Add("easetype", iTween.EaseType.easeInOutBounce);
        vtHt.Add("time", 5f);
		// iTween calls UpdateTorque by this name on each update with the tweened vector, so the
		// method name must match this string.
		vtHt.Add("onupdate", "UpdateTorque");
		iTween.ValueTo(gameObject, vtHt);
		
		// Forward push along local z, between 2 and 4.
		forwardForce = new Vector3(0, 0, Random.Range(2f,4f));
	}
	
	void UpdateTorque(Vector3 newTorque)
	{
		torque = newTorque;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Both forces are reapplied every frame from their current values.
		rigidbody.AddRelativeForce(forwardForce);
		rigidbody.AddTorque(torque);
	}
    void Crash()
    {
        StartCoroutine("KnockBackDestroy");
    }

    IEnumerator KnockBackDestroy()
    {
        // Pushes away from the truck, then waits a quarter second before the explosion and
        // removal.
        Vector3 playerPos = TruckLocomotion.instance.transform.position;
        rigidbody.AddForce((transform.position - playerPos).normalized * 5, ForceMode.VelocityChange);
        yield return new WaitForSeconds(0.25f);
        GameObject explodeGO = (GameObject)MonoBehaviour.Instantiate(explosionPrefab);
        explodeGO.transform.position = transform.position;

        Destroy(gameObject);
    }
}
