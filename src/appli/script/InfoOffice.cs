namespace appli.script
{
	/// <summary>One service a fishing cooperative (info office) can offer.</summary>
	public class InfoOffice
	{
		// script の1行: {条件の種類, 対象, 数}.
		public const int COMMAND_TYPE = 0;
		public const int COMMAND_NAME = 1;
		public const int COMMAND_NUM = 2;

		// 条件の種類 (HotelList.SCR_TYPE_* と同じ値). NONE: 新規ゲームで解放, FISH: 魚(対象)の釣果数,
		// HARVEST: 収穫物(対象)の獲得ポイント.
		public const int SCR_TYPE_NONE = -1;
		public const int SCR_TYPE_FISH = 0;
		public const int SCR_TYPE_HARVEST = 2;

		public string name = string.Empty;
		/// <summary>Price a guest pays.</summary>
		public int price;
		/// <summary>Upkeep each month, before the rate of the office's rank.</summary>
		public int cost;
		/// <summary>Conditions, rows indexed by COMMAND_*; [0] decides a new game's opening.</summary>
		public int[][] script = new int[0][];
		/// <summary>Rows {human id, 0: passenger 1: guest, appeal}.</summary>
		public int[][] cameGuest = new int[0][];

		//---------------------------
		// 漁協サービスをロードする
		// name,price,cost,script[][],cameGuest[][]
		//---------------------------
		public static InfoOffice[] load(string[] data)
		{
			InfoOffice[] ret = new InfoOffice[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				InfoOffice o = new InfoOffice();
				o.name = r.str();
				o.price = r.num();
				o.cost = r.num();
				o.script = r.table();
				o.cameGuest = r.table();
				ret[i] = o;
			}
			return ret;
		}
	}
}
