using System;
using System.Collections.Generic;

namespace mySystem.io
{
	// Growable byte buffer that hands out slices, so a large payload can be sent in chunks.
	public class ByteListOutputStream
	{
		private List<byte> buf_ = new List<byte>();

		public void write(int b)
		{
			buf_.Add((byte)b);
		}

		public void write(byte[] data)
		{
			buf_.AddRange(data);
		}

		public int size()
		{
			return buf_.Count;
		}

		public byte[] toByteArray(int pos, int len)
		{
			byte[] ret = new byte[len];
			buf_.CopyTo(pos, ret, 0, len);
			return ret;
		}
	}
}
