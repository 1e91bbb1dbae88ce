/*
 * Draws an editor gizmo grid that spans the 2D camera's orthographic view, with evenly spaced
 * lines placed in this object's local space.
 */
using UnityEngine;

public class VerticalDivisionsWidget : MonoBehaviour
{
	public Camera camera2D;
	public Color WidgetColor = Color.yellow;

	public int verticalDivisions = 6;
	public int horizontalDivisions = 6;

	void OnDrawGizmos() 
	{
		Gizmos.color = WidgetColor;

		// Half-extents, since orthographicSize is half the view height.
		float scene_height = camera2D.orthographicSize;
		float scene_width = camera2D.orthographicSize * camera2D.aspect;

		// The inclusive bound draws both edges: orthographicSize 5, aspect 1.6 and six divisions
		// give seven lines from x -8 to 8, 2.67 apart.
		for(int i = 0; i <= horizontalDivisions; i++)
		{
			float offset_width = i * (scene_width * 2.0f) / horizontalDivisions;
			Vector3 start = new Vector3(-scene_width + offset_width,  scene_height, 0);
			Vector3 end = new Vector3(-scene_width + offset_width, -scene_height , 0);

			Gizmos.DrawLine(transform.TransformPoint (start), transform.TransformPoint (end));
		}

		for(int i = 0; i <= verticalDivisions; i++)
		{
			float offset_height = i * (scene_height * 2.0f) / verticalDivisions;
			Vector3 start = new Vector3(-scene_width,  -scene_height + offset_height, 0);
			Vector3 end = new Vector3(scene_width, -scene_height + offset_height, 0);
			
			Gizmos.DrawLine(transform.TransformPoint (start), transform.TransformPoint (end));
		}
	}
}
