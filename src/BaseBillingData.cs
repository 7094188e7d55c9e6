/*
 * Holds one catalog row for a purchasable item, parsed by load from a tab-separated line in a
 * fixed column order. BillingData records use baseDataId_ as an array index to reach these rows,
 * and they call isManageTypeConsume to tell consumable items from managed ones. The serialize,
 * deserialize and init hooks are empty, so they neither save nor reset any field here.
 */
using System;

using UnityEngine;
using System.IO;


public class BaseBillingData {

	// 課金アイテム管理種別
	public const int MANAGETYPE_MANAGE = 0; //管理
	public const int MANAGETYPE_CONSUME = 1; //消費
	public const int MANAGETYPE_SUBSCRIPTION = 2; //サブスクリプション

	[HideInInspector]
	public int id_;
	public int flag_;
	public int state_;
	public int stateCnt_;
	public bool new_;

	public int type_;
	public int manageType_;

	public string name_jp_;
	public string name_en_;
	public int price_jp_;
	public int price_en_;
	public int itemDataId_;

	public string explain_; // 仕様

	public BaseBillingData(){}

	public BaseBillingData( string src ){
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

		// Columns are read in this order: id, type, manage type, Japanese name, English name, two
		// prices, item data id, explanation, flag. A line with fewer than ten fields throws
		// IndexOutOfRangeException, and a non-numeric value in a numeric column throws
		// FormatException from int.Parse.
		id_			= int.Parse( list[i++] );
		type_		= int.Parse( list[i++] );
		manageType_	= int.Parse( list[i++] );
		name_jp_	= list[i++];
		name_en_	= list[i++];
		price_jp_	= int.Parse( list[i++] );
		price_en_	= int.Parse( list[i++] );
		itemDataId_	= int.Parse( list[i++] );
		explain_ 	= list[i++];
		flag_		= int.Parse( list[i++] );
	}

	//==============================================
	// セーブファイルとの一貫性確保のため
	//==============================================

	/** 状態を記録する */
	public void serialize(BinaryWriter bw) {
	}

	/** 状態を復帰する */
	public void deserialize(BinaryReader br) {
	}

	//==============================================
	// 新規起動やゲームデータの初期化
	//==============================================

	/** 初期化 */
	public void init() {
	}

	/** 新しく始める時の初期化 */
	public void newGame() {
		init();
	}

	/** ステートを変更する */
	public void changeState(int state) {
		state_ = state;
		// stateCnt_ restarts at zero on every state change, even when the new state equals the old
		// one.
		stateCnt_ = 0;
	}

	/**
	 * 消耗品かどうかを取得する
	 * @return
	 */
	public bool isManageTypeConsume() {
		return manageType_ == MANAGETYPE_CONSUME;
	}
}
