namespace mySystem.graph
{
	// Value curves over frames.
	public class Graph
	{
		/// <summary>
		/// from until frame start, to from frame end on, and between them an ease-out (quadratic:
		/// fast first, slowing into to). E.g. easing(255, 0, 50, 65, 80) is 63.
		/// </summary>
		public static int easing(int from, int to, int start, int frame, int end)
		{
			if (frame <= start)
			{
				return from;
			}
			if (frame >= end)
			{
				return to;
			}
			long left = end - frame;
			long len = end - start;
			return to + (int)((from - to) * left * left / (len * len));
		}
	}
}
