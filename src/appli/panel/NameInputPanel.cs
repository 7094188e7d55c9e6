namespace appli.panel
{
	using appli.resource;
	using UnityEngine;

	/// <summary>
	/// Name entry: the phone's keyboard opens on the current name over the screen below, which
	/// waits (the form pushed here is on top) until the keyboard is closed. Done decides the name
	/// as typed; a cancelled keyboard keeps the name as it was.
	/// </summary>
	public class NameInputPanel
	{
		/// <summary>Deciding the player's pen name (the park's name) on a new game.</summary>
		public const int PANEL_MODE_DECIDE_PEN_NAME = 0;

		private int mode_;

		public NameInputPanel(int mode)
		{
			mode_ = mode;
		}

		/// <summary>Opens the keyboard on name; the name decided goes to the player.</summary>
		public void panelStart(string name)
		{
			form.FormManager.getInstance().push(new InputForm(TouchScreenKeyboard.Open(name)));
		}

		// 入力中の画面: キーボードが閉じたら名前を決めて戻る
		private class InputForm : form.MyFormBase
		{
			private TouchScreenKeyboard keyboard_;

			public InputForm(TouchScreenKeyboard keyboard)
				: base(AppData.FORMID_SUB)
			{
				keyboard_ = keyboard;
			}

			public override bool update()
			{
				formMan_.drawAllForms();
				if (keyboard_.status == TouchScreenKeyboard.Status.Done)
				{
					apdat_.player.playerName = keyboard_.text;
				}
				if (!keyboard_.active)
				{
					return pop();
				}
				return true;
			}
		}
	}
}
