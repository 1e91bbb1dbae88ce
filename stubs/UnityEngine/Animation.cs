// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip and WrapMode (Unity is not on
// these machines). Nothing moves: an Animation "plays" a clip for its length in game time. A
// playing state's `time` goes on by the frame time times its `speed`; a clip that does not loop
// stops at its length. A clip asked for by a name nobody added is blank, length 0, so it is over
// as soon as it starts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		float seconds;
		public WrapMode wrapMode;

		internal AnimationClip(string name, float length, WrapMode wrapMode)
		{
			objectName = name;
			seconds = length;
			this.wrapMode = wrapMode;
		}

		/// <summary>How long the clip plays at speed 1, in seconds.</summary>
		public float length { get { return seconds; } }
	}

	/// <summary>One clip on one Animation, with its own play head.</summary>
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public int layer;
		public WrapMode wrapMode;
		float playSpeed = 1f;
		// The play head: `position` seconds into the clip at game time `mark`, moving on at `speed`
		// while playing.
		bool playing;
		float position, mark;

		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
			wrapMode = clip.wrapMode;
		}

		bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

		/// <summary>Brings the play head up to the present; a clip that does not loop stops at its length.</summary>
		void Advance()
		{
			if (!playing)
				return;
			position += (Time.time - mark) * playSpeed;
			mark = Time.time;
			if (length <= 0f || !Loops && position >= length)
			{
				position = Math.Max(0f, Math.Min(position, length));
				playing = false;
			}
		}

		public float length { get { return clip.length; } }

		public float speed
		{
			get { return playSpeed; }
			set
			{
				Advance();
				playSpeed = value;
			}
		}

		/// <summary>Seconds into the clip; a looping clip's time keeps growing past its length.</summary>
		public float time
		{
			get
			{
				Advance();
				return position;
			}
			set
			{
				Advance();
				position = value;
			}
		}

		public bool enabled
		{
			get
			{
				Advance();
				return playing;
			}
			set
			{
				if (value)
					Start(false);
				else
				{
					Advance();
					playing = false;
				}
			}
		}

		/// <summary>Plays on from where it is; from the start if it was over or `rewind` is asked.</summary>
		internal void Start(bool rewind)
		{
			Advance();
			if (rewind || !playing && position >= length)
				position = 0f;
			mark = Time.time;
			playing = true;
			Advance();
		}

		internal void Stop()
		{
			playing = false;
			position = 0f;
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();
		[NonSerialized] List<AnimationState> states;

		/// <summary>The states, made afresh from the clips for each copy of the object.</summary>
		List<AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new List<AnimationState>();
					for (int i = 0; i < clips.Count; i++)
						states.Add(new AnimationState(clipNames[i], clips[i]));
				}
				return states;
			}
		}

		AnimationState Find(string name) { return States.Find(s => s.name == name); }

		/// <summary>The state of that name; one nobody added is made with a blank clip of length 0.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null)
				{
					AddClip(new AnimationClip(name, 0f, WrapMode.Default), name);
					s = Find(name);
				}
				return s;
			}
		}

		public void AddClip(AnimationClip newClip, string newName)
		{
			AnimationState old = Find(newName);
			if (old != null)
			{
				int i = clipNames.IndexOf(newName);
				clips.RemoveAt(i);
				clipNames.RemoveAt(i);
				States.Remove(old);
			}
			clips.Add(newClip);
			clipNames.Add(newName);
			States.Add(new AnimationState(newName, newClip));
		}

		public bool isPlaying { get { return States.Exists(s => s.enabled); } }
		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		/// <summary>Plays the named state; the others on its layer stop.</summary>
		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach (AnimationState other in States)
				if (other != s && other.layer == s.layer && other.enabled)
					other.Stop();
			s.Start(false);
			return true;
		}

		/// <summary>As Play: the fade itself is not rebuilt, the named state takes over at once.</summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }

		/// <summary>Stops and rewinds every state.</summary>
		public void Stop()
		{
			foreach (AnimationState s in States)
				s.Stop();
		}
	}

	public static partial class Host
	{
		/// <summary>Host side: an animation clip of the given length in seconds, as an imported one would be; add it with Animation.AddClip.</summary>
		public static AnimationClip MakeAnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Default)
		{
			return new AnimationClip(name, length, wrapMode);
		}
	}
}
