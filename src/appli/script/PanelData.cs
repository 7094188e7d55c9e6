namespace appli.script
{
	/// <summary>
	/// One panel (map chip event type): its names by level, connection bonus and harvests; and the
	/// table of harvest kinds.
	/// </summary>
	public class PanelData
	{
		// 収穫物の種類. MapChip2.HARVEST_TYPE_FOOD_POINT / HARVEST_TYPE_WORK_POINT と同じ値.
		public const int HARVEST_TYPE_SIGHTSEEING = 0;
		public const int HARVEST_TYPE_FOOD = 1;
		public const int HARVEST_TYPE_WORK = 2;

		/// <summary>Levels a panel has; getLv() runs 0 to MAX_LV - 1.</summary>
		public const int MAX_LV = 5;

		public string defName = string.Empty;
		/// <summary>Name at each level, indexed by getLv().</summary>
		public string[] panelName = new string[MAX_LV];
		/// <summary>Percent added to a work result for each connected panel of this kind.</summary>
		public int connectAddParam;
		// 収穫. 同じ添字で1つ: 収穫物(harvestTypeList の添字, -1 でなし)、得られるレベル(1から)、量.
		public int[] harvestList = new int[0];
		public int[] harvestGetLv = new int[0];
		public int[] harvestRate = new int[0];

		// 収穫物の表. 添字が収穫物ID. Player.harvestList は観光の収穫物の数だけなので、観光を先頭に並べる.
		public static int[] harvestTypeList = new int[0];
		public static string[] harvestNameList = new string[0];

		//---------------------------
		// パネルデータをロードする
		// defName,connectAddParam,panelName(MAX_LV),n,(harvest,getLv,rate)*n
		//---------------------------
		public static PanelData[] load(string[] data)
		{
			PanelData[] ret = new PanelData[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				PanelData p = new PanelData();
				p.defName = r.str();
				p.connectAddParam = r.num();
				p.panelName = r.strs(MAX_LV);
				int n = r.num();
				p.harvestList = new int[n];
				p.harvestGetLv = new int[n];
				p.harvestRate = new int[n];
				for (int j = 0; j < n; j++)
				{
					p.harvestList[j] = r.num();
					p.harvestGetLv[j] = r.num();
					p.harvestRate[j] = r.num();
				}
				ret[i] = p;
			}
			return ret;
		}

		//---------------------------
		// 収穫物の表をロードする
		// type,name
		//---------------------------
		public static void loadHarvest(string[] data)
		{
			harvestTypeList = new int[data.Length];
			harvestNameList = new string[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				harvestTypeList[i] = r.num();
				harvestNameList[i] = r.str();
			}
		}
	}
}
