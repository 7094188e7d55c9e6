namespace mySystem.surface
{
	// Extra settings of a touch area, chained: TouchOption.create().margin(l, t, r, b).
	public class TouchOption
	{
		/// <summary>A finger sliding onto this area while down takes it up (a pad's direction keys).</summary>
		public const int FLAG_THROUGH = 0x01;
		/// <summary>Hit before every other area.</summary>
		public const int FLAG_TOP_PRIORITY = 0x02;
		/// <summary>Hit before the plain areas.</summary>
		public const int FLAG_MAX_PRIORITY = 0x04;
		/// <summary>Hit only where no other area is (a tap anywhere).</summary>
		public const int FLAG_MIN_PRIORITY = 0x08;
		/// <summary>The area may reach past the surface's edges.</summary>
		public const int FLAG_CANCEL_SCREEN_LIMIT = 0x10;
		/// <summary>A list row: its range is shown as a marker line when ranges are shown.</summary>
		public const int FLAG_MARKER = 0x20;
		/// <summary>A button: its range is shown as a filled rectangle when ranges are shown.</summary>
		public const int FLAG_TOUCH_F_RECT = 0x40;

		/// <summary>Extra pixels that still count as inside: left, top, right, bottom.</summary>
		public int[] margin_ = new int[4];

		public int flag_;
		/// <summary>More values set by a touch on the area, after its own.</summary>
		public int[] extendValues_;
		/// <summary>A scroll bar: maximum, page size (and a spare value); see GameView.</summary>
		public int[] scroll_;
		/// <summary>Dragging: the moves across / down that are passed on; for a slider also its
		/// range x, y, w, h (surface units) and its steps across and down.</summary>
		public bool dragX_;
		public bool dragY_;
		public int[] dragRange_;
		public int dragStepsX_;
		public int dragStepsY_;

		public static TouchOption create()
		{
			return new TouchOption();
		}

		public static TouchOption create(int flag)
		{
			return new TouchOption().flag(flag);
		}

		/// <summary>A scroll bar's values: maximum, page size.</summary>
		public static TouchOption create(int[] scroll)
		{
			TouchOption o = new TouchOption();
			o.scroll_ = scroll;
			return o;
		}

		/// <summary>An area that follows the finger, across (stepsX != 0) and down (stepsY != 0).</summary>
		public static TouchOption drag(int across, int down)
		{
			TouchOption o = new TouchOption();
			o.dragX_ = across != 0;
			o.dragY_ = down != 0;
			return o;
		}

		/// <summary>
		/// A slider over x, y, w, h: the finger's place in it gives a step 0..stepsX-1 across (or
		/// 0..stepsY-1 down), set as the area's value.
		/// </summary>
		public static TouchOption drag(int x, int y, int w, int h, int stepsX, int stepsY)
		{
			TouchOption o = new TouchOption();
			o.dragX_ = stepsX != 0;
			o.dragY_ = stepsY != 0;
			o.dragRange_ = new int[] { x, y, w, h };
			o.dragStepsX_ = stepsX;
			o.dragStepsY_ = stepsY;
			return o;
		}

		public TouchOption margin(int left, int top, int right, int bottom)
		{
			margin_[0] = left;
			margin_[1] = top;
			margin_[2] = right;
			margin_[3] = bottom;
			return this;
		}

		public TouchOption flag(int f)
		{
			flag_ |= f;
			return this;
		}

		public TouchOption extendValues(params int[] values)
		{
			extendValues_ = values;
			return this;
		}
	}
}
