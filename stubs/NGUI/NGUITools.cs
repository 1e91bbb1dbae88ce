// Stand-in for the NGUI asset's helpers (NGUITools, NGUIMath): activating objects, finding a
// component up the hierarchy, playing an interface sound on one kept "NGUI Audio" source, and the
// world bounds of the widgets under a transform.
using UnityEngine;

public static class NGUITools
{
	static AudioSource source;

	/// <summary>Plays the clip on the one interface source and returns it; null for no clip.</summary>
	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null)
			return null;
		if (source == null)
		{
			GameObject go = new GameObject("NGUI Audio");
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		return source;
	}

	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

	/// <summary>Activates or deactivates each child of the object, not the object itself.</summary>
	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform)
			child.gameObject.SetActive(state);
	}

	/// <summary>The component on the object or the nearest parent that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null)
				return found;
		}
		return null;
	}
}

public static class NGUIMath
{
	/// <summary>World-space bounds around the corners of the active widgets on the transform and below; a point at the transform when there are none.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform t)
	{
		UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Vector3 min = t.position, max = t.position;
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled)
				continue;
			foreach (Vector3 c in w.worldCorners)
			{
				min = any ? Vector3.Min(min, c) : c;
				max = any ? Vector3.Max(max, c) : c;
				any = true;
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
