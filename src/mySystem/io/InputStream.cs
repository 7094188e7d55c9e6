using System.IO;

namespace mySystem.io
{
	// Java-style input stream over a .NET stream. reader_ is public: Image.load sizes its buffer by
	// reader_.BaseStream.Length.
	public class InputStream
	{
		public BinaryReader reader_;

		/// <summary>Fills b as far as the stream goes; returns the count, or -1 at the end.</summary>
		public int read(byte[] b)
		{
			int pos = 0;
			while (pos < b.Length)
			{
				int n = reader_.Read(b, pos, b.Length - pos);
				if (n <= 0)
				{
					break;
				}
				pos += n;
			}
			return (pos == 0 && b.Length > 0) ? -1 : pos;
		}
	}
}
