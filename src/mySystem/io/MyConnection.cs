using System.Text;

namespace mySystem.io
{
	// Save-data (de)serialisers. Every *ToSp has a *FromSp reading back the same bytes: ints and
	// longs big-endian; a string or array is its length (-1 for null) followed by its items, a
	// string's items being its UTF-8 bytes.
	public class MyConnection
	{
		/// <summary>Sends data to url (POST when post is set) and returns the reply: Http.connect.</summary>
		public static byte[] connect(string url, byte[] data, bool post)
		{
			return Http.connect(url, data, post);
		}

		public static void writeIntToSp(DataOutputStream output, int v)
		{
			output.writeInt(v);
		}

		public static int readIntFromSp(DataInputStream input)
		{
			return input.readInt();
		}

		public static void writeLongToSp(DataOutputStream output, long v)
		{
			output.writeLong(v);
		}

		public static long readLongFromSp(DataInputStream input)
		{
			return input.readLong();
		}

		public static void writeStringToSp(DataOutputStream output, string s)
		{
			if (s == null)
			{
				output.writeInt(-1);
				return;
			}
			byte[] data = Encoding.UTF8.GetBytes(s);
			output.writeInt(data.Length);
			output.write(data);
		}

		public static string readStringToSp(DataInputStream input)
		{
			int len = input.readInt();
			if (len < 0)
			{
				return null;
			}
			byte[] data = new byte[len];
			input.readFully(data);
			return Encoding.UTF8.GetString(data);
		}

		public static void writeIntArrayToSp(DataOutputStream output, int[] a)
		{
			if (a == null)
			{
				output.writeInt(-1);
				return;
			}
			output.writeInt(a.Length);
			for (int i = 0; i < a.Length; i++)
			{
				output.writeInt(a[i]);
			}
		}

		public static int[] readIntArrayFromSp(DataInputStream input)
		{
			int len = input.readInt();
			if (len < 0)
			{
				return null;
			}
			int[] a = new int[len];
			for (int i = 0; i < len; i++)
			{
				a[i] = input.readInt();
			}
			return a;
		}

		public static void writeStringArrayToSp(DataOutputStream output, string[] a)
		{
			if (a == null)
			{
				output.writeInt(-1);
				return;
			}
			output.writeInt(a.Length);
			for (int i = 0; i < a.Length; i++)
			{
				writeStringToSp(output, a[i]);
			}
		}

		public static string[] readStringArrayFromSp(DataInputStream input)
		{
			int len = input.readInt();
			if (len < 0)
			{
				return null;
			}
			string[] a = new string[len];
			for (int i = 0; i < len; i++)
			{
				a[i] = readStringToSp(input);
			}
			return a;
		}

		// Closing may follow a failed write or read; a null stream is passed over.
		public static void streamSafeClose(DataOutputStream s)
		{
			if (s != null) { s.close(); }
		}

		public static void streamSafeClose(DataInputStream s)
		{
			if (s != null) { s.close(); }
		}

		public static void streamSafeClose(ByteArrayOutputStream s)
		{
			if (s != null) { s.close(); }
		}

		public static void streamSafeClose(ByteArrayInputStream s)
		{
			if (s != null) { s.close(); }
		}
	}
}
