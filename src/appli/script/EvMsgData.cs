/*
 * Turns message rows into EvMsgData, one per row at the same index, each holding that row's
 * strings as read by RowReader.strArray.
 */
namespace appli.script
{
	/// <summary>One event message (EventWindow.createEventWindow's number): its lines.</summary>
	public class EvMsgData
	{
		public string[] msgList = new string[0];

		//---------------------------
		// イベントメッセージをロードする
		// msgList[]
		//---------------------------
		public static EvMsgData[] load(string[] data)
		{
			// Empty data gives an empty array.
			EvMsgData[] ret = new EvMsgData[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				EvMsgData m = new EvMsgData();
				m.msgList = r.strArray();
				ret[i] = m;
			}
			return ret;
		}
	}
}
