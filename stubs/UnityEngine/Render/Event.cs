// Part of the Unity engine stand-in: UnityEngine.Event and EventType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The GUI event being handled. The host runs one OnGUI pass a frame, the one that draws, so the
	// current event is always a Repaint; clicks are read from Input by the controls themselves.
	public class Event
	{
		static readonly Event current_ = new Event();

		readonly EventType type_ = EventType.Repaint;

		public EventType type { get { return type_; } }

		public static Event current { get { return current_; } }
	}

	public enum EventType
	{
		Repaint = 7,
	}
}
