/*
 * Spawns and tracks the items of a level through a single ItemManager object, which is found
 * lazily. createItem(stageNumber) walks about 20 rows per stage. For each row it decides whether
 * to place something from how many rows have passed since the last placement, then picks a column
 * and a type. It hands these to createItem(setType, ...), which expands a coin into a pattern of
 * positions and instantiates each Item2 under this transform. Every created item goes into
 * itemList_, which Item2.getId reads for ids and Item2.delete shrinks. createCollisionList copies
 * the live items into a y-sorted list whenever updateCollisionList_ has been set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ItemManager : MonoBehaviour
{
		public const int COIN_SETPATTERN_TATE = 0;	//タテ直線
		public const int COIN_SETPATTERN_YOKO = 1;	//ヨコ直線
		public const int COIN_SETPATTERN_CIRCLE = 2;	//円状
		public const int COIN_SETPATTERN_SEMICIRCLE = 3;	//半円
		public const int COIN_SETPATTERN_BUNDLE = 4;	//だんご
		public const int COIN_SETPATTERN_BEZIER = 5;	//ベジェ
		public const int COIN_SETPATTERN_MAX = 6;
		
		/// <summary>
		/// Indexed by the number of rows since the last placed row, clamped to 0..5. A gap of 1
		/// gives 9, 2 gives 21, 3 and 4 give 25, and 5 or more gives 100; createItem compares this
		/// against a random roll from 0 to 100.
		/// </summary>
		private static int[] CH_LINE_RATE = new int[]{
			0 , 9 , 21 , 25 , 25 , 100
		};

		
		//生成時の平行移動割合
		public static int[] COIN_SETPATTERNRATE = new int[]{
			5 , 2 , 10 , 5 , 10 , 0
		};
		
		//生成時の比率
		public static int[] COIN_SETPATTERNRATE2 = new int[]{
			5 , 5 , 10, 5 , 10 , 5
		};

		public List<Item2> itemList_;
		/// <summary>
		/// Address row of the most recent placement; createItem(stageNumber) measures the row gap
		/// from it, and init resets it to 0. It is kept across calls, so the gap carries over stage
		/// boundaries.
		/// </summary>
		[HideInInspector] int priSetAddressY;
		/// <summary>
		/// createCollisionList does its work only while this is true, and clears it.
		/// </summary>
		public bool updateCollisionList_;
		/// <summary>
		/// Index 0 is the small rice ball and index 1 the big one.
		/// </summary>
		public Sprite[] onigiriSprite_;
		/// <summary>
		/// Update and setType index up to 7 here: entries 0 to 3 animate the small coin and entries
		/// 4 to 7 the big coin.
		/// </summary>
		public Sprite[] coinSprite_;

		//高精度のコリジョンリスト
		public List<Item2> collision_itemList_high_;

		private static ItemManager instance_;
		
		//--------------------------------------
		
		public static ItemManager getInstance(){
			// The first call finds the GameObject named "ItemManager" and runs init, which
			// replaces itemList_; later calls return the cached component.
			if(instance_ == null){
				instance_ = (ItemManager)GameObject.Find("ItemManager")
						.GetComponent("ItemManager");
				instance_.init();
			}
			return instance_;
		}

		//--------------------------------------
		//初期化
		public void init()
		{
			//ブロックリストの初期化
			itemList_ = new List<Item2>();
			priSetAddressY = 0;
		}
		//削除
		public void delete(){
			if(itemList_.Count > 0)
			{	//-1されていくので、常に0番目を削除するようにする
				// Each Item2.delete removes that item from itemList_, so index 0 is always the
				// next item, and the loop stops once the count reaches 0.
				while(true){
					if(itemList_.Count == 0){
						break;
					}
					Item2 target = itemList_[0];
					//削除
					target.delete();
				}
				//保険でクリア
				itemList_.Clear();
			}
		}
		
		// Use this for initialization
		void Start ()
		{
			// collision_itemList_high_ is created in Start, not in init, so createCollisionList
			// needs Start to have run first.
			collision_itemList_high_ = new List<Item2>();
		}
	
		// Update is called once per frame
		void Update ()
		{
			
		}
		
		public void createItem(int stageNumber){
			//ステージ番号ごとに約20行ずつ区切る
			int startLine = (int)(stageNumber * 20.000002f);
			// Stage n covers rows from (int)(n × 20.000002) up to, but not including, the next
			// stage's start; stage 1 gives rows 20 to 39.
			int endLine = (int)((stageNumber + 1) * 20.000002f);
			//初回のみ、コイン生成開始を少し下にすることでゲームスタートしてすぐ出現にならないようにする
			if(stageNumber == 0){
				// For stage 0 this gives 20 / 2 = 10, so rows 0 to 9 get nothing.
				startLine = (endLine) / 2;
			}

			//行ごとにやる
			for(int j=startLine ; j<endLine ; j++){
				int createRate = 0;
				// A row right after the last placement has a gap of 1 and a 9 percent rate. The
				// gap grows while rows are skipped and reaches 100 at five rows; since
				// Random.value never exceeds 1, a rate of 100 always places.
				int chLineRateIv = j - priSetAddressY;
				chLineRateIv = UtilGame.clamp(chLineRateIv , 0 , CH_LINE_RATE.GetLength(0)-1);
				createRate = CH_LINE_RATE[chLineRateIv];
				
				//とりあえず生成しないエリア用に考えて
				if(createRate < UnityEngine.Random.value * 100){
					continue;
				}
				// Row 0 is never used, even when the roll passes, and priSetAddressY stays
				// unchanged for it.
				if(j < 1){
					continue;
				}
				priSetAddressY = j;
				
				//横
				int xAddress_ = (int)UtilGame.rateConvert( UnityEngine.Random.value ,
	                                                      0.0f , 1.0f , 
	                                                      BlockManager.blockBaseAddressX_[0] , 
	                                                      BlockManager.blockBaseAddressX_[1] , true);
				
				// The type is drawn once per row, and createMode 0 sends coins through
				// COIN_SETPATTERNRATE in getSetCoinPosList.
				int setType = Item2.getType();
				
				//描画物置き
				createItem(setType , xAddress_ , j , 0);
			}
		}
		
		public void deleteObject(Item2 item){
			// Removes every entry with a matching id, walking backwards so that RemoveAt does not
			// skip the entry that shifts down into the freed index.
			for(int i = itemList_.Count - 1;i >= 0;i--){
				Item2 target = itemList_[i];
				if(target.id_ == item.id_){
					//削除
					itemList_.RemoveAt(i);
					MonoBehaviour.Destroy(target);
				}
			}
		}
		
		//コインセットのパターン
		public List<Vector3> getSetCoinPosList(Vector3 pos,int createMode){
			List<Vector3> posList = new List<Vector3>();
			
			//種類決め
			int pattern = 0;
			// createMode 0 draws from COIN_SETPATTERNRATE, whose last entry (the Bezier pattern,
			// 5) is 0; any other mode draws from COIN_SETPATTERNRATE2. Pattern numbers match the
			// COIN_SETPATTERN_ constants.
			if(createMode == 0){
				pattern = UtilGame.getAryRateIndex2(COIN_SETPATTERNRATE);
			}else{
				pattern = UtilGame.getAryRateIndex2(COIN_SETPATTERNRATE2);
			}
			
			// If the drawn pattern is none of 0 to 5, the list comes back empty.
			int mai = 1;
			//コイン配置
			if(pattern == 0){
				// Random.Range with int bounds excludes the maximum, so this makes 3 to 5 coins
				// spaced 0.25 upward from pos.
				mai = UnityEngine.Random.Range(3 , 6);
				for(int i=0;i<mai;i++){
					Vector3 initpos = new Vector3(pos.x , pos.y + 0.25f * i , pos.z);
					posList.Add(initpos);
				}
			}else if(pattern == 1){
				// Same count rule as the vertical line, but spaced 0.2 to the right.
				mai = UnityEngine.Random.Range(3 , 6);
				for(int i=0;i<mai;i++){
					Vector3 initpos = new Vector3(pos.x + 0.2f * i , pos.y , pos.z);
					posList.Add(initpos);
				}
			}else if(pattern == 2){
				//円
				mai = 8;
				for(int i=0;i<mai;i++){
					// Eight coins on a circle of radius 0.15 around pos; the angle is truncated to
					// whole degrees before it is turned into radians.
					int angle = (int)UtilGame.rateConvert(i , 0 , mai , 0.0f , 360.0f , true);
					float rad = angle * Mathf.Deg2Rad;
					float r = 0.15f;
					float addxPos = r * Mathf.Cos(rad);
					float addyPos = r * Mathf.Sin(rad);
					Vector3 initpos = new Vector3(pos.x + addxPos , pos.y + addyPos , pos.z);
					posList.Add(initpos);
				}
			}else if(pattern == 3){
				//半円
				mai = 5;
				for(int i=0;i<mai;i++){
					int angle = (int)UtilGame.rateConvert(i , 0 , mai-1 , 0.0f , 180.0f , true);
					float rad = angle * Mathf.Deg2Rad;
					float r = 0.15f;
					float addxPos = r * Mathf.Cos(rad);
					float addyPos = r * Mathf.Sin(rad);
					Vector3 initpos = new Vector3(pos.x + addxPos , pos.y + addyPos , pos.z);
					posList.Add(initpos);
				}
			}else if(pattern == 4){
				//だんご
				mai = 9;
				float w = 0.3f;
				for(int i=0;i<mai;i++){
					// Nine coins in a 3 by 3 block of width 0.3: i % 3 picks the column and i / 3
					// the row, so i = 5 lands in column 2, row 1.
					float addxPos = UtilGame.rateConvert(i % 3 , 0 , 3 , 
						-w/2 , w/2 , true);
					float addyPos = UtilGame.rateConvert(i / 3 , 0 , 3 , 
						-w/2 , w/2 , true);
					Vector3 initpos = new Vector3(pos.x + addxPos , pos.y + addyPos , pos.z);
					posList.Add(initpos);
				}
			}else if(pattern == 5){
				//ベジェ
				
				float rate_ = UnityEngine.Random.value;
				float yMin = 0.4f;
				float yMax = 0.6f;
				
				//横
				mai = (int)UtilGame.rateConvert(rate_ , 0.0f , 1.0f , 5.0f , 7.0f , true);
				float addYAgl = UtilGame.rateConvert(rate_ , 0.0f , 1.0f , yMin , yMax , true);
				// With yMin 0.4 and yMax 0.6, addX is drawn from 0.4 × 250 / 100 = 1.0 to 1.5, and
				// its sign is then flipped about half the time.
				float addX = UnityEngine.Random.Range(yMin * 250/100 , yMax * 250/100);
				float addY = addYAgl * -1.0f;
				if(UnityEngine.Random.value * 100 < 50){
					addX *= -1;
				}

				// The control points form a hump: start at pos, rise by addYAgl, move across by
				// addX at that height, then drop by addY (equal to -addYAgl). The last control
				// point therefore lies at pos.y, addX to the side.
				Vector3 pos1 = new Vector3(pos.x , pos.y , pos.z);
				Vector3 pos2 = new Vector3(pos.x , pos.y + addYAgl , pos.z);
				Vector3 pos3 = new Vector3(pos.x + addX , pos.y + addYAgl , pos.z);
				Vector3 pos4 = new Vector3(pos.x + addX , pos.y + addYAgl + addY , pos.z);

				for(int i=0 ; i<mai; i++){
					float tt = UtilGame.rateConvert(i , 0 , mai-1 , 0.0f , 1.0f  , true);
					Vector3 bpos = UtilGame.getBezierPos(tt , pos1 , pos2 , pos3 , pos4);
					posList.Add(bpos);
				}

			}

			return posList;
		}
		
		//ベジェ曲線コインのみ
		public List<Vector3> getSetCoinPosListOnlyBezier(Vector3 pos1,Vector3 pos2){
			List<Vector3> posList = new List<Vector3>();
			
			int mai = 5;

			//ベジェ
			
			float rate_ = UnityEngine.Random.value;
			float yMin = 0.4f;
			float yMax = 0.6f;
			
			//横
			mai = (int)UtilGame.rateConvert(Mathf.Abs(pos1.x - pos2.x) , 0.5f , 1.0f , 5.0f , 10.0f , true);
			float addYAgl = UtilGame.rateConvert(rate_ , 0.0f , 1.0f , yMin , yMax , true);

			Vector3 p1 = new Vector3(pos1.x , pos1.y , pos1.z);
			// Both middle control points sit addYAgl above pos2.y, while the outer control points
			// are pos1 and pos2 themselves.
			Vector3 p2 = new Vector3(pos1.x , pos2.y + addYAgl , pos1.z);
			Vector3 p3 = new Vector3(pos2.x , pos2.y + addYAgl , pos2.z);
			Vector3 p4 = new Vector3(pos2.x , pos2.y , pos2.z);
			

			for(int i=0 ; i<mai; i++){
				float tt = UtilGame.rateConvert(i , 0 , mai-1 , 0.0f , 1.0f  , true);
				Vector3 bpos = UtilGame.getBezierPos(tt , p1 , p2 , p3 , p4);
				posList.Add(bpos);
			}
			return posList;
		}
		
		
		//描画物インスタンス置き
		public void createItem(int setType , int addressX , int addressY , int createMode){

			// Only TYPE_COIN expands into a pattern; the other three types, including the big
			// coin, place one item at the given address.
			if(setType == Item2.TYPE_COIN){
				//ワールド座標に変換
				Vector3 v_ = StagePartsManager.getWorldPos(new int[]{addressX , addressY} );
				
				//種類決め
				List<Vector3> posList = getSetCoinPosList(v_ , createMode);
				
				for(int j=0;j<posList.Count;j++){
					
					Vector3 initpos = posList[j];
					//なんの映像を映すか
					int[] address_ = StagePartsManager.getAddress(initpos);
					// Each pattern position is turned back into an address and dropped when its
					// column falls outside blockBaseAddressX_[0] to blockBaseAddressX_[1]-1, so
					// patterns near a wall come out partial.
					if(address_[0] < BlockManager.blockBaseAddressX_[0] || address_[0] > BlockManager.blockBaseAddressX_[1]-1){
						continue;
					}
					Item2 comp = Item2._Instantiate(setType , address_[0] , address_[1]);
					comp.transform.parent = this.transform;
					
					//初期位置
					comp.transform.position = new Vector3(initpos.x , initpos.y , -0.1f);
					// initPos_ records the spawn position, which Item2.Update uses as the base of
					// the pickup rise. Coins sit at z -0.1, while single items sit at z 0.
					comp.initPos_ = new Vector3( comp.transform.position.x ,
												comp.transform.position.y ,
												comp.transform.position.z );
					//スケール
					comp.transform.localScale = new Vector2(Item2.TYPE_SCALE[setType] , Item2.TYPE_SCALE[setType]);
					//配置とする
					itemList_.Add(comp);
				}				
				
			}else{
				// Runs once; here continue just means nothing is placed.
				for(int j=0;j<1;j++){
					//置けるところが足りなかったら出さない
					if(addressX < BlockManager.blockBaseAddressX_[0] || 
						addressX > BlockManager.blockBaseAddressX_[1]-1){
						continue;
					}
					
					Vector3 v_ = StagePartsManager.getWorldPos(new int[]{addressX , addressY} );
					float x = v_.x;
					float y = v_.y;
					
					
					//コンポーネント作成
					Item2 comp = Item2._Instantiate(setType , addressX , addressY);
					comp.transform.parent = this.transform;
					
					//位置決め
					comp.gameObject.transform.position = new Vector3(x , y , 0);
					comp.initPos_ = new Vector3( comp.transform.position.x ,
												comp.transform.position.y ,
												comp.transform.position.z );
					//スケール
					comp.gameObject.transform.localScale = new Vector2(Item2.TYPE_SCALE[setType] , Item2.TYPE_SCALE[setType]);
					
					//配置とする
					itemList_.Add(comp);
				}
			}
		}
		
		//おにぎりダッシュ時のコインベジェ
		public void createItemBezierCoin(Vector3 pos1 , Vector3 pos2){
			//種類決め
			List<Vector3> posList = getSetCoinPosListOnlyBezier(pos1 , pos2);
			
			for(int j=0;j<posList.Count;j++){
				
				Vector3 initpos = posList[j];
				//なんの映像を映すか
				int[] address_ = StagePartsManager.getAddress(initpos);
				if(address_[0] < BlockManager.blockBaseAddressX_[0] || address_[0] > BlockManager.blockBaseAddressX_[1]-1){
					continue;
				}
				// Same placement path as the pattern coins, but always with small coins along the
				// curve.
				Item2 comp = Item2._Instantiate(Item2.TYPE_COIN , address_[0] , address_[1]);
				comp.transform.parent = this.transform;
				
				//初期位置
				comp.transform.position = new Vector3(initpos.x , initpos.y , -0.1f);
				comp.initPos_ = new Vector3( comp.transform.position.x ,
											comp.transform.position.y ,
											comp.transform.position.z );
				//スケール
				comp.transform.localScale = new Vector2(Item2.TYPE_SCALE[Item2.TYPE_COIN] , Item2.TYPE_SCALE[Item2.TYPE_COIN]);
				//配置とする
				itemList_.Add(comp);
			}				
		}
		
		
		//衝突処理を高速化するため、あらかじめグループ化しておく
		public void createCollisionList(){
			
			//更新する必要がないならやめる
			if(isUpdateCollisionList() == false){
				return;
			}
			// The flag is cleared before rebuilding, so one request triggers one rebuild.
			updateCollisionList_ = false;
			
			//クリア
			if(collision_itemList_high_.Count > 0){
				collision_itemList_high_.Clear();
			}
			
			//ひとつずつ入れていく
			for(int i = 0 ;i < itemList_.Count ;i++)
			{
				Item2 obj = itemList_[i];
				//nullになっていることもあるので
				if(obj == null){
					// Unity's overloaded equality also treats destroyed components as null, so
					// destroyed items are left out.
					continue;
				}
				//リストに入れる
				this.collision_itemList_high_.Add(obj);
			}

			this.collision_itemList_high_.Sort((a,b) => {
				// Sorts ascending by y. The difference is scaled by 100 and truncated, so items
				// less than 0.01 apart compare as equal: 0.005 × 100 = 0.5 becomes 0.
				return (int)((a.transform.position.y - b.transform.position.y) * 100);				
			});
		}

		public bool isUpdateCollisionList(){
			return updateCollisionList_;
		}
}
