namespace appli.script
{
	/// <summary>
	/// One place of a ranking (fishermen, visitors, nature), with what reaching it takes. Each
	/// ranking list holds one row per place, in the order of COM_RANK_*.
	/// </summary>
	public class Ranking
	{
		// 順位. ランキングの行の添字 (FieldMapManager.checkGetRanking の rankingNameList と同じ順).
		public const int COM_RANK_OUT = 0;		// 200位以内
		public const int COM_RANK_IN_100 = 1;
		public const int COM_RANK_IN_50 = 2;
		public const int COM_RANK_IN_20 = 3;
		public const int COM_RANK_IN_10 = 4;
		public const int COM_RANK_IN_5 = 5;
		public const int COM_RANK_IN_3 = 6;
		public const int COM_RANK_IN_1 = 7;

		// getScript の1行. RANK: {, 入っている順位}, FISH: {, 魚(-99でどれでも), 最大サイズ},
		// ALL_SIGHTSEEING / ALL_NATURE: {, 値}, PANEL: {, イベントタイプ, 0:観光 1:自然, 値}.
		public const int COMMNAD_TYPE_RANK = 0;
		public const int COMMNAD_TYPE_FISH = 1;
		public const int COMMNAD_TYPE_ALL_SIGHTSEEING = 2;
		public const int COMMNAD_TYPE_ALL_NATURE = 3;
		public const int COMMNAD_TYPE_PANEL = 4;

		// ランキング名. Player.RANKING_TYPE_* の順.
		public static readonly string[] rankName = new string[] { "漁師ランキング", "観光客ランキング", "自然ランキング" };

		/// <summary>Conditions, all of which must hold.</summary>
		public int[][] getScript = new int[0][];

		//---------------------------
		// ランキングの順位データをロードする
		// getScript[][]
		//---------------------------
		public static Ranking[] load(string[] data)
		{
			Ranking[] ret = new Ranking[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				Ranking k = new Ranking();
				k.getScript = r.table();
				ret[i] = k;
			}
			return ret;
		}
	}
}
