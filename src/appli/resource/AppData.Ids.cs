namespace appli.resource
{
	// Ids and constants of the park's hub that no other piece defines, with the singleton access.
	public partial class AppData
	{
		/// <summary>Version 1.02; the server's version-up answer is compared with it.</summary>
		public const int APPLI_VERSION = 102;

		/// <summary>Form id of the support screen (SpForm).</summary>
		public const int FORMID_SP = 5;

		/// <summary>The record store of the system and save data.</summary>
		public const string RS_SYSTEM = "system";
		/// <summary>Records of RS_SYSTEM: settings (the first record made), the game, then auto saves.</summary>
		public const int RSSYS_SYSSAVE = 0;
		public const int RSSYS_SAVE1 = 1;
		public const int RSSYS_AUTO1 = 2;

		/// <summary>Index into systemSettingString_ of the player's name.</summary>
		public const int SYSTEMSTR_PLAY_NAME = 0;

		/// <summary>Soft-key labels, indexed by SOFT_*.</summary>
		public const int SOFT_NONE = 0;
		public const int SOFT_MODORU = 1;
		public static readonly string[] softLabels_ = new string[] { string.Empty, "戻る", "ｾｰﾌﾞ", "ｻｲﾄ" };

		/// <summary>The off-screen drawing (map bars); FormManager clears it at the start of each frame.</summary>
		public static mySystem.ui.Graphics offScreenGra;

		private static AppData instance_;

		public static AppData getInstance()
		{
			if (instance_ == null)
			{
				instance_ = new AppData();
			}
			return instance_;
		}
	}
}
