namespace appli.script
{
	/// <summary>One tour that can be held on a map chip.</summary>
	public class TourList
	{
		// findScript の1行: {コマンド, 対象, 値}.
		// コマンド 0: 対象のイベントタイプのパネルが値のレベル以上, 1: 収穫物(対象)の獲得ポイントが値以上,
		// 2: 魚(対象)の釣果数が値以上.
		public const int FIND_SCRIPT_COMMAND = 0;
		public const int FIND_SCRIPT_NAME = 1;
		public const int FIND_SCRIPT_PARAM = 2;

		public string name = string.Empty;
		/// <summary>Price per month of holding the tour.</summary>
		public int openPrice;
		/// <summary>Price each guest pays (TOUR_INFO_PRICE).</summary>
		public int guestPrice;
		/// <summary>Popularity label shown in the tour window.</summary>
		public string guestPopular = string.Empty;
		/// <summary>Multiplies the popularity in the vehicle interval while the tour runs.</summary>
		public int addPopular;
		/// <summary>[0]: the only event type the tour may be held on, or -1 for any.</summary>
		public int[] openPanel = new int[] { -1 };
		/// <summary>Rows {harvest id, amount per month}; a row with a negative id costs nothing.</summary>
		public int[][] openScript = new int[0][];
		/// <summary>Rows {human id, 0: passenger 1: guest, appeal}; [0][0] &lt; 0 means none.</summary>
		public int[][] cameGuest = new int[0][];
		/// <summary>Conditions to open the tour, rows indexed by FIND_SCRIPT_*; none opens it at once.</summary>
		public int[][] findScript = new int[0][];

		//---------------------------
		// ツアーデータをロードする
		// name,openPrice,guestPrice,guestPopular,addPopular,openPanel[],openScript[][],cameGuest[][],findScript[][]
		//---------------------------
		public static TourList[] load(string[] data)
		{
			TourList[] ret = new TourList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				TourList t = new TourList();
				t.name = r.str();
				t.openPrice = r.num();
				t.guestPrice = r.num();
				t.guestPopular = r.str();
				t.addPopular = r.num();
				t.openPanel = r.array();
				t.openScript = r.table();
				t.cameGuest = r.table();
				t.findScript = r.table();
				ret[i] = t;
			}
			return ret;
		}
	}
}
