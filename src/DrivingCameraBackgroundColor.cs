/*
 * At start, picks a background color for the camera on this object from the loaded scene's name
 * and applies it. UpdateColor can be called again to apply CurrentColor after it is changed.
 */
using UnityEngine;

public class DrivingCameraBackgroundColor : MonoBehaviour {

	public Color ForestColor;
	public Color DesertColor;
	public Color CityColor;
	public Color CurrentColor;

	private Camera cam;

	void Start () {
		cam = camera;

		// For a scene name that matches none of these, CurrentColor keeps the value set in the
		// inspector.
		if( Application.loadedLevelName == "CollectionLevel_Forest" ) {
			CurrentColor = ForestColor;
		}
		else if( Application.loadedLevelName == "CollectionLevel_Desert" ) {
			CurrentColor = DesertColor;
		}
		else if( Application.loadedLevelName == "CollectionLevel_City" ) {
			CurrentColor = CityColor;
		}
		else if( Application.loadedLevelName == "CollectionLevel_FinalLevel" ) {
			CurrentColor = CityColor;
		}

		UpdateColor();
	}// Start()

	public void UpdateColor() {
		cam.backgroundColor = CurrentColor;
	}// UpdateColor()
}
