/*
 * Turns character rows into HumanList entries, one per row at the same index, each named by a
 * string read from that row.
 */
namespace appli.script
{
	/// <summary>One registered character (human id): its name.</summary>
	public class HumanList
	{
		public string name = string.Empty;

		//---------------------------
		// キャラクターをロードする
		// name
		//---------------------------
		public static HumanList[] load(string[] data)
		{
			HumanList[] ret = new HumanList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				HumanList h = new HumanList();
				// Only one string is read from each row.
				h.name = r.str();
				ret[i] = h;
			}
			return ret;
		}
	}
}
