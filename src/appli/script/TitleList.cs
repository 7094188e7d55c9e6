namespace appli.script
{
	/// <summary>One title the player earns in turn, by guests and money gathered since the last.</summary>
	public class TitleList
	{
		// openScript / getScript の1行: {種類, 添字}.
		public const int SCR_TYPE_TALK = 0;		// talkList
		public const int SCR_TYPE_EV_MSG = 1;		// evMsgList
		public const int SCR_TYPE_NEWS = 2;		// newsList
		public const int SCR_TYPE_PARADE = 3;		// paradeList
		public const int SCR_TYPE_DIALOG = 4;		// dialogList
		public const int SCR_TYPE_ENDING = 5;		// talkList (ハイスコアを更新したときはその次)

		// bonusScript の1行. CARD: {, カード, 枚数}, WORK / FOOD / MONEY: {, 数}.
		public const int BONUS_SCR_CARD = 0;
		public const int BONUS_SCR_WORK = 1;
		public const int BONUS_SCR_FOOD = 2;
		public const int BONUS_SCR_MONEY = 3;

		public string name = string.Empty;
		/// <summary>Guests needed (Player.getTitleTermGuest).</summary>
		public int termGuest;
		/// <summary>Money needed (Player.getTitleTermMoney).</summary>
		public int termMoney;
		/// <summary>Windows when the title becomes the next goal.</summary>
		public int[][] openScript = new int[0][];
		/// <summary>Windows when the title is earned.</summary>
		public int[][] getScript = new int[0][];
		public int[][] bonusScript = new int[0][];

		//---------------------------
		// 称号データをロードする
		// name,termGuest,termMoney,openScript[][],getScript[][],bonusScript[][]
		//---------------------------
		public static TitleList[] load(string[] data)
		{
			TitleList[] ret = new TitleList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				TitleList t = new TitleList();
				t.name = r.str();
				t.termGuest = r.num();
				t.termMoney = r.num();
				t.openScript = r.table();
				t.getScript = r.table();
				t.bonusScript = r.table();
				ret[i] = t;
			}
			return ret;
		}
	}
}
