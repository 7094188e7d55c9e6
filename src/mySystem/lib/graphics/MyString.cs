using mySystem.ui;

namespace mySystem.lib.graphics
{
	// A block of text lines shown a page at a time, typed out a few characters per process() call.
	// lineHeight: pixels from one line to the next (0: the font's height). pageLines: lines on a
	// page. speed: characters added per process() (0: the whole page at once). The help pages
	// build one with (lines, 16, 7, 0) and process(true, true, false) it once; the steward's
	// balloon uses (lines, 0, 1, 1), one line typed a character a frame.
	public class MyString
	{
		private string[] lines_;
		private int lineHeight_;
		private int pageLines_;
		private int speed_;

		private int page_;
		// Characters of the current page shown so far.
		private int shown_;

		public MyString(string[] lines, int lineHeight, int pageLines, int speed)
		{
			lines_ = lines ?? new string[0];
			lineHeight_ = lineHeight;
			pageLines_ = pageLines < 1 ? 1 : pageLines;
			speed_ = speed;
		}

		private int pageFirst()
		{
			return page_ * pageLines_;
		}

		private int pageEnd()
		{
			int end = pageFirst() + pageLines_;
			return end < lines_.Length ? end : lines_.Length;
		}

		private int pageLength()
		{
			int n = 0;
			for (int i = pageFirst(); i < pageEnd(); i++)
			{
				n += lines_[i].Length;
			}
			return n;
		}

		/// <summary>
		/// One step. run: type out speed more characters. skip: show the whole page now. next: once
		/// the page is all shown, go on to the next one. True when the last page is all shown.
		/// </summary>
		public bool process(bool run, bool skip, bool next)
		{
			int len = pageLength();
			if (next && shown_ >= len && pageEnd() < lines_.Length)
			{
				page_++;
				shown_ = 0;
				len = pageLength();
			}
			if (skip || (run && speed_ <= 0))
			{
				shown_ = len;
			}
			else if (run)
			{
				shown_ = shown_ + speed_ < len ? shown_ + speed_ : len;
			}
			return shown_ >= len && pageEnd() >= lines_.Length;
		}

		/// <summary>Draws what is shown of the page, its first line's top left at x,y (moved by the canvas's offset, like its draws).</summary>
		public void drawString(Graphics g, int x, int y)
		{
			x += MyCanvas.drawOffsetPos_x;
			y += MyCanvas.drawOffsetPos_y;
			int pitch = lineHeight_ > 0 ? lineHeight_ : g.getFont().getHeight();
			int left = shown_;
			for (int i = pageFirst(); i < pageEnd() && left > 0; i++)
			{
				string line = lines_[i];
				g.drawString(left < line.Length ? line.Substring(0, left) : line, x, y);
				left -= line.Length;
				y += pitch;
			}
		}
	}
}
