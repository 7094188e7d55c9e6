using System.Collections.Generic;
using UnityEngine;

namespace mySystem.ui
{
	// The framework's canvas singleton; here only its key input (DoJa key codes, read from the
	// engine's Input or pressed by keyDown/keyUp), the IME box and the soft labels.
	public class MyCanvas
	{
		public const int KEY_UP = 0x11;
		public const int KEY_DOWN = 0x13;
		public const int KEY_SELECT = 0x14;
		public const int KEY_SOFT_1 = 0x15;
		public const int KEY_SOFT_2 = 0x16;

		// A held key repeats after REPEAT_DELAY frames, then every REPEAT_STEP frames.
		private const int REPEAT_DELAY = 20;
		private const int REPEAT_STEP = 4;

		private static MyCanvas instance_;

		private Dictionary<int, int> downFrame_ = new Dictionary<int, int>();

		// Keys pressed by keyDown/keyUp (soft keys, the Back key, the touch pad) rather than the
		// keyboard: held ones, and presses not yet seen by checkKeyPulse. A press is seen on the
		// first frame a check reads it, by every check in that frame.
		private HashSet<int> held_ = new HashSet<int>();
		private HashSet<int> pressed_ = new HashSet<int>();
		private Dictionary<int, int> pulseFrame_ = new Dictionary<int, int>();

		// Soft-key labels, left (KEY_SOFT_1) and right (KEY_SOFT_2).
		private string softLabelL_;
		private string softLabelR_;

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
				case KEY_SOFT_1:
				case KEY_SOFT_2: return KeyCode.None;
				default: return KeyCode.Return;
			}
		}

		/// <summary>True on the frame the key goes down.</summary>
		public bool checkKeyPulse(int key)
		{
			return Input.GetKeyDown(keyCode(key)) || softPulse(key);
		}

		private bool softPulse(int key)
		{
			if (pressed_.Remove(key))
			{
				pulseFrame_[key] = Time.frameCount;
			}
			int frame;
			return pulseFrame_.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		/// <summary>True on the frame the key goes down, then at the repeat rate while held.</summary>
		public bool checkKeyRepeat(int key)
		{
			KeyCode k = keyCode(key);
			if (Input.GetKeyDown(k) || softPulse(key))
			{
				downFrame_[key] = Time.frameCount;
				return true;
			}
			int down;
			if (!(Input.GetKey(k) || held_.Contains(key)) || !downFrame_.TryGetValue(key, out down))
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

		/// <summary>Presses key from outside the keyboard; it stays held until keyUp.</summary>
		public void keyDown(int key)
		{
			if (held_.Add(key))
			{
				pressed_.Add(key);
			}
		}

		public void keyUp(int key)
		{
			held_.Remove(key);
		}

		/// <summary>The labels of the left (KEY_SOFT_1) and right (KEY_SOFT_2) soft keys; null for none.</summary>
		public void setSoftLabel(string left, string right)
		{
			softLabelL_ = left;
			softLabelR_ = right;
		}

		/// <summary>The left label, or null before one is set.</summary>
		public string getSoftLabelL()
		{
			return softLabelL_;
		}

		public string getSoftLabelR()
		{
			return softLabelR_;
		}

		/// <summary>Soft labels are read by the frame when it draws; nothing is held back here.</summary>
		public void updateSoftLabel()
		{
		}
	}
}
