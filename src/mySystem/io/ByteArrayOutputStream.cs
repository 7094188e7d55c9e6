using System.Collections.Generic;

namespace mySystem.io
{
	// Java-style growable byte buffer: write() keeps the low 8 bits of an int.
	public class ByteArrayOutputStream
	{
		protected List<byte> buf_ = new List<byte>();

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

		public byte[] toByteArray()
		{
			return buf_.ToArray();
		}

		public void close()
		{
		}
	}
}
