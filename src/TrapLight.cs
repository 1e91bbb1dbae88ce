/*
 * Drives the emissive color of the first child's material as a signal light. Red flashes twice and
 * then rests 1.5 s, Green pulses between full and half green, and Orange pulses between orange and
 * yellow twice as fast. Each state's coroutine runs while state matches, then starts the one named
 * after the new state, so other scripts switch the light just by setting state. Start caches the
 * material and its original emissive color before the first state runs.
 */
using UnityEngine;
using System.Collections;

public class TrapLight : MonoBehaviour
{
	public enum State
	{
		Red,
		Green,
		Orange
	}
	
	public State state;
	
	Material mat;
	Color startColor;
	
	IEnumerator RedState()
	{
		Color redColor = new Color(1, 0, 0, 1);
		mat.SetColor("_EmissiveColor", redColor);
		yield return 0;
		
		// A change of state is only seen after a whole flash cycle, 0.1 + 0.1 + 0.1 + 1.5 = 1.8 s.
		while(state == State.Red)
		{
			yield return new WaitForSeconds(0.1f);
			
			mat.SetColor("_EmissiveColor", startColor);
			yield return new WaitForSeconds(0.1f);
			mat.SetColor("_EmissiveColor", redColor);
			yield return new WaitForSeconds(0.1f);
			mat.SetColor("_EmissiveColor", startColor);
			
			yield return new WaitForSeconds(1.5f);
			
			mat.SetColor("_EmissiveColor", redColor);
			yield return 0;
		}
		NextState();
	}
	
	IEnumerator GreenState()
	{
		Color greenColor = new Color(0, 1, 0, 1);
		Color halfGreenColor = new Color(0, 0.5f, 0, 1);
		
		mat.SetColor("_EmissiveColor", greenColor);
		
		float t = 0;
		while(state == State.Green)
		{
			// t climbs from 0 to about 1 over a second and back down; a state change waits until
			// the full pulse ends.
			while(t < 1)
			{
				mat.SetColor("_EmissiveColor", Color.Lerp(greenColor, halfGreenColor, t));
				t += Time.deltaTime;
				yield return 0;
			}
			
			while(t > 0)
			{
				mat.SetColor("_EmissiveColor", Color.Lerp(greenColor, halfGreenColor, t));
				t -= Time.deltaTime;
				yield return 0;
			}
			yield return 0;
		}
		NextState();
	}
	
	IEnumerator OrangeState()
	{
		Color orange = new Color(1, 0.5f, 0, 1);
		Color yellow = new Color(1, 1, 0);
		
		mat.SetColor("_EmissiveColor", orange);
		
		float t = 0;
		while(state == State.Orange)
		{
			while(t < 1)
			{
				mat.SetColor("_EmissiveColor", Color.Lerp(orange, yellow, t));
				// Doubled rate: about half a second each way.
				t += Time.deltaTime * 2;
				yield return 0;
			}
			
			while(t > 0)
			{
				mat.SetColor("_EmissiveColor", Color.Lerp(orange, yellow, t));
				t -= Time.deltaTime * 2;
				yield return 0;
			}
			yield return 0;
		}
		NextState();
	}
	
	void Start()
	{
		mat = transform.GetChild(0).renderer.material;
		startColor =  mat.GetColor("_EmissiveColor");
		NextState();
	}
	
	void NextState()
	{
		StartCoroutine(state.ToString() + "State");
	}
}
