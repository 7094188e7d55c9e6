using System.IO;

namespace mySystem.io
{
	// Java-style reader of big-endian numbers from a ByteArrayInputStream. Reading past the end
	// throws EndOfStreamException, as Java's EOFException.
	public class DataInputStream
	{
		private ByteArrayInputStream in_;

		public DataInputStream(ByteArrayInputStream input)
		{
			in_ = input;
		}

		/// <summary>Reads up to b.Length bytes; returns the count, or -1 at the end.</summary>
		public int read(byte[] b)
		{
			return in_.read(b, 0, b.Length);
		}

		public void readFully(byte[] b)
		{
			int pos = 0;
			while (pos < b.Length)
			{
				int r = in_.read(b, pos, b.Length - pos);
				if (r <= 0)
				{
					throw new EndOfStreamException();
				}
				pos += r;
			}
		}

		public int readInt()
		{
			int v = 0;
			for (int i = 0; i < 4; i++)
			{
				int b = in_.read();
				if (b < 0)
				{
					throw new EndOfStreamException();
				}
				v = (v << 8) | b;
			}
			return v;
		}

		public long readLong()
		{
			long hi = readInt();
			return (hi << 32) | (uint)readInt();
		}

		public void close()
		{
			in_.close();
		}
	}
}
