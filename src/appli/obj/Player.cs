/*
 * Holds a player's saved progress (money, a fixed-slot state array, unlock lists, item ownership,
 * fish records, rankings and money tables) and writes or reads it as one ordered stream. The
 * constructor sets up money, stateList, the money tables, the ranking arrays, the lure object and
 * an empty ten-slot history. Arrays such as itemList, cardList, getRankList and fishingItemList
 * stay null until loadPlayerData or other code assigns them, and savePlayerData needs them set.
 * For fishing, the selection stored in stateList picks an entry in fishingItemList and itemList,
 * getItemLv turns its experience into a level, and reflectionItemPow copies that level's skill
 * values into itemLure_.
 */
namespace appli.obj
{
	using mySystem.ui;
	using appli.resource;
	using mySystem.io;
	using appli.script;
	using appli.objectBase;
	using mySystem;

#pragma warning disable
	public class Player
	{
        public Player()
        {
            _init();
        }

		public static readonly int CARD_MAX = 99;
		public static readonly string defaultName = "ｽｺﾔｶ自然公園";

		//フィッシングプレイヤ
		public static readonly int MAN = 0;
		public static readonly int WOMAN = 1;

		//釣りエンティティナンバー
		public static readonly int FISHING_NUM = 0;
		public static readonly int FISHING_MAX_SIZE = 1;
		public static readonly int FISHING_NEW_ICON = 2;

		//状態変数ナンバー
		public static readonly int STATE_ITEM_LURE = 0;
		public static readonly int STATE_ITEM_ROD = 1;
		public static readonly int STATE_ITEM_REEL = 2;
		public static readonly int STATE_ITEM_LINE = 3;
		public static readonly int STATE_HOUR = 5;
		public static readonly int STATE_DAY = 6;
		public static readonly int STATE_FOOD_STOCK = 7;
		public static readonly int STATE_WORK_POINT = 8;
		public static readonly int STATE_FIRST_SAVE = 9;
		public static readonly int STATE_PLAYER_TYPE = 10;
		public static readonly int STATE_FISHING_ALL_NUM = 11;//釣り回数
		public static readonly int STATE_FISHING_MASTER_ALL_NUM = 12;//ﾏｽﾀｰ釣り回数
		public static readonly int STATE_FISH_TYPE_ALL_NUM = 13;//連携図鑑で帯化する数
		public static readonly int STATE_MY_LAKE_FOOD_NUM = 14;//池の見立て連携したエサの数
		public static readonly int STATE_PANEL_CONNECT_ALL_NUM = 15;//ｶｰﾄﾞ連携の回数
		public static readonly int STATE_TITLE_NOW = 16;//ﾌﾟﾚｲﾔ-の現在の肩書き
		public static readonly int STATE_GUEST_YEAR = 17;//立った時間
		public static readonly int STATE_TOUR_OPEN = 18;//開いてる時間を更新する
		public static readonly int STATE_TOUR_WAIT = 19;//予約しているかどうか
		public static readonly int STATE_SHOP_COME_TIME = 20;//ｼｮｯﾌﾟかぶりチェック用
		public static readonly int STATE_HARVEST_UP_TIME = 21;//家庭菜園収穫タイム
		public static readonly int STATE_CUSTOM_OFFICE = 22;//今のボード表示数
		public static readonly int STATE_PRESENT_OPEN_PRICE = 23;//今のプレゼント開封金額
		public static readonly int STATE_OPEN_FISHING_AREA = 24;//釣りエリアを開いたかどうか
		/// <summary>
		/// Length of stateList as built in _init; a loaded stateList has whatever length was saved.
		/// </summary>
		public static readonly int STATE_ALL_NUM = 25;

		//have_card用
		public static readonly int CARD_STATE_FIND = 0;
		public static readonly int CARD_STATE_HAVE_NUM = 1;

		public static readonly int RANKING_TYPE_FISH = 0;
		public static readonly int RANKING_TYPE_POPULAR = 1;
		public static readonly int RANKING_TYPE_NATURE = 2;
		/// <summary>
		/// Its seven entries set the width of each rankinList row.
		/// </summary>
		public static readonly string[] rankinStrList = {
								"ﾎｯｺﾘ観光島",
								"まろやか王国",
								"白目川温泉郷",
								"サバ山渓谷",
								"ｶﾐｶﾐ連峰",
								"ﾚｯﾄﾞ樹林平原",
								"ビーパー湖"
   							};

		//recode
		public static readonly int TABLE_INFO_OFFICE = 0;
		public static readonly int TABLE_HOTEL = 1;
		public static readonly int TABLE_RESEACH = 2;
		public static readonly int TABLE_WORK = 3;
		public static readonly int TABLE_FISHING = 4;
		public static readonly int TABLE_TOUR = 5;
		public static readonly int TABLE_AOTHR = 6;
		public static readonly int TABLE_GUEST = 7;
		public static readonly int TABLE_FOOD = 8;
		public static readonly int TABLE_WORK_POINT = 9;
		public static readonly int TABLE_ALL_NUM = 10;

		public static readonly int TABLE_TIME_WEEK = 0;
		public static readonly int TABLE_TIME_MONTH = 1;
		public static readonly int TABLE_TIME_YEAR = 2;

		public static readonly int TABLE_MONEY_IN = 0;
		public static readonly int TABLE_MONEY_OUT = 1;

		////////////////////
		//メンバ
		////////////////////
		public int[][] fishPictureBook;
		public int[][] cardList;
		public Fish[] fishHistory;
		public long haveMoney;//所持金
		public int[] stateList;
		/// <summary>
		/// Indexed by item type, then item index, then record slot such as Item.EXP. The code uses
		/// the same selected index here and in fishingItemList.
		/// </summary>
		public int[][][] itemList;
		public int[] openWorkType;
		public int useCardTypeFocus_ = -1;
		public string playerName = defaultName;
		public int[] getTitleList;
		public int getTitleFocus = 0;
		public int[] openTitle;//開放される肩書き
		public long getTitleTermMoney;
		public int getTitleTermGuest;
		public int[] openDish;//開放されるﾒﾆｭｰ
		public int[] addFishInfo;//要素追加魚情報
		public int[][] harvestList;//家庭菜園収穫リスト
		public int[] openTourList;
		public int[] openService;
		public int[] openPanel;
		public int[][] openResearch;
		public int[][] getRankList;
		public int[] rankingNum;
		public int[][] rankinList;
		public int[][][] moneyTable;
		public int[][] moneyTableAdd;

		//釣り用
		public Item[][] fishingItemList;
		public ObjectBase itemLure_;

		private void _init()
		{
			//--------------------------------
			//釣り用
			itemLure_ = new ObjectBase(ObjectBase.OBJ_TYPE_FISHING_ITEM_LURE);

			//--------------------------------
			//スぺーシャルステータス用状態数
			stateList = new int[STATE_ALL_NUM];

			//所持金
			this.haveMoney = 300000;

			stateList[STATE_ITEM_ROD] = 0;
			stateList[STATE_ITEM_REEL] = 0;
			stateList[STATE_ITEM_LINE] = 0;
			stateList[STATE_ITEM_LURE] = 0;
			stateList[STATE_HOUR] = 0;
			stateList[STATE_DAY] = 12;
			stateList[STATE_FOOD_STOCK] = 20;
			stateList[STATE_FIRST_SAVE] = 0;
			stateList[STATE_FISHING_ALL_NUM] = 0;
			stateList[STATE_FISHING_MASTER_ALL_NUM] = 0;
			stateList[STATE_FISH_TYPE_ALL_NUM] = 0;
			stateList[STATE_TITLE_NOW] = AppData.ERR_NUM;
			stateList[STATE_WORK_POINT] = 30;
			stateList[STATE_TOUR_OPEN] = AppData.NO;
			stateList[STATE_CUSTOM_OFFICE] = 2;
			stateList[STATE_PRESENT_OPEN_PRICE] = 1000;
			stateList[STATE_OPEN_FISHING_AREA] = AppData.NO;

			//--------------------------------
			//売れ高：theThree（金額,回数）,time_week（月・火 ･･･ 日）,inOut（ｲﾝ,ｱｳﾄ）,category_type
			moneyTable = new int[3][][];
			for (int i = 0; i < moneyTable.Length; i++)
			{
				moneyTable[i] = new int[TABLE_ALL_NUM][];
				for (int j = 0; j < moneyTable[i].Length; j++)
				{
					moneyTable[i][j] = new int[2];
				}
			}
			//week,month,year
			moneyTableAdd = new int[TABLE_ALL_NUM][];
			for (int i = 0; i < moneyTableAdd.Length; i++)
			{
				moneyTableAdd[i] = new int[2];
			}

			//--------------------------------
			rankinList = new int[3][];
			for (int i = 0; i < rankinList.Length; i++)
			{
				rankinList[i] = new int[rankinStrList.Length];
			}
			rankingNum = new int[3];

			//--------------------------------
			//釣り記録
			fishHistory = new Fish[10];
		}

		////////////////////
		//ランキングに関わるﾃﾞｰﾀの保存と取得
		////////////////////
		public void rankingShuffle(int[] eventNum)
		{
			MyCanvas mc = MyCanvas.getInstance();

			// Each row is built from a shuffled index list: slot shuffled[j] receives j, so
			// shuffled {2,0,1} gives the row {1,2,0}. Every row uses the first row's width.
			// Out-of-range shuffled values are skipped, and a slot they would have set keeps its
			// earlier value.
			for (int i = 0; i < rankinList.Length; i++)
			{
				var shuffled = mc.getRangeRandArray(0, rankinList[0].Length - 1);
				for (int j = 0; j < rankinList[i].Length; j++)
				{
					if (shuffled[j] < rankinList[i].Length)
					{
						rankinList[i][shuffled[j]] = j;
					}
				}
			}

			// Fixed ranks are copied in their own iteration. Each ERR_NUM entry reruns the draw
			// for every unfixed ranking, so with several ERR_NUM entries the last draw stands.
			for (int i = 0; i < eventNum.Length; i++)
			{
				// ERR_NUM means no fixed rank was given. In that case every ranking without a fixed
				// rank has its number drawn from the band of the highest tier reached in getRankList.
				if (eventNum[i] == AppData.ERR_NUM)
				{
					for (int j = 0; j < getRankList.Length; j++)
					{
						// Rankings past the end of eventNum count as unfixed and are always drawn.
						if (j < eventNum.Length && eventNum[j] != AppData.ERR_NUM)
						{
							continue;
						}
						var work = getRankList[j];
						// Tiers are tested from best to worst, so the best tier flagged YES picks
						// the band. For example, IN_5 set with IN_1 and IN_3 unset draws from
						// getRand(5, 10). With no flag set, the number becomes ERR_NUM.
						if (work[Ranking.COM_RANK_IN_1] == AppData.YES)
						{
							rankingNum[j] = mc.getRand(0, 3);
						}
						else if (work[Ranking.COM_RANK_IN_3] == AppData.YES)
						{
							rankingNum[j] = mc.getRand(3, 5);
						}
						else if (work[Ranking.COM_RANK_IN_5] == AppData.YES)
						{
							rankingNum[j] = mc.getRand(5, 10);
						}
						else if (work[Ranking.COM_RANK_IN_10] == AppData.YES)
						{
							rankingNum[j] = mc.getRand(10, 20);
						}
						else if (work[Ranking.COM_RANK_IN_20] == AppData.YES)
						{
							rankingNum[j] = mc.getRand(20, 50);
						}
						else if (work[Ranking.COM_RANK_IN_50] == AppData.YES)
						{
							rankingNum[j] = mc.getRand(50, 80);
						}
						else if (work[Ranking.COM_RANK_IN_100] == AppData.YES)
						{
							rankingNum[j] = mc.getRand(80, 100);
						}
						else if (work[Ranking.COM_RANK_OUT] == AppData.YES)
						{
							rankingNum[j] = mc.getRand(150, 180); 
						}
						else
						{
							rankingNum[j] = AppData.ERR_NUM;
						}
					}
				}
				else
				{
					rankingNum[i] = eventNum[i];
				}
			}
		}

		////////////////////
		//アイテム情報の取得
		////////////////////
		public Item getItemInfo(int itemType)
		{
			// The type picks both the table row and the stateList slot holding the selected index;
			// fishingItemList must already be assigned.
			return fishingItemList[itemType][stateList[itemType]];
		}

		////////////////////
		//アイテム経験値の取得
		////////////////////
		public int getItemExp(int itemType)
		{
			// Reads the experience slot of the selected item's record, at the same index used in
			// fishingItemList.
			return itemList[itemType][stateList[itemType]][Item.EXP];
		}

		////////////////////////////////
		//セーブ状態
		public void savePlayerData(DataOutputStream output)
		{
			// Set before stateList is written, so the saved copy carries the flag.
			stateList[STATE_FIRST_SAVE] = 1;

			// The write order must mirror loadPlayerData field for field. Jagged arrays are
			// written as a row count followed by each row.
			MyConnection.writeLongToSp(output, haveMoney);
			MyConnection.writeIntArrayToSp(output, stateList);

			MyConnection.writeIntArrayToSp(output, getTitleList);
			MyConnection.writeIntToSp(output, getTitleFocus);
			MyConnection.writeIntArrayToSp(output, openTitle);
			MyConnection.writeLongToSp(output, getTitleTermMoney);
			MyConnection.writeIntToSp(output, getTitleTermGuest);

			MyConnection.writeIntArrayToSp(output, openDish);
			MyConnection.writeIntArrayToSp(output, openService);
			MyConnection.writeIntArrayToSp(output, openPanel);

			MyConnection.writeIntArrayToSp(output, addFishInfo);

			MyConnection.writeIntToSp(output, harvestList.Length);
			for (int i = 0; i < harvestList.Length; i++)
			{
				MyConnection.writeIntArrayToSp(output, harvestList[i]);
			}

			MyConnection.writeIntArrayToSp(output, openTourList);
			MyConnection.writeIntArrayToSp(output, openWorkType);

			MyConnection.writeIntToSp(output, openResearch.Length);
			for (int i = 0; i < openResearch.Length; i++)
			{
				MyConnection.writeIntArrayToSp(output, openResearch[i]);
			}

			MyConnection.writeIntToSp(output, cardList.Length);
			for (int i = 0; i < cardList.Length; i++)
			{
				MyConnection.writeIntArrayToSp(output, cardList[i]);
			}

			MyConnection.writeIntToSp(output, itemList.Length);
			for (int i = 0; i < itemList.Length; i++)
			{
				MyConnection.writeIntToSp(output, itemList[i].Length);
				for (int j = 0; j < itemList[i].Length; j++)
				{
					MyConnection.writeIntArrayToSp(output, itemList[i][j]);
				}
			}

			// No count is written here. loadPlayerData takes the row count from
			// stateList[STATE_FISH_TYPE_ALL_NUM], so fishPictureBook must have exactly that many
			// rows or every later field is read out of step.
			for (int i = 0; i < fishPictureBook.Length; i++)
			{
				MyConnection.writeIntArrayToSp(output, fishPictureBook[i]);
			}

			MyConnection.writeStringToSp(output, playerName);

			// Null slots are skipped, which closes gaps: entries in slots 0 and 3 are saved as two
			// entries and load back into slots 0 and 1.
			int historyCount = 0;
			for (int i = 0; i < fishHistory.Length; i++)
			{
				if (fishHistory[i] != null)
				{
					historyCount++;
				}
			}
			MyConnection.writeIntToSp(output, historyCount);
			for (int i = 0; i < fishHistory.Length; i++)
			{
				if (fishHistory[i] != null)
				{
					fishHistory[i].save(output);
				}
			}

			//売れ高
			MyConnection.writeIntToSp(output, moneyTable.Length);
			for (int i = 0; i < moneyTable.Length; i++)
			{
				MyConnection.writeIntToSp(output, moneyTable[i].Length);
				for (int j = 0; j < moneyTable[i].Length; j++)
				{
					MyConnection.writeIntArrayToSp(output, moneyTable[i][j]);
				}
			}

			//rank
			MyConnection.writeIntToSp(output, getRankList.Length);
			for (int i = 0; i < getRankList.Length; i++)
			{
				MyConnection.writeIntArrayToSp(output, getRankList[i]);
			}

			MyConnection.writeIntToSp(output, rankinList.Length);
			for (int i = 0; i < rankinList.Length; i++)
			{
				MyConnection.writeIntArrayToSp(output, rankinList[i]);
			}
			MyConnection.writeIntArrayToSp(output, rankingNum);
		}

		////////////////////////////////
		//プレイヤのロード
		public bool loadPlayerData(DataInputStream input)
		{
			//所持金
			haveMoney = MyConnection.readLongFromSp(input);
			// The saved stateList replaces the one from _init. It must be read before
			// fishPictureBook, whose row count comes from it.
			stateList = MyConnection.readIntArrayFromSp(input);

			getTitleList = MyConnection.readIntArrayFromSp(input);
			getTitleFocus = MyConnection.readIntFromSp(input);
			openTitle = MyConnection.readIntArrayFromSp(input);
			getTitleTermMoney = MyConnection.readLongFromSp(input);
			getTitleTermGuest = MyConnection.readIntFromSp(input);

			openDish = MyConnection.readIntArrayFromSp(input);
			openService = MyConnection.readIntArrayFromSp(input);
			openPanel = MyConnection.readIntArrayFromSp(input);

			addFishInfo = MyConnection.readIntArrayFromSp(input);

			// Each count read here sizes the outer array before its rows are read, matching the
			// prefixes written by savePlayerData.
			harvestList = new int[MyConnection.readIntFromSp(input)][];
			for (int i = 0; i < harvestList.Length; i++)
			{
				harvestList[i] = MyConnection.readIntArrayFromSp(input);
			}

			openTourList = MyConnection.readIntArrayFromSp(input);
			openWorkType = MyConnection.readIntArrayFromSp(input);

			openResearch = new int[MyConnection.readIntFromSp(input)][];
			for (int i = 0; i < openResearch.Length; i++)
			{
				openResearch[i] = MyConnection.readIntArrayFromSp(input);
			}

			cardList = new int[MyConnection.readIntFromSp(input)][];
			for (int i = 0; i < cardList.Length; i++)
			{
				cardList[i] = MyConnection.readIntArrayFromSp(input);
			}

			itemList = new int[MyConnection.readIntFromSp(input)][][];
			for (int i = 0; i < itemList.Length; i++)
			{
				itemList[i] = new int[MyConnection.readIntFromSp(input)][];
				for (int j = 0; j < itemList[i].Length; j++)
				{
					itemList[i][j] = MyConnection.readIntArrayFromSp(input);
				}
			}

			fishPictureBook = new int[stateList[STATE_FISH_TYPE_ALL_NUM]][];
			for (int i = 0; i < fishPictureBook.Length; i++)
			{
				fishPictureBook[i] = MyConnection.readIntArrayFromSp(input);
			}
		
			//プレイヤネーム
			playerName = MyConnection.readStringToSp(input);

			// Fills slots 0 to historyCount-1 of the existing array. Later slots keep what they
			// held, and a count above the array length throws.
			int historyCount = MyConnection.readIntFromSp(input);
			for (int i = 0; i < historyCount; i++)
			{
				fishHistory[i] = Fish.load(input);
			}

			//売れ高
			moneyTable = new int[MyConnection.readIntFromSp(input)][][];
			for (int i = 0; i < moneyTable.Length; i++)
			{
				moneyTable[i] = new int[MyConnection.readIntFromSp(input)][];
				for (int j = 0; j < moneyTable[i].Length; j++)
				{
					moneyTable[i][j] = MyConnection.readIntArrayFromSp(input);
				}
			}

			//rank
			getRankList = new int[MyConnection.readIntFromSp(input)][];
			for (int i = 0; i < getRankList.Length; i++)
			{
				getRankList[i] = MyConnection.readIntArrayFromSp(input);
			}

			rankinList = new int[MyConnection.readIntFromSp(input)][];
			for (int i = 0; i < rankinList.Length; i++)
			{
				rankinList[i] = MyConnection.readIntArrayFromSp(input);
			}

			//順位
			rankingNum = MyConnection.readIntArrayFromSp(input);

			// Returns true unconditionally once every field has been read.
			return true;
		}


		////////////////////
		//釣りで使用する情報の変換
		////////////////////
		public int[] reflectionItemPow()
		{
			int itemLv;
			int[] _retArray = new int[Item.TYPE_ALL_NUM];
			// The loop index is both an Item.TYPE_* value and a stateList slot, covering lure,
			// rod, reel and line in order.
			for (int i = 0; i < _retArray.Length; i++)
			{
				// fishingItemList, itemList and stateList must all be set before this is called.
				itemLv = getItemLv(i, stateList[i], itemList[i][stateList[i]][Item.EXP]);
				// itemLv is 0 to MAX_LV-1, so this index is always within addSkilPoint.
				int skillPoint = fishingItemList[i][stateList[i]].addSkilPoint[itemLv];

				if (i == Item.TYPE_LURE)
				{
					itemLure_.lureDiveLimit = skillPoint;
				}
				if (i == Item.TYPE_ROD)
				{
					itemLure_.rodThrowPow = skillPoint;
				}
				if (i == Item.TYPE_REEL)
				{
					itemLure_.reelRisePow = skillPoint;
				}
				if (i == Item.TYPE_LINE)
				{
					// Tension is the skill value times 4096, so a skill value of 3 becomes 12288.
					itemLure_.lineMaxTension = skillPoint * 4096;
				}

				// Each returned value is the gain over the previous level. With addSkilPoint
				// {10,14,...} at level 1, the result is 4; at level 0 the entry stays 0.
				if ((itemLv - 1) >= 0)
				{
					_retArray[i] = fishingItemList[i][stateList[i]].addSkilPoint[itemLv] - fishingItemList[i][stateList[i]].addSkilPoint[itemLv - 1];
				}
			}

			// Fixed at 100, whatever items are selected.
			itemLure_.sonarRegistArea = 100;

			return _retArray;
		}

		////////////////////
		//アイテムあげたときのﾚﾍﾞﾙの変更
		////////////////////
		public int getItemLv(int itemType, int itemIndex, int exp)
		{
			int _ret = 0;
			// Counts how many of nextLvExp[1] to nextLvExp[4] the experience reaches, so the
			// result is 0 to 4 and nextLvExp[0] is never checked. With {0,100,250,500,1000} and
			// exp 260, the level is 2. It counts every threshold met rather than stopping at the
			// first miss.
			for (int i = 0; i < fishingItemList[itemType][itemIndex].nextLvExp.Length - 1; i++)
			{
				//経験値が次のレベルの値を満たしていたらレベルを上げる
				if ((fishingItemList[itemType][itemIndex].nextLvExp[(i + 1)] - 1) < exp)
				{
					_ret++;
				}
			}
			return _ret;
		} 
	}
}
