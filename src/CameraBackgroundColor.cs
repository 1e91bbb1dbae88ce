/*
 * Sets this object's camera background color once at Start from the exact scene name; the final
 * level reuses the city color, and any other scene keeps the camera's own color.
 */
using UnityEngine;

public class CameraBackgroundColor : MonoBehaviour {

	public Color ForestColor;
	public Color DesertColor;
	public Color CityColor;
	
	void Start () {
		Camera camera = (Camera)GetComponent(typeof(Camera));
		
		if (Application.loadedLevelName == "CollectionLevel_Forest") {
			camera.backgroundColor = ForestColor;
		} else if (Application.loadedLevelName == "CollectionLevel_Desert") {
			camera.backgroundColor = DesertColor;
		} else if (Application.loadedLevelName == "CollectionLevel_City") {
			camera.backgroundColor = CityColor;
		}
		else if (Application.loadedLevelName == "CollectionLevel_FinalLevel") {
			camera.backgroundColor = CityColor;
		}
	}
}
