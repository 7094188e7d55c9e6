namespace mySystem.surface
{
	// Extra settings of a touch area, chained: TouchOption.create().margin(l, t, r, b).
	public class TouchOption
	{
		/// <summary>Extra pixels that still count as inside: left, top, right, bottom.</summary>
		public int[] margin_ = new int[4];

		public static TouchOption create()
		{
			return new TouchOption();
		}

		public TouchOption margin(int left, int top, int right, int bottom)
		{
			margin_[0] = left;
			margin_[1] = top;
			margin_[2] = right;
			margin_[3] = bottom;
			return this;
		}
	}
}
