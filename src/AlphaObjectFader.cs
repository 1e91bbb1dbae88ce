/*
 * Fades a mesh between two tints by putting a private copy of a material on the renderer and
 * lerping its color over FadeTime seconds. After a fade in it restores the original material;
 * after a fade out it can deactivate the object. Each Fade call stops any running fade first, so a
 * fade can be reversed midway, and the two-argument form also sets which object gets the
 * FadeOutDone message. Start relies on Awake having cached the renderer and its material.
 */
using UnityEngine;
using System.Collections;

public class AlphaObjectFader : MonoBehaviour 
{
	public Material swapMaterial;
	
	public Material originalMaterial = null;

	MeshRenderer r = null;
	
	public GameObject DoneEventReceiver = null;
	
	public float FadeTime = 0.5f;
	
	public bool lastFade;
	
	public Color fadeOutColor = new Color(1,1,1,0.15f);
	public Color fadeInColor = new Color(1,1,1,1);
	
	public bool disableAfterFadeOut = true;
	
	void Awake()
	{
		r = GetComponent<MeshRenderer>();
		originalMaterial = r.material;
	}
	
	void Start()
	{
		if(swapMaterial != null)
		{
			// Copied so color changes stay on this object and leave the shared asset alone.
			swapMaterial = new Material(swapMaterial);
		}
		else
		{
			swapMaterial = r.material;
		}
	}

	IEnumerator FadeOut()
	{
		// A finished fade in has put the original material back, so the swap material goes on again.
		r.material = swapMaterial;
		Color startColor = swapMaterial.color;

		// i grows by deltaTime/FadeTime, so with FadeTime 0.5 at 60 fps the fade takes about 30
		// frames.
		for(float i = 0; i < 1; i += Time.deltaTime/FadeTime)
		{
			swapMaterial.color = Color.Lerp(startColor, fadeOutColor, i);
			yield return true;
		}
		
		if(disableAfterFadeOut)
		{
			gameObject.SetActive(false);
		}
		
		if(DoneEventReceiver != null)
		{
			DoneEventReceiver.SendMessage("FadeOutDone", SendMessageOptions.RequireReceiver);
		}
	}
	
	public void Fade(bool on)
	{
		if(enabled)
		{
			lastFade = on;
			if(on)
			{
				StopAllCoroutines();
				StartCoroutine("FadeIn");
			}
			else if(!on)
			{
				StopAllCoroutines();
				StartCoroutine("FadeOut");
			}
		}
	}
	
	public void Fade(bool on, GameObject eventReceiver)
	{
		DoneEventReceiver = eventReceiver;
		Fade(on);
	}
	
	IEnumerator FadeIn()
	{
		if(r == null)
		{
			Debug.Log("R is null!", gameObject);
		}
		if(swapMaterial == null)
		{
			Debug.Log("swapMaterial is null!", gameObject); 
		}
		r.material = swapMaterial;
		// Fade in always starts from fadeOutColor, not from the color a stopped fade out left
		// behind.
		swapMaterial.color = fadeOutColor;
		Color startColor = swapMaterial.color;
		
		for(float i = 0; i < 1; i += Time.deltaTime/FadeTime)
		{
			swapMaterial.color = Color.Lerp(startColor, fadeInColor, i);
			yield return true;
		}
		r.material = originalMaterial;

		if(DoneEventReceiver != null)
		{
			// DontRequireReceiver here, so a receiver without the method is not an error.
			DoneEventReceiver.SendMessage("FadeOutDone", SendMessageOptions.DontRequireReceiver);
		}
	}
}
