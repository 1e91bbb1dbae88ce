/*
 * Burns down to an explosion. Start runs a countdown that shows a small fire, then a large one
 * halfway through, then explodes. With ExplodeOnTouch set, a StartedTouching message explodes it
 * at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplodingFuel : MonoBehaviour {

	public GameObject smallParticleFire;
	public GameObject largeParticleFire;
	public GameObject ExplosionPrefab;
	public float CountDownTime = 2f;
	Hashtable colorTween;
	public bool ExplodeOnTouch = false;

	void Start() {
		// A component that is disabled at Start never begins the countdown.
		if(enabled) StartCoroutine(StartCountdown());
	}

	void Explode() {
		GameObject explodey = Instantiate(ExplosionPrefab, transform.position, transform.rotation) as GameObject;
		Explosion boom = explodey.GetComponent<Explosion>();
		boom.CountDownTime = 0f;

		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	void StartedTouching(Collider other) {
		Debug.Log("Explodey gas touched by "+other.gameObject.name+" of tag "+other.tag);
		if(ExplodeOnTouch) Explode();
	}

	/// <summary>
	/// With CountDownTime 2, the small fire shows at once, the large one after 1 second and the
	/// explosion comes at 2 seconds.
	/// </summary>
	IEnumerator StartCountdown() {
		smallParticleFire.SetActive(true);
		yield return new WaitForSeconds(CountDownTime*0.5f);
		largeParticleFire.SetActive(true);
		yield return new WaitForSeconds(CountDownTime*0.5f);
		Explode();
	}
}
