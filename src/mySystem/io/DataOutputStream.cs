/*
 * Each int becomes four bytes, high first, and each long its high int then its low, which
 * DataInputStream reads back.
 */
namespace mySystem.io
{
	// Java-style writer of big-endian numbers into a ByteArrayOutputStream.
	public class DataOutputStream
	{
		private ByteArrayOutputStream out_;

		public DataOutputStream(ByteArrayOutputStream output)
		{
			out_ = output;
		}

		public void write(byte[] data)
		{
			out_.write(data);
		}

		public void writeInt(int v)
		{
			// For example, 0x01020304 gives the bytes 1, 2, 3, 4.
			out_.write(v >> 24);
			out_.write(v >> 16);
			out_.write(v >> 8);
			out_.write(v);
		}

		public void writeLong(long v)
		{
			writeInt((int)(v >> 32));
			writeInt((int)v);
		}

		public void close()
		{
			out_.close();
		}
	}
}
