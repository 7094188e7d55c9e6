using mySystem.io;

namespace appli.script
{
	/// <summary>
	/// One research (property to fund): found by its conditions, paid for day by day up to
	/// maxMoney, then its bonuses. maxMoney grows with each completion and is saved with the game.
	/// </summary>
	public class Research
	{
		// script / endScript の1行: {種類, talkList / evMsgList / dialogList / newsList の添字}.
		public const int EVENT_TYPE_TALK = 0;
		public const int EVENT_TYPE_MESSAGE = 1;
		public const int EVENT_TYPE_DIALOG = 2;
		public const int EVENT_TYPE_NEWS = 3;

		// findScript の1行. TITLE: {, 称号}, PANEL: {, イベントタイプ, レベル}, FISH: {, 魚, 釣果数},
		// HARVEST: {, 収穫物, ポイント}, MONEY: {, 所持金}, RESEARCH: {, 完成済みの研究}.
		public const int FIND_SCR_TITLE = 0;
		public const int FIND_SCR_PANEL = 1;
		public const int FIND_SCR_FISH = 2;
		public const int FIND_SCR_HARVEST = 3;
		public const int FIND_SCR_MONEY = 4;
		public const int FIND_SCR_RESEARCH = 5;

		// bonusScript の1行. 続く値は FieldMapManager.readBonusScript を参照.
		public const int BONUS_SCR_MAP_OK = 0;		// {, MapChip2.unLockNum}
		public const int BONUS_SCR_NEW_ROAD = 1;
		public const int BONUS_SCR_TRAIN = 2;
		public const int BONUS_SCR_NEW_TRAIN = 3;
		public const int BONUS_SCR_FIND_SEA = 4;
		public const int BONUS_SCR_TOUR_OK = 5;
		public const int BONUS_SCR_CARD = 6;		// {, カード, 枚数}
		public const int BONUS_SCR_FISH_ITEM = 7;	// {, アイテム種類, アイテム}
		public const int BONUS_SCR_PARADE = 8;		// {, paradeList}
		public const int BONUS_SCR_HARVEST = 9;	// {, STATE_HARVEST_UP_TIME}
		public const int BONUS_SCR_INFO_OFFICE = 10;	// {, STATE_CUSTOM_OFFICE}
		public const int BONUS_SCR_ADD_FUN = 11;

		public string name = string.Empty;
		/// <summary>Money to complete; 500000 more after each completion.</summary>
		public int maxMoney;
		/// <summary>Conditions (FIND_SCR_*); [0][0] &lt; 0 opens the research with a new game.</summary>
		public int[][] findScript = new int[0][];
		/// <summary>Windows when found (EVENT_TYPE_*).</summary>
		public int[][] script = new int[0][];
		/// <summary>Windows when completed (EVENT_TYPE_*).</summary>
		public int[][] endScript = new int[0][];
		public int[][] bonusScript = new int[0][];

		//---------------------------
		// 研究データをロードする
		// name,maxMoney,findScript[][],script[][],endScript[][],bonusScript[][]
		//---------------------------
		public static Research[] load(string[] data)
		{
			Research[] ret = new Research[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				Research s = new Research();
				s.name = r.str();
				s.maxMoney = r.num();
				s.findScript = r.table();
				s.script = r.table();
				s.endScript = r.table();
				s.bonusScript = r.table();
				ret[i] = s;
			}
			return ret;
		}

		// 変わるのは完成に要る金額だけ.
		public void save(DataOutputStream output)
		{
			MyConnection.writeIntToSp(output, maxMoney);
		}

		public void load(DataInputStream input)
		{
			maxMoney = MyConnection.readIntFromSp(input);
		}
	}
}
