using UnityEngine;

namespace android.widget
{
	/// <summary>
	/// A short message over the screen: show() queues it on MyCamera, which draws the first queued
	/// one until its time is up.
	/// </summary>
	public class Toast
	{
		public const float LENGTH_SHORT = 2.0f;

		private string text_;
		private float endTime_ = -1;

		public static Toast makeText(string text)
		{
			Toast toast = new Toast();
			toast.text_ = text;
			return toast;
		}

		public void show()
		{
			MyCamera.addToast(this);
		}

		// The time starts when the toast is first asked, that is when it reaches the head of the queue.
		public bool isShown()
		{
			if (endTime_ < 0) endTime_ = Time.realtimeSinceStartup + LENGTH_SHORT;
			return Time.realtimeSinceStartup < endTime_;
		}

		public void draw()
		{
			GUI.Label(new Rect(0, Screen.height - 40, Screen.width, 40), text_);
		}
	}
}
