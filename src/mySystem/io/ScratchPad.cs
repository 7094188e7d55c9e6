using System.IO;

namespace mySystem.io
{
	// DoCoMo scratch pad: fixed numbered areas of bytes. Only used when Config.APPLI_TYPE is
	// APPLITYPE_DOCOMO; each area is a file ScratchPad/<n>.sp under persistentDataPath.
	public class ScratchPad
	{
		private static string file(int sp)
		{
			string dir = Path.Combine(UnityEngine.Application.persistentDataPath, "ScratchPad");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, sp + ".sp");
		}

		/// <summary>Size of area sp in bytes, 0 when nothing was written.</summary>
		public static int getSPSize(int sp)
		{
			FileInfo f = new FileInfo(file(sp));
			return f.Exists ? (int)f.Length : 0;
		}

		/// <summary>Throws when the area holds fewer than pos + len bytes.</summary>
		public static byte[] readByteArray(int sp, int pos, int len)
		{
			byte[] all = File.Exists(file(sp)) ? File.ReadAllBytes(file(sp)) : new byte[0];
			byte[] ret = new byte[len];
			System.Array.Copy(all, pos, ret, 0, len);
			return ret;
		}

		public static void writeByteArray(int sp, int pos, byte[] data)
		{
			byte[] all = File.Exists(file(sp)) ? File.ReadAllBytes(file(sp)) : new byte[0];
			if (all.Length < pos + data.Length)
			{
				System.Array.Resize(ref all, pos + data.Length);
			}
			System.Array.Copy(data, 0, all, pos, data.Length);
			File.WriteAllBytes(file(sp), all);
		}
	}
}
