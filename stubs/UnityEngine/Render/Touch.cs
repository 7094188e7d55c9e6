// Part of the Unity engine stand-in: UnityEngine.Touch and TouchPhase.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// One finger on the screen, as Input reports it (positions in pixels, y up from the bottom).
	public struct Touch
	{
		public Vector2 position { get; set; }

		// How far the finger moved since the last frame.
		public Vector2 deltaPosition { get; set; }

		public TouchPhase phase { get; set; }

		public int fingerId { get; set; }

		public int tapCount { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}
}
