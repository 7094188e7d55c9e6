namespace form
{
	using appli.resource;
	using mySystem.ui;

	// 公園のマップ画面 (FORMID_GAME, AppData.frmGame_): マップを進めて描く
	public class GameForm : MyFormBase
	{
		public GameForm()
			: base(AppData.FORMID_GAME)
		{
		}

		// 速い設定では1フレームに2歩進める; 入力を読むのは最初の1歩だけ (FieldMapManager.process)
		public override bool update()
		{
			base.update();
			for (int i = 0; i <= apdat_.systemSettingInfo_[AppData.SYSTEM_GAME_SPEED]; i++)
			{
				apdat_.fieldMapMana.process(i);
			}
			return true;
		}

		public override void draw(Graphics g)
		{
			base.draw(g);
			apdat_.fieldMapMana.drawMap(g);
		}
	}
}
