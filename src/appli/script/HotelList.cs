namespace appli.script
{
	/// <summary>One dish an inn can serve. hotelList is indexed like Player.openDish.</summary>
	public class HotelList
	{
		// script の1行: {条件の種類, 対象, 数}.
		public const int CHECK_SCR_TYPE = 0;
		public const int CHECK_EFFECT_TYPE = 1;
		public const int CHECK_EFFECT_NUM = 2;

		// 条件の種類. NONE: 無条件, FISH: 魚(対象)の釣果数, CONNECT: つながったパネル(対象)の数,
		// HARVEST: 収穫物(対象)の獲得ポイント.
		public const int SCR_TYPE_NONE = -1;
		public const int SCR_TYPE_FISH = 0;
		public const int SCR_TYPE_CONNECT = 1;
		public const int SCR_TYPE_HARVEST = 2;

		public string name = string.Empty;
		/// <summary>Inn level serving it: 0, 1 or 2.</summary>
		public int hotelType;
		/// <summary>Inn level (1-based) the dish needs; negative opens it with a new game.</summary>
		public int checkLv;
		/// <summary>Price a guest pays.</summary>
		public int price;
		/// <summary>Upkeep each month.</summary>
		public int cost;
		/// <summary>Conditions, rows indexed by CHECK_*; [0] is read for the announcement.</summary>
		public int[][] script = new int[0][];

		//---------------------------
		// 料理データをロードする
		// name,hotelType,checkLv,price,cost,script[][]
		//---------------------------
		public static HotelList[] load(string[] data)
		{
			HotelList[] ret = new HotelList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				HotelList h = new HotelList();
				h.name = r.str();
				h.hotelType = r.num();
				h.checkLv = r.num();
				h.price = r.num();
				h.cost = r.num();
				h.script = r.table();
				ret[i] = h;
			}
			return ret;
		}
	}
}
