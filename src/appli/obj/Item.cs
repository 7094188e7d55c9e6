/*
 * Describes one fishing item and turns comma-separated text lines into per-type item tables. load
 * parses each line into an Item with five level thresholds and five skill values, groups the
 * results by the leading type number, and returns an array indexed first by type and then by the
 * line's order within that type. Player reads tables of this shape through its fishingItemList
 * field.
 */
namespace appli.obj
{
	using System.Collections.Generic;
	using System;
	using mySystem.ui;

	public class Item
	{

		//戻り値用
		public static readonly int HAVE = 0;
		/// <summary>
		/// Slot of each per-item record in Player.itemList that holds experience points.
		/// </summary>
		public static readonly int EXP = 1;
		public string name = string.Empty;
		public int type;
		public int ID;
		public int[] nextLvExp = new int[MAX_LV];
		public int[] addSkilPoint = new int[MAX_LV];
		public static readonly int MAX_LV = 5;
		public bool soldOut;
		public string explainString = string.Empty;
		public int price;

		//アイテム種類
		public static readonly int TYPE_LURE = 0;
		public static readonly int TYPE_ROD = 1;
		public static readonly int TYPE_REEL = 2;
		public static readonly int TYPE_LINE = 3;
		public static readonly int TYPE_ALL_NUM = 4;

		//ルアー描画位置		0:魚1,1:カエル,2:魚2,3:虫
		//左ｘ、上ｙ、幅、高
		public static readonly int[][][] itemLuredrawInfo = 
		{new[]{
			new[] {0, 0, 13, 7},
			new[] {14, 0, 12, 7},
			new[] {27, 0, 13, 7},
			new[] {41, 0, 11, 8}}, 
		    new[]{
			new[] {0, 8, 12, 9},
		    new[] {12, 8, 13, 9},
		    new[] {25, 7, 15, 10},
			new[] {40, 8, 13, 9}},
		    new[]{
			new[] {0, 18, 14, 7},
			new[] {14, 18, 14, 7},
			new[] {28, 18, 14, 7},
			new[] {42, 18, 14, 7}},
		    new[]{
			new[] {0, 25, 14, 10},
			new[] {16, 25, 14, 10},
			new[] {31, 25, 14, 10},
			new[] {46, 25, 14, 10}
		}};

		public static readonly int LURE_DRAW_TYPE_FISH_1 = 0;
		public static readonly int LURE_DRAW_TYPE_FROG = 1;
		public static readonly int LURE_DRAW_TYPE_FISH_2 = 2;
		public static readonly int LURE_DRAW_TYPE_WORM = 3;

		//種類・価格・名前を設定する関数
		public void setDefState(int type, int price,string name)
		{
			this.type = type;
			this.price = price;
			this.name = name;
		}

		//---------------------------
		//アイテムの情報をロードする
		//---------------------------
		public static Item[][] load(string[] data)
		{
			//仮変数
			List<object>[] itemsByType = new List<object>[TYPE_ALL_NUM];
			for (int q = 0; q < itemsByType.Length; q++)
			{
				itemsByType[q] = new List<object>();
			}

			for (int i = 0; i < data.Length; i++)
			{
				// Each line needs at least twelve fields: type, name, then five pairs of
				// next-level experience and skill points. Fewer fields or non-numeric values
				// throw.
				string[] array = MyCanvas.split(data[i], ",");
				int j = 0;
				//リスト作成
				Item Data = new Item();

				//ロードは始めだけでいいのでif文なしで初期化
				int Type = int.Parse(array[j++]);
				Data.name = array[j++];

				for (int k = 0; k < MAX_LV; k++)
				{
					Data.nextLvExp[k] = int.Parse(array[j++]);
					Data.addSkilPoint[k] = int.Parse(array[j++]);
				}

				// A type outside 0 to TYPE_ALL_NUM-1 throws here. Lines of one type keep their
				// input order, so the second type-2 line becomes result[2][1].
				itemsByType[Type].Add(Data);
			}

			//アイテムタイプで配列数を変更
			Item[][] _retArray = new Item[itemsByType.Length][];
			// Copies each list into an exactly sized array, so empty input yields four empty
			// arrays, not nulls.
			for (int i = 0; i < _retArray.Length; i++)
			{
				_retArray[i] = new Item[itemsByType[i].Count];
				for (int j = 0; j < _retArray[i].Length; j++)
				{
					_retArray[i][j] = (Item)(itemsByType[i][j]);
				}
			}

			return _retArray;
		}

	}

}
