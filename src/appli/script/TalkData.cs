namespace appli.script
{
	/// <summary>One talk: the speaker and the lines of the talk window.</summary>
	public class TalkData
	{
		public int charID;
		public string charName = string.Empty;
		public string[] talkList = new string[0];

		//---------------------------
		// セリフデータをロードする
		// charID,charName,talkList[]
		//---------------------------
		public static TalkData[] load(string[] data)
		{
			TalkData[] ret = new TalkData[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				TalkData t = new TalkData();
				t.charID = r.num();
				t.charName = r.str();
				t.talkList = r.strArray();
				ret[i] = t;
			}
			return ret;
		}
	}
}
