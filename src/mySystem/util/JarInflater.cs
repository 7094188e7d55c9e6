using System.IO;
using System.IO.Compression;

namespace mySystem.util
{
	// Reads the packed resource archive (system.dat). Format: a plain zip archive (read through
	// System.IO.Compression), entries named by file name, e.g. "pad_cursor.png".
	public class JarInflater
	{
		private ZipArchive zip_;

		public JarInflater(byte[] data)
		{
			zip_ = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
		}

		/// <summary>The entry's size in bytes, or -1 when the archive has no such entry.</summary>
		public int getSize(string name)
		{
			ZipArchiveEntry e = zip_.GetEntry(name);
			return e == null ? -1 : (int)e.Length;
		}

		/// <summary>The entry's bytes, or null when the archive has no such entry.</summary>
		public byte[] getData(string name)
		{
			ZipArchiveEntry e = zip_.GetEntry(name);
			if (e == null)
			{
				return null;
			}
			using (Stream s = e.Open())
			{
				MemoryStream ms = new MemoryStream();
				s.CopyTo(ms);
				return ms.ToArray();
			}
		}

		public void close()
		{
			if (zip_ != null)
			{
				zip_.Dispose();
				zip_ = null;
			}
		}
	}
}
