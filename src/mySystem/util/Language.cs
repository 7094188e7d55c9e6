namespace mySystem.util
{
	// The language text is shown in. The game's text (string table, labels) is Japanese and no
	// translation table ships with it, so it runs in Japanese and text is shown as written.
	public class Language
	{
		public static bool japanese()
		{
			return true;
		}

		/// <summary>The text in the current language: as written, there being no other.</summary>
		public static string translateText(string str)
		{
			return str;
		}
	}
}
