using UnityEngine;

/// <summary>
/// Colour and layer helpers for scene objects.
/// </summary>
public static class GameObjectExtensions {
	
	/// <summary>
	/// The same colour with alpha 0.
	/// </summary>
	public static Color Transparent(this Color color) {
		return new Color(color.r, color.g, color.b, 0f);
	}
	
	/// <summary>
	/// The same colour with alpha 1.
	/// </summary>
	public static Color Opaque(this Color color) {
		return new Color(color.r, color.g, color.b, 1f);
	}
	
	/// <summary>
	/// True if the object's layer is one of the mask's layers.
	/// </summary>
	public static bool IsInLayerMask(this GameObject go, LayerMask mask) {
		return (mask.value & (1 << go.layer)) != 0;
	}
}
