/*
 * Plays UI sounds through NGUITools and positional scene sounds on throwaway objects, scaling each
 * requested volume by a shared static category level.
 */
using UnityEngine;

// Custom PlayClipAt.
public static class msAudio 
{
	/// <summary>
	/// Category multipliers applied to each requested volume, for example 0.8 * 0.5 = 0.4 for a UI
	/// sound.
	/// </summary>
	public static float UISoundVolume = 0.5f;
	public static float SceneSoundVolume = 1.0f;

	public static AudioSource PlayUISound (AudioClip clip) 
	{
		return NGUITools.PlaySound(clip, UISoundVolume);
	}

	public static AudioSource PlayUISound (AudioClip clip, float volume) 
	{
		return NGUITools.PlaySound(clip, volume * UISoundVolume);
	}

	public static AudioSource PlayUISound (AudioClip clip, float volume, float pitch) 
	{
		return NGUITools.PlaySound(clip, volume * UISoundVolume, pitch);
	}

	public static AudioSource PlaySceneSound(AudioClip clip, Vector3 position) 
	{
		return PlayClipAt(clip, position, SceneSoundVolume);
	}
	
	public static AudioSource PlaySceneSound(AudioClip clip, Vector3 position, float volume) 
	{
		return PlayClipAt(clip, position, volume * SceneSoundVolume);
	}

	public static AudioSource PlayClipAt (AudioClip clip, Vector3 pos, float volume) 
	{
		// Each call makes its own object, so overlapping sounds don't cut each other off.
		GameObject tempGO = new GameObject("TempAudio");
		tempGO.transform.position = pos;
		AudioSource aSource = tempGO.AddComponent<AudioSource>();
		aSource.clip = clip;
		aSource.volume = volume;
		aSource.minDistance = 5f;
        aSource.Play ();
		// Destroyed after one clip length, and the returned source goes with it.
		Object.Destroy (tempGO, clip.length);
		return aSource;
    }
}
