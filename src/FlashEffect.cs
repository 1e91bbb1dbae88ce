/*
 * Flashes an outline on this renderer each time the component is enabled. HeartFlash swaps the
 * material to outlineShader and plays a sound. It then ping-pongs the outline colour between
 * FlashColorA and FlashColorB in 0.1 s halves while shrinking the outline from outlineSize to zero
 * over about one second. When it finishes it restores the original shader.
 */
using System.Collections;
using UnityEngine;

public class FlashEffect : MonoBehaviour
{

	private bool flashEngaged = false;
	
	public Shader outlineShader;
	private Shader defaultShader;
	
	internal Material mat;
	public Color FlashColorA;
	public Color FlashColorB;
	
	public AudioClip StaminaBoostSound;
	public float outlineSize;
	
	private bool initialized = false;
	
	void Init()
	{
		// The guard keeps the first shader as the default, so re-enabling during a flash cannot
		// record outlineShader as the one to restore.
		if(!initialized)
		{
			initialized = true;
			defaultShader = renderer.material.shader;
			mat = renderer.material;	
		}
	}
	
	void OnEnable()
	{
		Init();
		StartCoroutine(HeartFlash());
	}
	
	public IEnumerator HeartFlash()
	{
		float logTimeStart = Time.timeSinceLevelLoad;
		flashEngaged = true;
		mat.shader = outlineShader;
	
		mat.SetColor("_OutlineColor", FlashColorA);
		mat.SetFloat("_OutlineSize", outlineSize);
		
		float flashRate = 5.0f;
		float halfFlash = (1.0f/flashRate)*0.5f;
		float l = 0.0f;
		float flashDuration = 1.0f;
		float flashRemaining = flashDuration;
		msAudio.PlaySceneSound(StaminaBoostSound, transform.position, 0.65f);
		
		// flashRemaining is checked only after a full A-to-B-to-A pair, so the flash can run past
		// one second.
		while(flashRemaining > 0.0f)
		{
			float innerStartTime = Time.timeSinceLevelLoad;
			l = 0.0f;
			while(l < 1.0f)
			{	
				// With flashRemaining at 0.25 the ratio is 0.75 and the size is a quarter of
				// outlineSize; once flashRemaining goes negative, InverseLerp clamps to 1 and the
				// size is zero.
				float effectLerp = Mathf.InverseLerp(flashDuration, 0.0f, flashRemaining);
				float newSize = Mathf.Lerp(outlineSize, 0.0f, effectLerp);
		
				mat.SetFloat("_OutlineSize", newSize);
		
				flashRemaining -= Time.deltaTime;
				
				l = Mathf.InverseLerp(innerStartTime, innerStartTime + halfFlash, Time.timeSinceLevelLoad);
				mat.SetColor("_OutlineColor",Color.Lerp(FlashColorA,FlashColorB,l));			
				yield return true;
				
			}
			
			l = 0.0f;
			innerStartTime = Time.timeSinceLevelLoad;
			while(l < 1.0f)
			{	
				float effectLerp = Mathf.InverseLerp(flashDuration, 0.0f, flashRemaining);
				float newSize = Mathf.Lerp(outlineSize, 0.0f, effectLerp);
		
				mat.SetFloat("_OutlineSize", newSize);
		
				flashRemaining -= Time.deltaTime;
				
				l = Mathf.InverseLerp(innerStartTime, innerStartTime + halfFlash, Time.timeSinceLevelLoad);
				mat.SetColor("_OutlineColor",Color.Lerp(FlashColorB,FlashColorA,l));			
				yield return true;
				
			}
		}
		
		mat.shader = defaultShader;
		flashEngaged = false;
		float logTimeEnd = Time.timeSinceLevelLoad;
		Debug.Log("Completed FlashEffect - it took " + (logTimeEnd - logTimeStart).ToString());
	}
	
	
}
