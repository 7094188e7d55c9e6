// Part of the Unity engine stand-in: UnityEngine.ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Makes no particles: keeps whether it is emitting and at what rate. It plays from the start, as a
	// Unity particle system does with its default "play on awake".
	public class ParticleSystem : Component
	{
		bool playing_ = true;

		public bool isPlaying { get { return playing_; } }

		// Particles made per second.
		public float emissionRate { get; set; } = 10f;

		public void Play() { playing_ = true; }

		public void Stop() { playing_ = false; }
	}
}
