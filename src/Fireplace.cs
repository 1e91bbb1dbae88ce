/*
 * Makes a fire flicker: each frame, one Perlin noise sample is taken along level time at
 * flickerRate and scaled by flickerVolume. That single offset enlarges the shadow and light scales
 * and brightens the embers and rock colours relative to the colours stored in Start.
 */
using UnityEngine;

public class Fireplace : MonoBehaviour {
	
	public float flickerRate = 1.0f;
	public float flickerVolume = 1.0f;
	public float shadowVolume = 1.0f;
	public float lightglowVolume = 0.5f;
	public float EmbersColorVolume = 0.1f;
	public float RocksColorVolume = 0.1f;
	
	public GameObject Shadow;
	public GameObject LightFlicker;
	public GameObject Embers;
	public GameObject Rocks;
	
	private Color EmbersStartColor;
	private Color RocksStartColor;
	
	void Start(){
		// Embers must be assigned, since its renderer is read here without a null check.
		EmbersStartColor = Embers.renderer.material.color;
		RocksStartColor = Rocks != null ? Rocks.renderer.material.color : EmbersStartColor;		
	}
	
	void Update () {
		float randomOffset = Mathf.PerlinNoise(Time.timeSinceLevelLoad * flickerRate, 0) * flickerVolume;
		Vector3 sizeOffset = new Vector3(randomOffset, randomOffset, randomOffset);
		
		//Shadow
		if(Shadow != null)
		{
			Shadow.transform.localScale = Vector3.one + (sizeOffset * shadowVolume);
		}
		
		//Light
		if(LightFlicker != null)
		{
			LightFlicker.transform.localScale = Vector3.one + (sizeOffset * lightglowVolume);
		}
		
		//Embers
		if(Embers != null)
		{
			// With randomOffset 0.5 and EmbersColorVolume 0.1, the colour becomes the start colour
			// times 1.05, alpha included.
			Embers.renderer.material.color = EmbersStartColor + (EmbersStartColor * randomOffset * EmbersColorVolume);
		}
		
		//Rocks
		if(Rocks != null)
		{
			Rocks.renderer.material.color = RocksStartColor + (RocksStartColor * randomOffset * RocksColorVolume);
		}
		
	}
}
