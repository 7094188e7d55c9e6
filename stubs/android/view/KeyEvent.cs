// Stands in for the Android API: android.view.KeyEvent (values as in Android).
namespace android.view
{
	// One key press or release, as the app's key handler receives it.
	public class KeyEvent
	{
		public const int ACTION_DOWN = 0;
		public const int ACTION_UP = 1;

		public const int KEYCODE_BACK = 4;

		private readonly int action_;
		private readonly int code_;

		public KeyEvent(int action, int code)
		{
			action_ = action;
			code_ = code;
		}

		public int getAction()
		{
			return action_;
		}

		public int getKeyCode()
		{
			return code_;
		}

		// How many times the held key has repeated: the start program sends each press once.
		public int getRepeatCount()
		{
			return 0;
		}
	}
}
