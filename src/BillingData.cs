/*
 * Tracks the purchase record of one store product. load fills the fixed columns (product id,
 * catalog index, goods id, manage type, flag) from a tab-separated line. serialize and deserialize
 * carry only the purchase state, in a fixed field order. The static lookups scan the AppData2
 * singleton's billingData_ array, either by product id or for the next record to buy for an item.
 * getBaseBillingData and getItemData follow baseDataId_ and then the catalog row's itemDataId_,
 * each used as an array index.
 */
using System;

using UnityEngine;


using System.IO;


public class BillingData {

	[HideInInspector]
	public AppData2 apdat_;

	public int id_;
	public int flag_;
	public int state_;
	public int stateCnt_;
	public bool new_;

	private bool isPurchase_;
	public string name_;

	public string orderId_;
	public long purchaseTime_;
	public string purchaseTimeStr_;
	public int purchaseState_;

	public string productId_;
	public int baseDataId_;
	public int goodsId_;

	public int manageType_;

	/**
	 * コンストラクタ
	 */
	public BillingData(){
		// getBaseBillingData and getItemData read their arrays through this stored reference.
		apdat_ = AppData2.getInstance();
	}

	/**
	 * コンストラクタ
	 * @param src
	 */
	public BillingData( string src ){
		apdat_ = AppData2.getInstance();
		this.load( src );
	}

	/**
	 * csvから読み込み
	 * @param src
	 */
	public void load( string src ){
		int i = 0;
		String[] list;

		list = StringUtil2.split(src, "\t");

		// Column order is id, product id, catalog row index, goods id, manage type, flag. Too few
		// fields or a non-numeric value throws, as in BaseBillingData.load.
		id_ = int.Parse( list[i++] );
		productId_ = list[i++];
		baseDataId_ = int.Parse( list[i++] );
		goodsId_ = int.Parse( list[i++] );
		manageType_ = int.Parse( list[i++] );
		flag_ = int.Parse( list[i++] );
	}

	//==============================================
	// セーブファイルとの一貫性確保のため
	//==============================================

	/** 状態を記録する */
	public void serialize(BinaryWriter bw) {
		//nullは空文字に変換
		if( name_ == null ){
			name_ = "";
		}

		if( orderId_ == null ){
			orderId_ = "";
		}

		if( purchaseTimeStr_ == null ){
			purchaseTimeStr_ = "";
		}

		// The write order must match deserialize exactly: bool, name, order id, long time, time
		// string, int state. Changing either side alone misreads saved data.
		StreamUtil2.writeBoolean( bw, isPurchase_ );
		StreamUtil2.writeString( bw, name_ );
		StreamUtil2.writeString( bw, orderId_ );
		StreamUtil2.writeLong( bw, purchaseTime_ );
		StreamUtil2.writeString( bw, purchaseTimeStr_ );
		StreamUtil2.writeInt( bw, purchaseState_ );
	}

	/** 状態を復帰する */
	public void deserialize(BinaryReader br) {
		isPurchase_ = StreamUtil2.readBoolean(br);
		name_ = StreamUtil2.readString(br);
		orderId_ = StreamUtil2.readString(br);
		purchaseTime_ = StreamUtil2.readLong(br);
		purchaseTimeStr_ = StreamUtil2.readString( br );
		purchaseState_ = StreamUtil2.readInt( br );
	}

	//==============================================
	// 新規起動やゲームデータの初期化
	//==============================================

	/** 初期化 */
	public void init() {
		isPurchase_ = false;
		name_ = string.Empty;
		orderId_ = string.Empty;
		purchaseTime_ = 0;
		purchaseTimeStr_ = string.Empty;
		purchaseState_ = 0;
	}

	/** 新しく始める時の初期化 */
	public void newGame() {
		init();
	}

	/** ステートを変更する */
	public void changeState(int state) {
		state_ = state;
		stateCnt_ = 0;
	}

	/**
	 * 指定したproductIdの課金データを返す
	 * 
	 * @param productId プロダクトID
	 * @return
	 */
	public static BillingData getBillingDataFromProductId( string productId ){
		BillingData dat;

		AppData2 apdat = AppData2.getInstance();
		// Linear scan in array order. The first record whose productId_ equals the argument is
		// returned, and null is returned when none matches.
		for(int i=0;i<apdat.billingData_.GetLength(0);i++){
			dat = apdat.billingData_[i];

			if( dat.productId_.Equals( productId ) ){
				return dat;
			}
		}

		return null;
	}

	public BaseBillingData getBaseBillingData(){
		// baseDataId_ must be a valid index into baseBillingData_, or this throws.
		return apdat_.baseBillingData_[ baseDataId_ ];
	}

	public ItemData getItemData() {
		// Two hops: this record's catalog row, then that row's itemDataId_ used as an index into
		// itemData_.
		return apdat_.itemData_[ getBaseBillingData().itemDataId_ ];
	}

	/**
	 * 指定した商品の次の課金情報を返す
	 * 
	 * @param itemData 商品
	 * @return
	 */
	public static BillingData getRestBillingDataFormItemData( ItemData itemData ){
		AppData2 apdat = AppData2.getInstance();

		// 課金情報を取得
		BaseBillingData baseBillingDat = null;
		// Only the first catalog row whose itemDataId_ matches the item is used. Later rows for
		// the same item are never considered.
		for(int i=0;i<apdat.baseBillingData_.GetLength(0);i++){
			if( apdat.baseBillingData_[i].itemDataId_ == itemData.id_ ){
				baseBillingDat = apdat.baseBillingData_[i];
				break;
			}
		}

		if( baseBillingDat == null ){
			UnityEngine.Debug.Log("★★★★★ BillingData.cs getRestBillingDataFormItemData() baseBillingData == null ★★★★★");
			return null;
		}

		// The branch follows the catalog row's manage type. For a consumable, the method returns
		// the first linked record whose own manageType_ is also consume, ignoring purchase state.
		// Otherwise it returns the first linked record not yet purchased: with two managed records
		// A and B for one item and A already bought, it returns B.
		if( baseBillingDat.isManageTypeConsume() ){
			// 消費型なら残り数から見つけます
			for(int i=0;i<apdat.billingData_.GetLength(0);i++){
				BillingData billingDat = apdat.billingData_[i];
				if( billingDat.getBaseBillingData().id_ == baseBillingDat.id_ &&
					billingDat.isManageTypeConsume() ) {
					return billingDat;
				}
			}
		} else {
			// 管理型なら未購入から見つけます
			for(int i=0;i<apdat.billingData_.GetLength(0);i++){
				BillingData billingDat = apdat.billingData_[i];
				if( billingDat.getBaseBillingData().id_ == baseBillingDat.id_ &&
					!billingDat.getIsPurchase() ) {
					return billingDat;
				}
			}
		}


		// Null here means no linked record met the branch's condition, for example every managed
		// record for the item has been purchased.
		return null;
	}

	/**
	 * 購入情報を設定する
	 */
	public void setPurchaseInfo(bool isPurchase, string orderId, long purchaseTime, string purchaseTimeStr, int purchaseState ) {
		// Overwrites every purchase field but leaves name_ as it is. Null strings passed in here
		// are turned into empty strings by the next serialize.
		isPurchase_ = isPurchase;
		orderId_ = orderId;
		purchaseTime_ = purchaseTime;
		purchaseTimeStr_ = purchaseTimeStr;
		purchaseState_ = purchaseState;
	}

	/**
	 * 名前を設定
	 * @param name
	 */
	public void setName(string name){
		name_ = name;
	}

	/**
	 * フラグを設定する
	 * @param isPurchase
	 */
	public void setIsPurchase(bool isPurchase){
		isPurchase_ = isPurchase;
	}

	/**
	 * 購入されているかを取得する
	 * @return
	 */
	public bool getIsPurchase(){
		return isPurchase_;
	}


	/**
	 * 消耗品かどうかを取得する
	 * @return
	 */
	public bool isManageTypeConsume() {
		// Reads this record's own manageType_, which is loaded separately from the catalog row's
		// value and is checked on its own in getRestBillingDataFormItemData.
		return manageType_ == BaseBillingData.MANAGETYPE_CONSUME;
	}
}
