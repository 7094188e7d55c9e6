// Stands in for the Android API: android.widget.Toast, the short message shown over the screen.
// There is no screen, so show() writes the text to the log.
namespace android.widget
{
	public class Toast
	{
		private readonly string text_;

		private Toast(string text)
		{
			text_ = text;
		}

		public static Toast makeText(string text)
		{
			return new Toast(text);
		}

		public void show()
		{
			UnityEngine.Debug.Log(text_);
		}
	}
}
