// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener (Unity is not on these
// machines). No sound is made: a clip is a name and a length, and a source "plays" it in game
// time, so `isPlaying` holds until the clip's length has passed (scaled by `pitch`), or for as
// long as it plays on when it loops.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float seconds;

		internal AudioClip(string name, float length)
		{
			objectName = name;
			seconds = length;
		}

		/// <summary>How long the clip plays, in seconds.</summary>
		public float length { get { return seconds; } }
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float minDistance = 1f;
		float speed = 1f;

		// The play head: `position` seconds into the clip at game time `mark`, moving on at `pitch`
		// while playing.
		[NonSerialized] bool playing;
		[NonSerialized] float position, mark;

		float Elapsed() { return playing ? position + (Time.time - mark) * speed : position; }

		void Fold()
		{
			position = Elapsed();
			mark = Time.time;
		}

		/// <summary>Playing speed: 2 plays the clip in half the time.</summary>
		public float pitch
		{
			get { return speed; }
			set
			{
				Fold();
				speed = value;
			}
		}

		/// <summary>Plays the clip from the start.</summary>
		public void Play()
		{
			if (clip == null)
			{
				Debug.LogWarning("AudioSource " + name + " has no clip to play");
				return;
			}
			position = 0f;
			mark = Time.time;
			playing = true;
		}

		/// <summary>True while the clip has not run its length and the source is enabled on an active object.</summary>
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && (clip == null || Elapsed() >= clip.length))
				{
					playing = false;
					position = 0f;
				}
				bool sounding = playing && clip != null && clip.length > 0f;
				return sounding && enabled && gameObject != null && gameObject.activeInHierarchy;
			}
		}
	}

	public static partial class Host
	{
		/// <summary>Host side: a sound clip of the given length in seconds, as an imported sound file would be.</summary>
		public static AudioClip MakeAudioClip(string name, float length) { return new AudioClip(name, length); }
	}
}
