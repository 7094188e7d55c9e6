namespace mySystem.lib.counter
{
	// Frame counter: each count() is one frame, and every interval frames the counter passes once
	// (the pass count goes up) and its flag flips, which makes a blink.
	public class Counter
	{
		private int interval_;
		private int time_;
		private int passCount_;
		private bool flag_;

		public Counter(int interval)
		{
			interval_ = interval;
		}

		public void setInterval(int interval)
		{
			interval_ = interval;
		}

		/// <summary>One frame; true on the frame the counter passes.</summary>
		public bool count()
		{
			time_++;
			if (time_ < interval_)
			{
				return false;
			}
			time_ = 0;
			passCount_++;
			flag_ = !flag_;
			return true;
		}

		/// <summary>One frame, then the blink flag: interval frames on, interval frames off.</summary>
		public bool countType2()
		{
			count();
			return flag_;
		}

		public bool getFlag()
		{
			return flag_;
		}

		public int getPassCount()
		{
			return passCount_;
		}

		/// <summary>Once the pass count goes past max it starts again from 0, so it runs 0..max.</summary>
		public void autoResetPassCount(int max)
		{
			if (passCount_ > max)
			{
				passCount_ = 0;
			}
		}

		public void resetPassCount()
		{
			passCount_ = 0;
		}

		/// <summary>The next pass comes a full interval from now.</summary>
		public void resetNextTime()
		{
			time_ = 0;
		}

		public void reset()
		{
			time_ = 0;
			passCount_ = 0;
			flag_ = false;
		}
	}
}
