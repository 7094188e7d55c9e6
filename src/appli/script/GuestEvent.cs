using mySystem.io;

namespace appli.script
{
	/// <summary>
	/// An event a guest of one fan type and sex brings once enough such fans have come. Its
	/// remaining appearances are saved with the game.
	/// </summary>
	public class GuestEvent
	{
		// appearScript の1行の種類. PANEL: {種類, イベントタイプ, レベル}, FISH: {種類, 魚, 釣果数},
		// CONNECT: {種類, (イベントタイプ, レベル)*n} がひとつのつながりに n 個以上.
		public const int APPEAR_SCRIPT_PANEL = 0;
		public const int APPEAR_SCRIPT_FISH = 1;
		public const int APPEAR_SCRIPT_CONNECT = 2;

		// goodEventScript / badEventScript の1行の種類. 続く値は FieldMapManager.exeScript を参照.
		public const int EVENT_SCR_STR_NAME = 0;	// プレイヤ名を置換文字列の頭に
		public const int EVENT_SCR_HARVEST = 1;	// {, 収穫物, 数}
		public const int EVENT_SCR_TALK = 2;		// {, talkList}
		public const int EVENT_SCR_EV_MSG = 3;		// {, evMsgList}
		public const int EVENT_SCR_PARADE = 4;		// {, paradeList}
		public const int EVENT_SCR_CARD = 5;		// {, カード, 枚数}
		public const int EVENT_SCR_ITEM_EXP = 6;	// {, アイテム種類, アイテム, 経験値}
		public const int EVENT_SCR_MONEY = 7;		// {, 金額}
		public const int EVENT_SCR_WORK = 8;		// {, 資材}
		public const int EVENT_SCR_FOOD = 9;		// {, エサ}
		public const int EVENT_SCR_NEWS = 10;		// {, newsList}
		public const int EVENT_SCR_DIALOG = 11;	// {, dialogList}

		public int charID;
		public string charName = string.Empty;
		/// <summary>
		/// Appearances left: 0 never again; positive ones win over negative ones, which never run
		/// out. Drops each time a script runs.
		/// </summary>
		public int appearNum;
		/// <summary>{fan type, sex} of the guest.</summary>
		public int[] completeFun = new int[2];
		/// <summary>{fan type, sex, fans needed}.</summary>
		public int[] funParam = new int[3];
		/// <summary>Conditions, every row must hold (APPEAR_SCRIPT_*).</summary>
		public int[][] appearScript = new int[0][];
		public int[][] goodEventScript = new int[0][];
		/// <summary>Replace text (tab-separated) of the good script's windows.</summary>
		public string goodRepParam = string.Empty;
		/// <summary>[0][0] &lt; 0: no bad event.</summary>
		public int[][] badEventScript = new int[0][];
		public string badRepParam = string.Empty;

		//---------------------------
		// ゲストイベントをロードする
		// charID,charName,appearNum,completeFun(2),funParam(3),appearScript[][],goodEventScript[][],goodRepParam,badEventScript[][],badRepParam
		//---------------------------
		public static GuestEvent[] load(string[] data)
		{
			GuestEvent[] ret = new GuestEvent[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				GuestEvent e = new GuestEvent();
				e.charID = r.num();
				e.charName = r.str();
				e.appearNum = r.num();
				e.completeFun = r.nums(2);
				e.funParam = r.nums(3);
				e.appearScript = r.table();
				e.goodEventScript = r.table();
				e.goodRepParam = r.str();
				e.badEventScript = r.table();
				e.badRepParam = r.str();
				ret[i] = e;
			}
			return ret;
		}

		// 変わるのは残り回数だけ.
		public void save(DataOutputStream output)
		{
			MyConnection.writeIntToSp(output, appearNum);
		}

		public void load(DataInputStream input)
		{
			appearNum = MyConnection.readIntFromSp(input);
		}
	}
}
