namespace appli.script
{
	/// <summary>One kind of vehicle bringing visitors; indexed like FieldMapManager.vehicleMana_.</summary>
	public class CarList
	{
		/// <summary>Vehicle.TYPE_CAR or TYPE_TRAIN.</summary>
		public int vehicleType;
		/// <summary>0: always, 1: once the road (chip 25) or line (chip 27) is on the map.</summary>
		public int openTerm;
		/// <summary>Most of this kind on the map at once.</summary>
		public int enterMaxMum;
		/// <summary>Passengers it brings, before guests.</summary>
		public int humanMaxNum;
		/// <summary>Human ids of its passengers, one drawn per vehicle.</summary>
		public int[] useHuman = new int[0];

		//---------------------------
		// 車両データをロードする
		// vehicleType,openTerm,enterMaxMum,humanMaxNum,useHuman[]
		//---------------------------
		public static CarList[] load(string[] data)
		{
			CarList[] ret = new CarList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				CarList c = new CarList();
				c.vehicleType = r.num();
				c.openTerm = r.num();
				c.enterMaxMum = r.num();
				c.humanMaxNum = r.num();
				c.useHuman = r.array();
				ret[i] = c;
			}
			return ret;
		}
	}
}
