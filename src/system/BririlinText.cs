namespace system
{
	// Text templates: "<n>" in the text is replaced by the n-th of the tab-separated args. There
	// is no translation table, so the text is its own key.
	public class BririlinText
	{
		public static string LT(string text)
		{
			return text;
		}

		public static string LT(string text, string args)
		{
			string[] values = args.Split('\t');
			for (int i = 0; i < values.Length; i++)
			{
				text = text.Replace("<" + i + ">", values[i]);
			}
			return text;
		}
	}
}
