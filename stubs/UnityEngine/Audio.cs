// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener (Unity is not on these
// machines). No sound is made: a clip is a name and a length, and a source "plays" it in game
// time, so `isPlaying` holds until the clip's length has passed (scaled by `pitch`), or for as
// long as it plays on when it loops.
using System;
using System.Collections.Generic;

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
		// while playing and not paused.
		[NonSerialized] bool playing, paused;
		[NonSerialized] float position, mark;
		/// <summary>When each sound started by PlayOneShot ends, in game time.</summary>
		[NonSerialized] List<float> oneShotEnds = new List<float>();

		float Elapsed() { return playing && !paused ? position + (Time.time - mark) * speed : position; }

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

		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get
			{
				if (clip == null || clip.length <= 0f)
					return 0f;
				float t = Elapsed();
				return loop ? t % clip.length : Math.Min(t, clip.length);
			}
			set
			{
				position = value;
				mark = Time.time;
			}
		}

		/// <summary>Plays the clip from the start; after Pause, plays on from where it stopped.</summary>
		public void Play()
		{
			if (clip == null)
			{
				Debug.LogWarning("AudioSource " + name + " has no clip to play");
				return;
			}
			if (!paused)
				position = 0f;
			mark = Time.time;
			playing = true;
			paused = false;
		}

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
		/// <summary>Plays a clip over whatever this source plays, without making it the source's clip.</summary>
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot != null)
				oneShotEnds.Add(Time.time + oneShot.length / (speed > 0f ? speed : 1f));
		}

		public void Pause()
		{
			Fold();
			paused = true;
		}

		public void Stop()
		{
			playing = paused = false;
			position = 0f;
			oneShotEnds.Clear();
		}

		/// <summary>True while the clip (or a one-shot) has not run its length and the source is enabled on an active object.</summary>
		public bool isPlaying
		{
			get
			{
				if (playing && !paused && !loop && (clip == null || Elapsed() >= clip.length))
				{
					playing = false;
					position = 0f;
				}
				oneShotEnds.RemoveAll(end => end <= Time.time);
				bool sounding = playing && !paused && clip != null && clip.length > 0f || oneShotEnds.Count > 0;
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
