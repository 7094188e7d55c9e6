namespace mySystem.util
{
	// String helpers of the framework.
	public class StringUtil
	{
		/// <summary>Pieces between each sep, trimmed, as StringUtil2.split; empty text gives none.</summary>
		public static string[] split(string text, string sep)
		{
			return StringUtil2.split(text, sep);
		}

		/// <summary>Pads value with padding up to len characters, on the left (right-aligned).</summary>
		public static string formatString(string value, int len, char padding)
		{
			return formatString(value, len, padding, false);
		}

		/// <summary>left set: value stays on the left and padding goes after it.</summary>
		public static string formatString(string value, int len, char padding, bool left)
		{
			return left ? value.PadRight(len, padding) : value.PadLeft(len, padding);
		}
	}
}
