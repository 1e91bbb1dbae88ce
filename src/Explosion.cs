/*
 * Runs a timed explosion: Start either waits CountDownTime seconds or calls Explode at once, and
 * Explode drives the whole effect as one coroutine. It plays a sound, grows the sphere through
 * ScaleSphere while tweening it to opaque white, and draws nearby zombies to this object. It then
 * shows the blast mark, fades and destroys the sphere, and optionally destroys this object.
 * AwarenessEntered decides what a touched collider does, by its tag or name and by the loaded
 * level's name.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {

	public bool verbose = false;
		
	public float CountDownTime = 2.0f;
	public float ExplosionDiameter = 4.0f;
	public float ExplosionTime = 0.35f;
	public iTween.EaseType SphereScaleEaseType;
	public iTween.EaseType ColorFadeEaseType;
	public bool KillSelf = true;
	public float KillSelfDelay = 2.5f;
	public GameObject BlastMark;
	public GameObject ExplosionSphere;
	
	private Hashtable colorTween;
	private Hashtable blastMarkScaleTween;
	private Material sphereMaterial;
	public AudioClip ExplodeSound;
	
	// Use this for initialization
	void Start () {
		colorTween = new Hashtable();
		blastMarkScaleTween = new Hashtable();
		
		if (enabled)
		{
			if(CountDownTime > 0.0f)
				StartCoroutine(StartCountdown());
			else
			{
				StartCoroutine(Explode());				
			}
		}
	}

	IEnumerator StartCountdown () {
		yield return new WaitForSeconds (CountDownTime);
		StartCoroutine (Explode ());
	}
	
	/// <summary>
	/// Timeline with ExplosionTime 0.35: the sphere fades in for 0.175 s, then the blast mark grows
	/// and the sphere fades out over the next 0.175 s, and the sphere is destroyed at 0.35 s; with
	/// KillSelf the object goes 2.5 s after that.
	/// </summary>
	public IEnumerator Explode () {
		msAudio.PlaySceneSound(ExplodeSound, gameObject.transform.position);
				
		ExplosionSphere.SetActive(true);
		StartCoroutine(ScaleSphere(ExplosionDiameter, ExplosionTime));
		
		colorTween.Add("color", new Color(1,1,1,1));
		colorTween.Add("time", ExplosionTime * 0.5f);
		colorTween.Add("easetype", ColorFadeEaseType);
		iTween.ColorTo(ExplosionSphere, colorTween);
		
		// Tell all zombies within hearing range that they heard something, and to come check it out
		float soundRadius = 8.0f;
		Object[] zombies = FindObjectsOfType(typeof(Zombie));
		foreach(Object z in zombies)
		{
			Zombie zom = (Zombie)z;
			// Only zombies strictly closer than soundRadius are redirected; each gets this object
			// as its target and switches to walking.
			if(Vector3.Distance(zom.transform.position, transform.position) < soundRadius)
			{
				zom.target = gameObject;
				zom.state = Zombie.State.Walk;	
			}
		}
		
		
		yield return new WaitForSeconds (ExplosionTime * 0.5f);
		
		if(BlastMark != null)
		{
			BlastMark.SetActive(true);
			// Detaching the blast mark keeps it in the scene when this object is destroyed later.
			BlastMark.transform.parent = null;
			blastMarkScaleTween.Add("scale", new Vector3(ExplosionDiameter*0.4f, ExplosionDiameter*0.4f, ExplosionDiameter*0.4f));
			blastMarkScaleTween.Add("time", ExplosionTime * 0.5f);
			iTween.ScaleTo(BlastMark, blastMarkScaleTween);
		}	
		
		// Assigning by key reuses the table from the fade-in; calling Add for a key already
		// present would throw.
		colorTween["color"] = new Color(1,1,1,0);
		colorTween["time"] = ExplosionTime * 0.5f;
		iTween.ColorTo(ExplosionSphere, colorTween);	
		
		yield return new WaitForSeconds (ExplosionTime * 0.5f);
		Destroy (ExplosionSphere);
		
		if (KillSelf)
		{
			yield return new WaitForSeconds (KillSelfDelay);
			Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// Progress comes from elapsed level time, clamped to 0..1 by InverseLerp, while tl only
	/// decides when to stop. radius is used as the full scale on each axis, so an ExplosionDiameter
	/// of 4 gives a local scale of 4.
	/// </summary>
	public IEnumerator ScaleSphere(float radius, float t)
	{
		float startTime = Time.timeSinceLevelLoad;
		Vector3 initialScale = ExplosionSphere.transform.localScale;
		Vector3 targetScale = new Vector3(radius,radius,radius);
			
		float tl = 0.0f;
		while (tl < t)
		{
			// Explode destroys the sphere when its fade ends, which can happen while this loop is
			// still running.
			if(ExplosionSphere == null)
				break;
			float i = Mathf.InverseLerp(startTime, startTime + t, Time.timeSinceLevelLoad);
			ExplosionSphere.transform.localScale = Vector3.Lerp(initialScale, targetScale, i);
			tl += Time.deltaTime;
			yield return true;
		}
		// The last step above falls short of t, so the full size is set once the time is up.
		if(ExplosionSphere != null)
			ExplosionSphere.transform.localScale = targetScale;
		yield return false;
	}
	
	void AwarenessEntered(Collider other)
	{
		if(verbose)
			Debug.Log("Explosion hit: " + other.gameObject.name, other.gameObject);
		// Only the first matching branch acts; a zombie explodes in collection levels, is set to
		// HitByCar in driving levels, and is otherwise left alone.
		if(other.gameObject.tag == "zombie")
		{
			if(verbose)
				Debug.Log("Explosion hit a zombie!");
			
			Zombie zom = other.GetComponent<Zombie>();
			if(Application.loadedLevelName.StartsWith("CollectionLevel"))
			{
				zom.Explode();
			}
			else if(Application.loadedLevelName.StartsWith("DrivingLevel"))
			{
				zom.state = Zombie.State.HitByCar;
			}
			if(verbose)
				Debug.Log("Set Zombie to Explode");
		}
		else if(other.gameObject.tag == "Player")
		{
			//Ignore if its a Collection Level, Player can't blow self up
			if(Application.loadedLevelName.StartsWith("Driving"))
			{	
				if(verbose)
					Debug.Log("Explosion hit the playerTruck!");
				other.SendMessage("DoDamage");
			}
			
		}
		else if(other.gameObject.name == "FirePit(Clone)" || other.gameObject.name == "FirePit")
		{
			if(verbose)
				Debug.Log("Explosion hit another firepit");
			other.SendMessage("Explode");
		}
		else if(other.gameObject.name == "FuelPickup(Clone)" || other.gameObject.name == "FuelPickup")
		{
			if(verbose)
				Debug.Log("Explosion hit a fuelcan");
			other.SendMessage("Explode");
		}
		else if(other.gameObject.tag == "DrivingObstacle")
		{
			if(verbose)
				Debug.Log("Explosion hit a driving obstacle - exploding!");
			other.SendMessage("Explode");
		}
		else
		{
			if(verbose)
				Debug.Log("FirePit explosion hit " + other.gameObject.name);
		}
	}
}
