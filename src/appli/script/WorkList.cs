namespace appli.script
{
	/// <summary>
	/// One work (feed making and the like) a map chip can be set to, and the card table work
	/// results draw from.
	/// </summary>
	public class WorkList
	{
		// addPoint の並び. FieldMapManager の workEndOrgPoint_ と同じ順.
		public const int ADD_SIGHTSEEING = 0;
		public const int ADD_NATURE = 1;
		public const int ADD_POPULAR = 2;
		public const int ADD_ALL_NUM = 3;

		/// <summary>0: any chip, 1: fishing areas only.</summary>
		public int type;
		public string workName = string.Empty;
		/// <summary>Work points used (Player.STATE_WORK_POINT).</summary>
		public int workPoint;
		/// <summary>Money paid when the work starts.</summary>
		public int workCost;
		/// <summary>Length; the work ends once the chip's workTime / TimeDayWidth reaches workTime / 10.</summary>
		public int workTime;
		/// <summary>
		/// {event type, level}: the work opens once a chip of that event type stands at that level
		/// (1-based, compared with getLv() + 1).
		/// </summary>
		public int[] term = new int[2];
		/// <summary>Parameter gain, indexed by ADD_*.</summary>
		public int[] addPoint = new int[ADD_ALL_NUM];
		/// <summary>Chance in percent that the finished work makes a card.</summary>
		public int cardCreateRate;
		/// <summary>Card classes (getCardClass) drawn from: A rarely and by count, else B (70%) or C.</summary>
		public int cardCreateType_A;
		public int cardCreateType_B;
		public int cardCreateType_C;

		// カード発生テーブル. 同じ添字で1枚分: カード種類(cardList の添字)、クラス、所持数の上限.
		public static int[] getCardType = new int[0];
		public static int[] getCardClass = new int[0];
		public static int[] getCardAbsNum = new int[0];

		//---------------------------
		// 作業データをロードする
		// type,workName,workPoint,workCost,workTime,term(2),addPoint(3),cardCreateRate,A,B,C
		//---------------------------
		public static WorkList[] load(string[] data)
		{
			WorkList[] ret = new WorkList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				WorkList w = new WorkList();
				w.type = r.num();
				w.workName = r.str();
				w.workPoint = r.num();
				w.workCost = r.num();
				w.workTime = r.num();
				w.term = r.nums(2);
				w.addPoint = r.nums(ADD_ALL_NUM);
				w.cardCreateRate = r.num();
				w.cardCreateType_A = r.num();
				w.cardCreateType_B = r.num();
				w.cardCreateType_C = r.num();
				ret[i] = w;
			}
			return ret;
		}

		//---------------------------
		// カード発生テーブルをロードする
		// cardType,cardClass,absNum
		//---------------------------
		public static void loadCardTable(string[] data)
		{
			getCardType = new int[data.Length];
			getCardClass = new int[data.Length];
			getCardAbsNum = new int[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				getCardType[i] = r.num();
				getCardClass[i] = r.num();
				getCardAbsNum[i] = r.num();
			}
		}
	}
}
