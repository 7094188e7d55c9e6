using System.Collections.Generic;
using mySystem.surface;

namespace appli.surface
{
	// The game's view. Here only its touch areas: a form registers them while it draws, and
	// they hold for that frame.
	public class GameView
	{
		/// <summary>One area: type, screen x, y, w, h (margins added), and the value it reports.</summary>
		public static List<int[]> touches_ = new List<int[]>();

		private static int frame_ = -1;

		/// <summary>
		/// Registers the rectangle x, y, w, h (in g's drawing coordinates, widened by opt's
		/// margins) as a touch area of the given type answering id. The list starts afresh each
		/// frame.
		/// </summary>
		public static void addTouch(mySystem.ui.Graphics g, int type, int x, int y, int w, int h, int id, TouchOption opt)
		{
			if (frame_ != UnityEngine.Time.frameCount)
			{
				frame_ = UnityEngine.Time.frameCount;
				touches_.Clear();
			}
			int[] m = (opt != null) ? opt.margin_ : new int[4];
			touches_.Add(new int[] { type, g.getOriginX() + x - m[0], g.getOriginY() + y - m[1], w + m[0] + m[2], h + m[1] + m[3], id });
		}
	}
}
