/*
 * Defines one collectible item (a small or big coin or rice ball) and the per-type tables that set
 * its size, score and effects. ItemManager creates each item through _Instantiate, which picks a
 * prefab, runs init and then setType. The manager's itemList_ holds every live item and also
 * supplies ids and sprites. After changeStep moves an item to STEP_GET and credits the user cat,
 * Update animates a short rise by frame count and then calls delete, which takes the item out of
 * the list and destroys its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;


public class Item2 : MonoBehaviour
{
		/// <summary>
		/// Type constants 0 to 3 index every per-type table below (TYPE_IMG_DATA, TYPE_RAND_APPEAR,
		/// TYPE_SCALE, TYPE_SCORE, TYPE_ADDCOIN, TYPE_ONIGIRIMETER), so their order must stay in
		/// step with those arrays.
		/// </summary>
		public const int TYPE_COIN_BIG = 0;
		public const int TYPE_ONIGIRI_BIG = 1;
		public const int TYPE_COIN = 2;
		public const int TYPE_ONIGIRI = 3;
		public const int TYPE_MAX = 4;
		public const int SCORE_BLOCK_BROKEN = 30;
		public const int STEP_NORMAL = 0;
		public const int STEP_GET = 1;
		//--------------------------------------
		[HideInInspector] public int id_;
		[HideInInspector] public Vector3 initPos_;
		[HideInInspector] public int[] address_;
		[HideInInspector] public int type_;
		[HideInInspector] public float imgW_;
		[HideInInspector] public float imgH_;
		[HideInInspector] public int step_;
		/// <summary>
		/// Frames spent in the current step; Update adds one per frame and changeStep resets it to
		/// 0.
		/// </summary>
		[HideInInspector] public int stepCnt_;			
		[HideInInspector] public bool isOnigiriDashCoin_;	//おにぎりダッシュ中に発生したコインかどうか
		public int getCharaId_;			//取ったキャラ
		
		public static float[][] TYPE_IMG_DATA = new float[][]{
			new float[] {0.18f,0.18f},
			new float[] {0.24f,0.24f},
			new float[] {0.12f,0.12f},
			new float[] {0.16f,0.16f},
		};
		
		//ブロックを壊して出現する割合
		public static int[] TYPE_RAND_APPEAR = new int[]{
			9,11,47,55
		};
		//大きさ
		public static float[] TYPE_SCALE = new float[]{
			0.5f,0.65f,0.5f,1.0f
		};
		//スコア
		public static int[] TYPE_SCORE = new int[]{
			20000,150,1000,50
		};
		//得点価値
		public static int[] TYPE_ADDCOIN = new int[]{
			5,0,1,0
		};
		//おにぎりメーター
		public static int[] TYPE_ONIGIRIMETER = new int[]{
			0,450,0,150
		};
		//せり上がりにかかる時間
		public static int[] STEPGET_TIME = new int[]{
			10,20
		};
		
		//--------------------------------------
		//コンストラクター
		public static Item2 _Instantiate(int type , int addressX , int addressY){
			GameObject target = null;
			// TYPE_COIN and TYPE_ONIGIRI use the Item prefab, and the two big types use ItemBig.
			if(type == TYPE_COIN || type == TYPE_ONIGIRI){
				target = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/game/Item"));
			}else{
				target = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/game/ItemBig"));
			}
			Item2 comp = (Item2)target.GetComponent("Item2");
			// init must run before setType, because init resets type_, imgW_ and imgH_ to 0 and
			// setType then fills them in for the real type.
			comp.init(addressX , addressY);
			comp.setType(type);
			return comp;
		}
		
		//コンストラクタ
		public void init(int addressX,int addressY){
			// The new item is not yet in itemList_ here, because ItemManager adds it only after
			// _Instantiate returns.
			id_ = getId();
			
			initPos_ = new Vector3();
			
			//初期化
			address_ = new int[2];
			address_[0] = addressX;
			address_[1] = addressY;
			type_ = 0;
			imgW_ = 0;
			imgH_ = 0;
			
			step_ = 0;
			stepCnt_ = 0;
			
			isOnigiriDashCoin_ = false;
		}

		//--------------------------------------
		//削除
		public void delete(){
			
			//リストから削除
			ItemManager.getInstance().itemList_.Remove(this);
			
			MonoBehaviour.Destroy(this.gameObject);			
		}

		public static int getId(){
			// Returns the smallest id, counting up from 0, that no listed item holds: with ids 0,
			// 1 and 3 in use, id steps to 2 and stops there. At most 999 candidates are checked.
			int id = 0;
			List<Item2> itemList = ItemManager.getInstance().itemList_;
			//ブロックIDが被らないように一応最大1000回ループ
			//(実際にブロックが1000個以上にはならないので大丈夫)
			for(int i=1;i<1000;i++){
				//ブロック番号チェック
				bool checkIv = false;
				foreach(Item2 target in itemList){
					if(target.id_ == id){
						checkIv = true;
						break;
					}
				}
				if(checkIv){
					//すでに被ってるIDがあったら＋１して次のループ
					id++;
				}else{
					//ここまでに見つからなかったらOK
					break;
				}
			}
			return id;
		}
		// Use this for initialization
		void Start ()
		{
				
		}
	
		// Update is called once per frame
		void Update ()
		{
			stepCnt_++;
			
			if(step_ == STEP_NORMAL){
			}else if(step_ == STEP_GET){
				//アイコンのアニメーション
				if(type_ == TYPE_COIN || type_ == TYPE_COIN_BIG){
					// Cycles through four sprites, each shown for four frames: stepCnt_ 9 gives (9
					// % 16) / 4 = 2, so coinSprite_[2] for a small coin or coinSprite_[6] for a
					// big one, whose frames start at index 4.
					int count = (stepCnt_ % 16) / 4;
					GetComponent<SpriteRenderer>().sprite = 
						ItemManager.getInstance().coinSprite_[(type_ == TYPE_COIN_BIG ? 4 : 0) + count];
				}
				
				//移動
				if(stepCnt_ < STEPGET_TIME[0]){
					// For the first STEPGET_TIME[0] (10) frames, the y offset comes from
					// UtilGame.getParabolaValue with 0.4 and a span of twice that time (20), added
					// to initPos_.y. z is pushed to -5 while the item rises.
					float yPos = UtilGame.getParabolaValue(0.4f , STEPGET_TIME[0] * 2 , stepCnt_) + initPos_.y;
					transform.position = new Vector3(initPos_.x , yPos , -5.0f);
				}
				//終端
				if(stepCnt_ >= STEPGET_TIME[STEPGET_TIME.GetLength(0) - 1]){
					renderer.enabled = false;
					this.delete();
				}
			}
		}
		
		public static int getType(){
			// The type comes from UtilGame.getAryRateIndex2 over the TYPE_RAND_APPEAR entries,
			// which are listed in type order.
			int type = UtilGame.getAryRateIndex2(TYPE_RAND_APPEAR);
			return type;
		}
		
		public void setType(int type){
			type_ = type;
			imgW_ = TYPE_IMG_DATA[type][0];
			imgH_ = TYPE_IMG_DATA[type][1];
			
			//置き換え
			if(type == TYPE_COIN){
				// Small and big coins start on coinSprite_[0] and coinSprite_[4], the first frames
				// of the two four-frame runs that Update cycles through.
				GetComponent<SpriteRenderer>().sprite = ItemManager.getInstance().coinSprite_[0];
			}else if(type == TYPE_COIN_BIG){
				GetComponent<SpriteRenderer>().sprite = ItemManager.getInstance().coinSprite_[4];
			}else if(type == TYPE_ONIGIRI){
				GetComponent<SpriteRenderer>().sprite = ItemManager.getInstance().onigiriSprite_[0];
			}else if(type == TYPE_ONIGIRI_BIG){
				GetComponent<SpriteRenderer>().sprite = ItemManager.getInstance().onigiriSprite_[1];
			}
		}

		public void changeStep(int step){
			step_ = step;
			stepCnt_ = 0;
			
			// Effects apply only on entering STEP_GET and only when getCharaId_ matches the user
			// cat's id; any other step just resets the counter. A big coin, for example, adds
			// 20000 score, 5 coins and 0 rice-ball meter.
			if(step == STEP_GET && getCharaId_ == Character.getUserCat().id_){
				Character chara = Character.getUserCat();
				//アイテムの効果
				chara.addScore(TYPE_SCORE[type_]);
				chara.addCoin(TYPE_ADDCOIN[type_]);
				chara.addOnigiriMeter(TYPE_ONIGIRIMETER[type_]);
			}
		}
}
