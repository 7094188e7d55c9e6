namespace mySystem.io
{
	// Java-style reader over a byte array: read() gives the next byte 0-255, or -1 at the end.
	public class ByteArrayInputStream
	{
		private byte[] buf_;
		private int pos_;

		public ByteArrayInputStream(byte[] buf)
		{
			buf_ = buf;
		}

		public int read()
		{
			if (pos_ >= buf_.Length)
			{
				return -1;
			}
			return buf_[pos_++];
		}

		/// <summary>Copies up to len bytes; returns the count, or -1 at the end.</summary>
		public int read(byte[] b, int off, int len)
		{
			if (pos_ >= buf_.Length)
			{
				return -1;
			}
			if (len > buf_.Length - pos_)
			{
				len = buf_.Length - pos_;
			}
			System.Array.Copy(buf_, pos_, b, off, len);
			pos_ += len;
			return len;
		}

		public long skip(long n)
		{
			if (n > buf_.Length - pos_)
			{
				n = buf_.Length - pos_;
			}
			pos_ += (int)n;
			return n;
		}

		public void close()
		{
		}
	}
}
