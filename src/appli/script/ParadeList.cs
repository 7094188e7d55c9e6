using mySystem.io;

namespace appli.script
{
	/// <summary>
	/// One parade (festival). The map runs a copy, counting paradeTime down, and saves it with the
	/// game.
	/// </summary>
	public class ParadeList
	{
		/// <summary>0 to 5; 5 restarts the vehicle counts, the others hurry the next vehicles.</summary>
		public int type;
		/// <summary>Steps left; the parade ends below 0.</summary>
		public int paradeTime;

		public ParadeList getCopy()
		{
			ParadeList ret = new ParadeList();
			ret.type = type;
			ret.paradeTime = paradeTime;
			return ret;
		}

		//---------------------------
		// お祭りデータをロードする
		// type,paradeTime
		//---------------------------
		public static ParadeList[] load(string[] data)
		{
			ParadeList[] ret = new ParadeList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				ParadeList p = new ParadeList();
				p.type = r.num();
				p.paradeTime = r.num();
				ret[i] = p;
			}
			return ret;
		}

		public void save(DataOutputStream output)
		{
			MyConnection.writeIntToSp(output, type);
			MyConnection.writeIntToSp(output, paradeTime);
		}

		public static ParadeList load(DataInputStream input)
		{
			ParadeList ret = new ParadeList();
			ret.type = MyConnection.readIntFromSp(input);
			ret.paradeTime = MyConnection.readIntFromSp(input);
			return ret;
		}
	}
}
