using System;

namespace mySystem.io
{
	// Growable byte buffer that hands out slices, so a large payload can be sent in chunks.
	public class ByteListOutputStream : ByteArrayOutputStream
	{
		public byte[] toByteArray(int pos, int len)
		{
			byte[] ret = new byte[len];
			buf_.CopyTo(pos, ret, 0, len);
			return ret;
		}
	}
}
