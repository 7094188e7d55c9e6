namespace appli.panel
{
	using mySystem.ui;

	/// <summary>
	/// Name entry: opens the phone's text box (MyCanvas.imeOnBlock) on the current name and gives
	/// back the name entered.
	/// </summary>
	public class NameInputPanel
	{
		/// <summary>Deciding the player's pen name on a new game.</summary>
		public const int PANEL_MODE_DECIDE_PEN_NAME = 0;

		// imeOnBlock's display mode (plain text) and input type (any characters).
		private const int IME_DISPLAY_ANY = 0;
		private const int IME_TYPE_ANY = 0;

		private int mode_;

		public NameInputPanel(int mode)
		{
			mode_ = mode;
		}

		/// <summary>Opens the text box on name; returns the name entered.</summary>
		public string panelStart(string name)
		{
			string text = name;
			MyCanvas.getInstance().imeOnBlock(text, IME_DISPLAY_ANY, IME_TYPE_ANY);
			return text;
		}
	}
}
