using mySystem.io;

namespace appli.script
{
	/// <summary>One kind of card the player holds (Player.cardList, same index) and uses on the map.</summary>
	public class CardList
	{
		// defType. 0 はパネルを changeAfter に変えるカード.
		public const int TYPE_CONNECT = 1;
		public const int TYPE_DESTROY = 2;
		public const int TYPE_UN_CONNECT = 3;

		public string name = string.Empty;
		public int defType;
		/// <summary>Chip type the card turns a panel into.</summary>
		public int changeAfter;
		/// <summary>Fishing-area type the new chip gets, or -1.</summary>
		public int fishingAreaType = -1;
		/// <summary>Cards held at a new game.</summary>
		public int firstHaveNum;

		//---------------------------
		// カードデータをロードする
		// name,defType,changeAfter,fishingAreaType,firstHaveNum
		//---------------------------
		public static CardList[] load(string[] data)
		{
			CardList[] ret = new CardList[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				RowReader r = new RowReader(data[i]);
				CardList c = new CardList();
				c.name = r.str();
				c.defType = r.num();
				c.changeAfter = r.num();
				c.fishingAreaType = r.num();
				c.firstHaveNum = r.num();
				ret[i] = c;
			}
			return ret;
		}

		// 所持数などは Player.cardList が持つ. カードの行はゲーム中に変わらないので書くものはない.
		public void save(DataOutputStream output)
		{
		}

		public void load(DataInputStream input)
		{
		}
	}
}
