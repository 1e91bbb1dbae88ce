using UnityEngine;

/// <summary>
/// Fuel gauge script to rotate the gauge on the hud.
/// </summary>
[ExecuteInEditMode]
public class FuelGaugeScript : MonoBehaviour {
	public float minGaugeAngle = -65f;
	public float maxGaugeAngle = 65f;
	public float FuelLevel = 1f;
	private float lastFuelLevel = 1f;
	// Use this for initialization
	void Start () {
		// The gauge's grandparent is hidden outside driving levels.
		if (!Application.loadedLevelName.StartsWith("DrivingLevel"))
			transform.parent.parent.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// The needle is redrawn only when FuelLevel changes. A level of 0 maps to -65 degrees, 0.5
		// to 0 degrees and 1 to 65 degrees.
		if (lastFuelLevel != FuelLevel){
			float	gaugeAngle = Mathf.Lerp(minGaugeAngle, maxGaugeAngle, FuelLevel);
			transform.localRotation = Quaternion.Euler(0, 0, gaugeAngle);
			if (FuelLevel > 1f)
				FuelLevel = 1f;
			else if (FuelLevel < 0)
				FuelLevel = 0;
			lastFuelLevel = FuelLevel;
		}
	}
}
