// Part of the Unity engine stand-in: UnityEngine.AudioClip and UnityEngine.AudioSource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A sound: only its name and length, since no sound is played.
	public class AudioClip : Object
	{
		readonly float length_;

		// For Resources.Load: the clip's name and its length in seconds.
		public AudioClip(string name, float length)
		{
			this.name = name;
			length_ = length < 0f ? 0f : length;
		}

		public float length { get { return length_; } }
	}

	// Plays nothing but keeps the play state on the game clock (Time.time): a clip that is not looped
	// stops playing once its length has passed, and time then stays at the clip's length until the
	// source is played or stopped again.
	public class AudioSource : Behaviour
	{
		AudioClip clip_;
		bool playing_;
		float start_;            // Time.time at which the clip's position 0 was (or would have been)
		float seek_;             // position while not playing
		float oneShotEnd_ = float.NegativeInfinity;   // when the last PlayOneShot sound ends
		float volume_ = 1f;

		public AudioClip clip
		{
			get { return clip_; }
			set
			{
				if (ReferenceEquals(clip_, value)) return;
				// Changing the clip stops what the source was playing, as in Unity.
				clip_ = value;
				playing_ = false;
				seek_ = 0f;
			}
		}

		public bool loop { get; set; }

		public float volume
		{
			get { return volume_; }
			set { volume_ = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}

		float Length { get { return clip_ == null ? 0f : clip_.length; } }

		bool ClipPlaying
		{
			get { return playing_ && clip_ != null && (loop ? Length > 0f : Time.time - start_ < Length); }
		}

		public bool isPlaying { get { return ClipPlaying || Time.time < oneShotEnd_; } }

		// The play position in seconds.
		public float time
		{
			get
			{
				if (!playing_ || clip_ == null) return seek_;
				float t = Time.time - start_;
				float len = Length;
				if (loop) return len > 0f ? t % len : 0f;
				return t < len ? t : len;
			}
			set
			{
				float len = Length;
				float t = value < 0f ? 0f : (value > len ? len : value);
				if (playing_) start_ = Time.time - t;
				else seek_ = t;
			}
		}

		// Plays the clip from the position set while stopped, or from the start once it has finished.
		public void Play()
		{
			if (clip_ == null) return;
			float from = playing_ || seek_ >= Length ? 0f : seek_;
			start_ = Time.time - from;
			playing_ = true;
			seek_ = 0f;
		}

		// Plays a sound over the clip; it does not change clip or time, and counts for isPlaying.
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
			{
				Debug.LogWarning("PlayOneShot was called with a null AudioClip");
				return;
			}
			float end = Time.time + clip.length;
			if (end > oneShotEnd_) oneShotEnd_ = end;
		}

		// Stops the clip and the one-shot sounds, and rewinds.
		public void Stop()
		{
			playing_ = false;
			seek_ = 0f;
			oneShotEnd_ = float.NegativeInfinity;
		}
	}
}
