namespace mySystem.util
{
	// Byte encodings, big-endian like StreamUtil's length prefix.
	public class EncodeUtil
	{
		public static byte[] intToByteAry(int v)
		{
			return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		}
	}
}
