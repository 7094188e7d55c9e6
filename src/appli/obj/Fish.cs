namespace appli.obj
{
	using mySystem.io;
	using appli.script;

	/// <summary>
	/// One kind of fish (AppData.defFishData), or one catch in Player.fishHistory with its own
	/// size, price and place in fishState.
	/// </summary>
	public class Fish
	{
		// fishState の添字.
		public const int STATE_SIZE = 0;			// 大きさ(cm)
		public const int STATE_PRICE = 1;		// 値段
		public const int STATE_LIVING_AREA = 2;	// 釣り場の種類 (MapChip2.getFishingAreaNameArray の添字)
		public const int STATE_ALL_NUM = 3;

		public string name = string.Empty;
		/// <summary>Size class; picks the 16-pixel icon in COMMON_IMG_FISH_ICON.</summary>
		public int sizeCategory;
		public int[] fishState = new int[STATE_ALL_NUM];
		// 放流したときに釣り場に足すパラメータ (1匹あたり).
		public int addParamSightseeing;
		public int addParamNature;
		public int addPramaPopular;
		/// <summary>Feed per fish born; must not be 0.</summary>
		public int addRate;
		/// <summary>{event type, level (1-based)} of the panel it appears at; event type 99 on chip 31 is any.</summary>
		public int[] panelCheck = new int[2];
		/// <summary>Rows {fish id, count} that must live on the panel first.</summary>
		public int[][] script = new int[0][];

		//---------------------------
		// 魚データをロードする
		// name,sizeCategory,fishState(STATE_ALL_NUM),addParamSightseeing,addParamNature,addPramaPopular,addRate,panelCheck(2),script[][]
		//---------------------------
		public static Fish[] load(string[] data)
		{
			Fish[] ret = new Fish[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				Fish f = new Fish();
				f.name = r.str();
				f.sizeCategory = r.num();
				f.fishState = r.nums(STATE_ALL_NUM);
				f.addParamSightseeing = r.num();
				f.addParamNature = r.num();
				f.addPramaPopular = r.num();
				f.addRate = r.num();
				f.panelCheck = r.nums(2);
				f.script = r.table();
				ret[i] = f;
			}
			return ret;
		}

		// 釣果の記録. load が同じ順で読み戻す.
		public void save(DataOutputStream output)
		{
			MyConnection.writeStringToSp(output, name);
			MyConnection.writeIntToSp(output, sizeCategory);
			MyConnection.writeIntArrayToSp(output, fishState);
			MyConnection.writeIntToSp(output, addParamSightseeing);
			MyConnection.writeIntToSp(output, addParamNature);
			MyConnection.writeIntToSp(output, addPramaPopular);
			MyConnection.writeIntToSp(output, addRate);
			MyConnection.writeIntArrayToSp(output, panelCheck);
			MyConnection.writeIntToSp(output, script.Length);
			for (int i = 0; i < script.Length; i++)
			{
				MyConnection.writeIntArrayToSp(output, script[i]);
			}
		}

		public static Fish load(DataInputStream input)
		{
			Fish ret = new Fish();
			ret.name = MyConnection.readStringToSp(input);
			ret.sizeCategory = MyConnection.readIntFromSp(input);
			ret.fishState = MyConnection.readIntArrayFromSp(input);
			ret.addParamSightseeing = MyConnection.readIntFromSp(input);
			ret.addParamNature = MyConnection.readIntFromSp(input);
			ret.addPramaPopular = MyConnection.readIntFromSp(input);
			ret.addRate = MyConnection.readIntFromSp(input);
			ret.panelCheck = MyConnection.readIntArrayFromSp(input);
			ret.script = new int[MyConnection.readIntFromSp(input)][];
			for (int i = 0; i < ret.script.Length; i++)
			{
				ret.script[i] = MyConnection.readIntArrayFromSp(input);
			}
			return ret;
		}
	}
}
