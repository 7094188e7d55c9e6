using System.IO;

namespace mySystem.io
{
	// Byte and block helpers for the save container. A length prefix is a big-endian int, as
	// Java's DataOutputStream writes it.
	public class StreamUtil
	{
		public static void writeByte(ByteListOutputStream os, byte b)
		{
			os.write(b);
		}

		/// <summary>With size set, the length goes first so read(is, true) gets the block back.</summary>
		public static void write(ByteListOutputStream os, byte[] data, bool size)
		{
			if (size)
			{
				int n = data.Length;
				os.write(n >> 24);
				os.write(n >> 16);
				os.write(n >> 8);
				os.write(n);
			}
			os.write(data);
		}

		/// <summary>Throws EndOfStreamException past the end.</summary>
		public static byte readByte(ByteArrayInputStream input)
		{
			int b = input.read();
			if (b < 0)
			{
				throw new EndOfStreamException();
			}
			return (byte)b;
		}

		/// <summary>
		/// With size set, reads a length-prefixed block; otherwise everything left.
		/// </summary>
		public static byte[] read(ByteArrayInputStream input, bool size)
		{
			if (size)
			{
				int n = (readByte(input) << 24) | (readByte(input) << 16) | (readByte(input) << 8) | readByte(input);
				byte[] data = new byte[n];
				int pos = 0;
				while (pos < n)
				{
					int r = input.read(data, pos, n - pos);
					if (r <= 0)
					{
						throw new EndOfStreamException();
					}
					pos += r;
				}
				return data;
			}
			MemoryStream ms = new MemoryStream();
			byte[] buf = new byte[4096];
			int len;
			while ((len = input.read(buf, 0, buf.Length)) > 0)
			{
				ms.Write(buf, 0, len);
			}
			return ms.ToArray();
		}
	}
}
