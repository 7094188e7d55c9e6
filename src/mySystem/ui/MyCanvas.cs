using System.Collections.Generic;
using UnityEngine;

namespace mySystem.ui
{
	// The framework's canvas singleton; here only its key input (DoJa key codes, read from the
	// engine's Input), the IME box and the soft-label refresh.
	public class MyCanvas
	{
		public const int KEY_UP = 0x11;
		public const int KEY_DOWN = 0x13;
		public const int KEY_SELECT = 0x14;

		// A held key repeats after REPEAT_DELAY frames, then every REPEAT_STEP frames.
		private const int REPEAT_DELAY = 20;
		private const int REPEAT_STEP = 4;

		private static MyCanvas instance_;

		private Dictionary<int, int> downFrame_ = new Dictionary<int, int>();

		public static MyCanvas getInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyCanvas();
			}
			return instance_;
		}

		private static KeyCode keyCode(int key)
		{
			switch (key)
			{
				case KEY_UP: return KeyCode.UpArrow;
				case KEY_DOWN: return KeyCode.DownArrow;
				default: return KeyCode.Return;
			}
		}

		/// <summary>True on the frame the key goes down.</summary>
		public bool checkKeyPulse(int key)
		{
			return Input.GetKeyDown(keyCode(key));
		}

		/// <summary>True on the frame the key goes down, then at the repeat rate while held.</summary>
		public bool checkKeyRepeat(int key)
		{
			KeyCode k = keyCode(key);
			if (Input.GetKeyDown(k))
			{
				downFrame_[key] = Time.frameCount;
				return true;
			}
			int down;
			if (!Input.GetKey(k) || !downFrame_.TryGetValue(key, out down))
			{
				return false;
			}
			int held = Time.frameCount - down;
			return held >= REPEAT_DELAY && (held - REPEAT_DELAY) % REPEAT_STEP == 0;
		}

		/// <summary>
		/// Opens the phone's text box on text. There is no text input here, so the text is shown
		/// in the log and left as it was.
		/// </summary>
		public void imeOnBlock(string text, int mode, int type)
		{
			Debug.Log(text);
		}

		/// <summary>Soft labels are read by the frame when it draws; nothing is held back here.</summary>
		public void updateSoftLabel()
		{
		}
	}
}
