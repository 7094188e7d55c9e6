namespace appli.script
{
	/// <summary>
	/// One panel change: cards used on a panel (CHANGE_TYPE_CARD) or panels connected to it
	/// (CHANGE_TYPE_CONNECT, checked by MapChip2.connectCheck) turn it into changeAfter.
	/// </summary>
	public class ChangeList
	{
		public const int CHANGE_TYPE_CARD = 0;
		public const int CHANGE_TYPE_CONNECT = 1;

		// changeScript の1行: {カード(またはパネルのイベントタイプ), 数}.
		public const int EFFECT_TYPE = 0;
		public const int EFFECT_NUM = 1;

		public int changeType;
		/// <summary>Event type of the panel that changes.</summary>
		public int changeTargetType;
		/// <summary>What it becomes.</summary>
		public int changeAfter;
		public int[][] changeScript = new int[0][];

		//---------------------------
		// パネル変化データをロードする
		// changeType,changeTargetType,changeAfter,changeScript[][]
		//---------------------------
		public static ChangeList[] load(string[] data)
		{
			ChangeList[] ret = new ChangeList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				ChangeList c = new ChangeList();
				c.changeType = r.num();
				c.changeTargetType = r.num();
				c.changeAfter = r.num();
				c.changeScript = r.table();
				ret[i] = c;
			}
			return ret;
		}
	}
}
