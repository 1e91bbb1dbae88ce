/*
 * Draws a sphere gizmo at this object's position, solid or wireframe, whose radius can follow the
 * UI root's scale.
 */
using UnityEngine;

public class Widget : MonoBehaviour
{
	public Color WidgetColor = Color.yellow;
	public bool Solid = false;
	public float radius = 1.0f;
	
	public Space WidgetSpace = Space.World;
	public UIRoot uiRoot;

	void OnDrawGizmos() 
	{
		Gizmos.color = WidgetColor;

		float adj_radius = radius;

		if(WidgetSpace == Space.Self)
		{
			// Self space scales the radius by the root's x scale only.
			adj_radius *= uiRoot.transform.localScale.x;
		}

		if(Solid)
		{
			Gizmos.DrawSphere(transform.position, adj_radius);
		}
		else
		{
			Gizmos.DrawWireSphere (transform.position, adj_radius);
		}
	}
}
