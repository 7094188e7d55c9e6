namespace appli.script
{
	/// <summary>One size title: the name given to a catch of at least size cm.</summary>
	public class FishSizeList
	{
		public string name = string.Empty;
		public int size;

		//---------------------------
		// サイズ別称号をロードする
		// name,size
		//---------------------------
		public static FishSizeList[] load(string[] data)
		{
			FishSizeList[] ret = new FishSizeList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				FishSizeList s = new FishSizeList();
				s.name = r.str();
				s.size = r.num();
				ret[i] = s;
			}
			return ret;
		}
	}
}
