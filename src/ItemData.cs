/*
 * Holds one shop item's master record, parsed from a tab-separated line, and its per-save
 * progress: state, owned count and a yen price. newGame seeds state and counts from the init
 * flags, and setting caches the items flagged FLAG_ITEM00-03 in static fields. buy, isSoldOut,
 * getPriceCoin and the static helpers need those caches filled first. Items whose belongTag_ is 0
 * stand for a cat card and act on the linked CatData; other items change haveNum_. buy applies the
 * purchase, may show a result window, refreshes the shop list and saves.
 */
using System;
using System.IO;
using UnityEngine;

public class ItemData
{
        public const int FLAG_INIT_SHOP = 0x00000001;
        public const int FLAG_INIT_BUY = 0x00000002;
        public const int FLAG_APPEAR_CLEAR = 0x00000004;
        public const int FLAG_ITEM00 = 0x00000008;
        public const int FLAG_ITEM01 = 0x00000010;
        public const int FLAG_ITEM02 = 0x00000020;
        public const int FLAG_ITEM03 = 0x00000040;

	public const int STATE_UNFINDED = 0;
	public const int STATE_FINDED = 1;
	public const int STATE_BUY = 2;
	public const int STATE_ENABLE = STATE_FINDED;
	public const int ICON_CAT = 100;
	public const int ICON_DRESSUP = 200;
	/// <summary>
	/// isSoldOut and buy treat a belongTag_ of 0 as a cat card.
	/// </summary>
	public const int TAG_CAT = 0;


	[HideInInspector]
	public AppData2 apdat_;
	public int id_;
	public int flag_;
	public int state_;
	public int stateCnt_;
	public bool new_;
	public string name_;
	public int belongTag_;
	/// <summary>
	/// Used as an index into apdat_.catData_, not matched against CatData.id_.
	/// </summary>
	public int catDataId_;
	public int icon_;
	int xls_priceCoin_;
	public int xls_priceEn_;
	public int initHaveNum_;
	public string explain_;
	public string wordDescription_;

	public int haveNum_;
	/// <summary>
	/// Set to -1 by init, set through setPriceEn, and saved with the state.
	/// </summary>
	public int priceEn_;
	public int randomPause_;
	public static int[] RANDOM_PAUSE = new int[] {0, 3, 4, 5, 7, 8, 9, 10, 12, 13, 14, 16};

	public void load(string src) {
		int it = 0;
		string[] lines = StringUtil2.split(src, "\t");
		id_ = int.Parse(lines[it++]);
		name_ = lines[it++];
		belongTag_ = int.Parse(lines[it++]);
		catDataId_ = int.Parse(lines[it++]);
		icon_ = int.Parse(lines[it++]);
		xls_priceCoin_ = int.Parse(lines[it++]);
		xls_priceEn_ = int.Parse(lines[it++]);
		initHaveNum_ = int.Parse(lines[it++]);
		explain_ = lines[it++];
		// When the marker occurs, the first six characters (its length) are dropped, and then each
		// <br> becomes a newline.
		if(explain_.IndexOf("<po=m>") != -1) {
			explain_ = explain_.Substring(6);
		}
		explain_ = explain_.Replace("<br>","\n");
		wordDescription_ = lines[it++];
		flag_ = int.Parse(lines[it++]);
	}

	public void init() {
		state_ = STATE_UNFINDED;
		haveNum_ = initHaveNum_;
		priceEn_ = -1;
		randomPause_ = 0;
	}

	/// <summary>
	/// An item starts found if FLAG_INIT_SHOP is set or it starts with copies. It moves on to
	/// STATE_BUY if FLAG_INIT_BUY is set, and new_ is cleared in both cases.
	/// </summary>
	public void newGame() {
		init();
		if (BitUtil2.check(flag_, FLAG_INIT_SHOP) || initHaveNum_ > 0) {
			changeState(STATE_FINDED);
			new_ = false;
		}
		if (BitUtil2.check(flag_, FLAG_INIT_BUY)) {
			changeState(STATE_BUY);
			new_ = false;
		}
	}

	public void changeState(int state) {
		if (state_ == STATE_UNFINDED) {
			new_ = true;
		}
		state_ = state;
		stateCnt_ = 0;
	}

	public static ItemData data_item00_;
        public static ItemData data_item01_;
        public static ItemData data_item02_;
        public static ItemData data_item03_;

	public ItemData() {
		apdat_ = AppData2.getInstance();
	}

	public ItemData(string src) {
		apdat_ = AppData2.getInstance();
		load(src);
	}

	/// <summary>
	/// Run this after apdat_.itemData_ is loaded; for each flag, the last matching item wins.
	/// </summary>
	public static void setting() {
		AppData2 apdat_ = AppData2.getInstance();
		data_item00_ = null;
		data_item01_ = null;
                data_item02_ = null;
		for (int i = 0; i < apdat_.itemData_.GetLength(0); i++) {
			ItemData itemdat = apdat_.itemData_[i];
                        if (BitUtil2.check(itemdat.flag_, FLAG_ITEM00)) {
				data_item00_ = itemdat;
                        }
                        if (BitUtil2.check(itemdat.flag_, FLAG_ITEM01)) {
                                data_item01_ = itemdat;
                        }
                        if (BitUtil2.check(itemdat.flag_, FLAG_ITEM02)) {
                                data_item02_ = itemdat;
                        }
                        if (BitUtil2.check(itemdat.flag_, FLAG_ITEM03)) {
				data_item03_ = itemdat;
			}
		}
	}

	/// <summary>
	/// Indexes 0-2 map to the three cached items, and any other index returns 0. The caches must
	/// already be filled by setting.
	/// </summary>
	public static int getMainGameItemNum(int index) {
		int num = 0;
		if (index == 0) {
			num = data_item00_.haveNum_;
		} else if (index == 1) {
			num = data_item01_.haveNum_;
		} else if (index == 2) {
                        num = data_item02_.haveNum_;
                }
		return num;
	}

	/// <summary>
	/// Passes the count minus one to UtilGame.clampMin with 0 as the floor; an index outside 0-2
	/// does nothing.
	/// </summary>
	public static void useMainGameItemNum(int index) {
		if (index == 0) {
			data_item00_.haveNum_ = UtilGame.clampMin(data_item00_.haveNum_-1, 0);
		} else if (index == 1) {
			data_item01_.haveNum_ = UtilGame.clampMin(data_item01_.haveNum_-1, 0);
                } else if (index == 2) {
                        data_item02_.haveNum_ = UtilGame.clampMin(data_item02_.haveNum_-1, 0);
                }
	}

	public CatData getCatData() {
		return apdat_.catData_[catDataId_];
	}

	public void serialize(BinaryWriter bw) {
		StreamUtil2.writeInt(bw, state_);
		StreamUtil2.writeInt(bw, haveNum_);
		StreamUtil2.writeInt(bw, priceEn_);
	}

	public void deserialize(BinaryReader br) {
		state_ = StreamUtil2.readInt(br);
		haveNum_ = StreamUtil2.readInt(br);
		priceEn_ = StreamUtil2.readInt(br);
	}

	/// <summary>
	/// Receiving copies of an unfound item also marks it found, which sets new_.
	/// </summary>
	public void addNum(int num) {
		haveNum_ = UtilGame.clampMin(haveNum_ + num, 0);
		if (state_ == STATE_UNFINDED) {
			changeState(STATE_FINDED);
		}
	}

	/// <summary>
	/// True only when FLAG_APPEAR_CLEAR is set and at least one stage is not cleared; with no
	/// stages, the item is never secret.
	/// </summary>
	public bool isSecretCat() {
		if (BitUtil2.check(flag_, FLAG_APPEAR_CLEAR)) {
			
			// 全ステージクリアーしていない場合 隠しネコとして除外する
			bool isClear = true;
			for (int i = 0; i < apdat_.stageData_.GetLength(0); i++) {
				if (!apdat_.stageData_[i].isClear_) {
					isClear = false;
					break;
				}
			}
			if (!isClear) {
			    return true;
			}
		}
		return false;
	}

	public void setPriceEn(int priceEn) {
		priceEn_ = priceEn;
	}

	public int getPriceEn() {
		return priceEn_;
	}

	//[追加]ショップ画面で使用
	public bool isSoldOut() {
		// A cat card is sold out once its cat is found. The three chip items never are, and item03
		// is sold out when the stamina maximum is 30 or more.
		if (belongTag_ == 0) {
			if (getCatData().state_ == CatData.STATE_FINDED) {	// 発見済みネコの場合 同じカードなので購入しない
				return true;
			}
		} else {	// アイテムの場合
			if (this.id_ == data_item00_.id_ || this.id_ == data_item01_.id_ || this.id_ == data_item02_.id_) {	// ネコチップスA/B/C
				
			}
			else if (this.id_ == data_item03_.id_ && AppData2.getStaminaMax() >= 30)  {
				return true;
			}
		}
		return false;
	}

	//[追加]
	public bool isSoldOutInServer()
	{
		bool ret = false;

		//次の課金データが存在するかチェック
		BillingData billingData = BillingData.getRestBillingDataFormItemData(this);
		// A null result means no billing entry remains for this item, so it counts as sold out on
		// the server side.
		if (billingData == null) {
			ret = true;
		}
		return ret;
		
	}

	//buyWindow : 購入後window表示するかどうか
	public void buy(bool buyWindow) {
		// A cat card marks its cat found, a chip item adds 5 copies, and item03 adds one copy and
		// restores stamina to the maximum.
		if (belongTag_ == 0) {
			getCatData().changeState(CatData.STATE_FINDED);
		} else {
			if (this.id_ == data_item00_.id_ || this.id_ == data_item01_.id_ || this.id_ == data_item02_.id_) {	// ネコチップスA/B/C
				int num = 5;
				addNum(num);
			} else if (this.id_ == data_item03_.id_) {	// 充実ハート
				int num = 1;
				addNum(num);
				apdat_.recoverStamina(AppData2.getStaminaMax(), true);
			}
		}
		if (buyWindow) {
			MyFormBase2 topForm = apdat_.getTopForm();
			if (topForm != null) {
				SubForm2 subf = SubForm2._Instantiate(3);
				string text = string.Empty;
				// When the window is shown, item03 also calls recoverStamina again before setting
				// its message.
				if (this.id_ == data_item03_.id_) {	// 充実ハート
					text = "ハートが回復しました!";
					apdat_.recoverStamina(AppData2.getStaminaMax(), true);
				} else {
					text = "["+this.name_ + "]の\n購入が完了しました";
				}
				subf.text_ = text;
				subf.createWindow();
				SubForm2.push(subf.gameObject, topForm.gameObject);
			}
			//sound
			if(SingletonMonoBehaviour<SoundManager2>.Instance != null) {
				SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE(55);
			}
		}
		// The shop list is refreshed and the game is saved whether or not a window was shown.
		if (ShopForm.getInstance() != null) {
			ShopForm.getInstance().update_sellList();
		}
		apdat_.saveGame();
	}

	public int getPriceCoin() {
		int val = xls_priceCoin_;
		// item03's coin price rises by 500 per copy held; for example, a base of 1000 with
		// haveNum_ 2 gives 2000.
		if (this.id_ == data_item03_.id_) {	// 充実ハート
			val = val + haveNum_*500;
		}
		return val;
	}
}
