namespace mySystem.surface
{
	// One touch area of a surface, registered while the surface draws and valid until the next
	// registration: id (what the area is, chosen by its owner), value (what a touch on it
	// reports), the rectangle in the surface's own units, and where its button was painted.
	public class TouchComponent
	{
		/// <summary>Pointer actions passed on for a dragged area (a map, a slider).</summary>
		public const int POINTER_DOWN = 0;
		public const int POINTER_UP = 1;
		public const int POINTER_DRAG = 2;
		public const int POINTER_CLICK = 3;
		public const int PINCH_VALUE_CHANGE = 4;

		public int id;
		public int value;
		public int x;
		public int y;
		public int w;
		public int h;
		public TouchOption option;
		/// <summary>Who registered the area and hears of its touches (a form); null for the surface itself.</summary>
		public TouchValueAccessor owner;
		/// <summary>Where the button was painted; int.MaxValue until setPaint is called.</summary>
		public int paintX = int.MaxValue;
		public int paintY = int.MaxValue;

		public TouchComponent(int id, int x, int y, int w, int h, int value, TouchOption option)
		{
			this.id = id;
			this.x = x;
			this.y = y;
			this.w = w;
			this.h = h;
			this.value = value;
			this.option = option;
		}

		public void setPaint(int x, int y)
		{
			paintX = x;
			paintY = y;
		}

		/// <summary>The area's identity across frames: id in the high 32 bits, value in the low.</summary>
		public long getKey()
		{
			return ((long)id << 32) | (uint)value;
		}

		/// <summary>The id held in a key made by getKey.</summary>
		public static int getId(long key)
		{
			return (int)(key >> 32);
		}

		public int getFlag()
		{
			return option != null ? option.flag_ : 0;
		}

		/// <summary>Hit order: top priority first, then max, the plain ones, min last.</summary>
		public int getPriority()
		{
			int f = getFlag();
			if ((f & TouchOption.FLAG_TOP_PRIORITY) != 0) return 3;
			if ((f & TouchOption.FLAG_MAX_PRIORITY) != 0) return 2;
			if ((f & TouchOption.FLAG_MIN_PRIORITY) != 0) return 0;
			return 1;
		}

		/// <summary>Whether x, y (surface units) lies inside, margins of the option included.</summary>
		public bool contains(int px, int py)
		{
			int[] m = option != null ? option.margin_ : null;
			int l = x - (m != null ? m[0] : 0);
			int t = y - (m != null ? m[1] : 0);
			int r = x + w + (m != null ? m[2] : 0);
			int b = y + h + (m != null ? m[3] : 0);
			return px >= l && px < r && py >= t && py < b;
		}
	}
}
