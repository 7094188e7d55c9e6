namespace mySystem.surface
{
	// A touch on a component, sent to its surface (and by the game view to the top form). Two
	// naming sets name the same events: TYPE_PRESSED is TYPE_TOUCH_DOWN, and so on. x, y are in
	// the surface's units from its top left; dx, dy the move since the last event.
	public class TouchEvent
	{
		/// <summary>The finger went down on the component.</summary>
		public const int TYPE_PRESSED = 10;
		/// <summary>The finger came up on the component.</summary>
		public const int TYPE_RELEASED = 11;
		/// <summary>Down and up on the component, with no long tap between (sent after RELEASED).</summary>
		public const int TYPE_CLICKED = 12;
		/// <summary>Sent each frame while the finger stays on the component it went down on.</summary>
		public const int TYPE_TOUCH_KEEP = 13;
		/// <summary>The finger left the component while down; it gets no more events of this touch.</summary>
		public const int TYPE_DRAGGED_OUT = 14;
		/// <summary>The component went away (the screen changed) while the finger was on it.</summary>
		public const int TYPE_TOUCH_CANCEL = 15;
		/// <summary>The finger has stayed down on the component for LONG_TAP_MS; no click follows.</summary>
		public const int TYPE_TOUCH_LONG_TAP = 16;
		/// <summary>The finger moved while down on a component that drags.</summary>
		public const int TYPE_DRAGGED = 17;
		/// <summary>A second finger is down and the two moved apart or together (pinch).</summary>
		public const int TYPE_PINCH = 18;

		public const int TYPE_TOUCH_DOWN = TYPE_PRESSED;
		public const int TYPE_TOUCH_UP = TYPE_RELEASED;
		public const int TYPE_TOUCH_CLICK = TYPE_CLICKED;
		public const int TYPE_TOUCH_LEAVE = TYPE_DRAGGED_OUT;

		public const int LONG_TAP_MS = 1000;

		public int type;
		public TouchComponent component;
		public int x;
		public int y;
		public int dx;
		public int dy;
		/// <summary>Change of the distance between two fingers, in surface units.</summary>
		public int pinch;

		public TouchEvent(int type, TouchComponent component, int x, int y, int dx, int dy)
		{
			this.type = type;
			this.component = component;
			this.x = x;
			this.y = y;
			this.dx = dx;
			this.dy = dy;
		}
	}
}
