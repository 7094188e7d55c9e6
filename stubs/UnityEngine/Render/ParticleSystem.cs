// Part of the Unity engine stand-in: UnityEngine.ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Makes no particles: keeps the rate it emits at. With nothing drawn, Play and Stop have no
	// particles to start or stop.
	public class ParticleSystem : Component
	{
		// Particles made per second.
		public float emissionRate { get; set; } = 10f;

		public void Play() { }

		public void Stop() { }
	}
}
