namespace form
{
	using appli.resource;
	using mySystem.ui;

	/// <summary>
	/// The net ranking screen (FORMID_RANK): shows a NetRank.RankSample, with its error as an OK
	/// dialog, and goes back on the soft key.
	/// </summary>
	public class RankForm : MyFormBase
	{
		private NetRank.RankSample rank_;

		public RankForm()
			: base(AppData.FORMID_RANK)
		{
		}

		public override bool init()
		{
			base.init();
			rank_ = new NetRank.RankSample();
			rank_.init();
			setSoftLabel(AppData.softLabels_[AppData.SOFT_NONE], AppData.softLabels_[AppData.SOFT_MODORU]);
			return true;
		}

		public override bool update()
		{
			base.update();
			// As in AppData.menuNetRank: the ranking is polled while there is no error, and an
			// error waits for SELECT or SOFT_2.
			if (rank_.errState == NetRank.RankSample.ERR_STATE_NONE)
			{
				if (rank_.update())
				{
					return pop();
				}
			}
			else if (gc_.checkKeyPulse(MyCanvas.KEY_SELECT) || gc_.checkKeyPulse(MyCanvas.KEY_SOFT_2))
			{
				rank_.errState = NetRank.RankSample.ERR_STATE_NONE;
			}
			return true;
		}

		public override void draw(Graphics g)
		{
			rank_.draw(g);
			if (rank_.errState != NetRank.RankSample.ERR_STATE_NONE)
			{
				string[] strArray = MyCanvas.split(NetRank.getHttpErrorText(), "\n");
				if (rank_.errState == NetRank.RankSample.ERR_STATE_SCORE_ZERO)
				{
					strArray = new string[] { AppData.STRTBL[AppData.STR_TOUROKU_DEKINAI] };
				}
				EventWindow.drawDialog(g, strArray, EventWindow.DIALOG_TYPE_OK, 0);
			}
		}
	}
}
