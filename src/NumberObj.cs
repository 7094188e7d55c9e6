/*
 * Draws an integer as a row of sprite digits under one GameObject, optionally led by a mark
 * sprite. _Instantiate loads the prefab and calls init, which must run before setNumber because
 * init creates numberObjList_. The full setNumber rebuilds one child sprite per digit slot, plus a
 * mark for types 1 to 3. Each frame update_numberObj asks getNumberList for the digits to show,
 * lays them out from pos_ plus offPos_ according to anchor_, and takes each sprite from the image
 * arrays of the AppData2 instance fetched in Start. delete destroys the children and then the
 * object itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//==============================
// 画像数字オブジェクト
//==============================
public class NumberObj : MonoBehaviour
{
	/// <summary>
	/// Source of the resUI_ and resCom_ image arrays that update_numberObj draws from; it is
	/// assigned in Start, which Unity runs before the first Update.
	/// </summary>
	public AppData2			apdat_;

	void Start()
	{
		apdat_ = AppData2.getInstance();
	}

	//==============================
	// インスタンス
	//==============================
	public static NumberObj _Instantiate( GameObject parent )
	{
		// 画像数字オブジェクトの生成
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/DrawObj/NumberObj" ) );
		// スキャン
		NumberObj comp = (NumberObj)obj.GetComponent( "NumberObj" );
		// 初期化
		comp.init();

		// オブジェクトに追加
		if( parent != null ){
			// The new object takes the parent's layer as well as its transform; with a null parent
			// it stays at the scene root.
			comp.transform.parent = parent.transform;
			comp.gameObject.layer = parent.layer;
		}
		return comp;
	}
	
	//==============================
	// 初期化
	//==============================
	public void init()
	{
		// With digitMax_ 0 and an empty list, update_numberObj draws nothing until setNumber is
		// called.
		disp_ = true;
		spriteId_ = 0;
		pos_ = new Vector3( 0, 0, 0 );
		offPos_ = new Vector3( 0, 0, 0 );
		number_ = 0;
		numberWidth_ = 0.0f;
		digitMax_ = 0;
		padding_ = 0.0f;
		anchor_ = 0;
		isDispZero_ = false;
		isAllPoint_ = false;
		numberObjList_ = new List<GameObject>();

		markObj_ = null;
		commaObj_ = null;
	}

	//==============================
	// 削除
	//==============================
	public void delete()
	{
		// 数字オブジェクトの消去
		for( int i = numberObjList_.Count - 1 ; i >= 0; --i ){
			Destroy( numberObjList_[i] );
		}
		// 種類オブジェクトの消去
		if( markObj_ != null ){
			Destroy( markObj_ );
		}
		// カンマオブジェクトの消去
		if( commaObj_ != null ){
			for( int i = commaObj_.GetLength(0) - 1; i >= 0; --i ){
				Destroy( commaObj_[i] );
			}
		}
		// 自分の消去
		Destroy( gameObject );
	}

	//==============================
	// 数値オブジェクト更新
	//==============================
	void Update()
	{
		update_numberObj();
	}

	//==============================
	// 文字セット
	//==============================
	public void setNumber( int spriteId, Vector3 pos, long number, int digitMax, float padding, int anchor, bool isDispZero )
	{
		// Passes type 0 (TYPE_NORMAL), so no mark sprite is made and any earlier mark is
		// destroyed.
		setNumber( spriteId, pos, number, digitMax, padding, anchor, isDispZero, 0 );
	}
	/// <summary>
	/// Every call replaces the digit sprites under this object with digitMax new ones in
	/// numberObjList_. getNumberList walks that list but scales by digitMax_, so the two must
	/// match.
	/// </summary>
	public void setNumber( int spriteId, Vector3 pos, long number, int digitMax, float padding, int anchor, bool isDispZero, int type )
	{
		// 表示する
		setDisp( true );

		// offPos_ and isAllPoint_ are cleared on every call, so callers must set them again after
		// setNumber.
		spriteId_ = spriteId;
		pos_ = pos;
		offPos_ = new Vector3( 0, 0, 0 );
		number_ = number;
		// Width of one digit slot; spriteId must be 0 to 4, the index range of SPRITE_WIDTH.
		numberWidth_ = SPRITE_WIDTH[ spriteId ];
		digitMax_ = digitMax;
		padding_ = padding;
		anchor_ = anchor;
		isDispZero_ = isDispZero;
		isAllPoint_ = false;
		type_ = type;
		// The old digit sprites and the old mark are destroyed before new ones are made, so
		// repeated calls do not pile up children.
		for( int i = numberObjList_.Count - 1 ; i >= 0; --i ){
			Destroy( numberObjList_[i] );
		}
		numberObjList_.Clear();
		if( markObj_ != null ){
			Destroy( markObj_ );
			markObj_ = null;
		}
		// One child is made for every slot, even for leading zeros that will not be shown;
		// update_numberObj turns off the renderers of the extra slots.
		for( int i = 0 ; i < digitMax; ++i )
		{
			// 数字オブジェクトの生成
			GameObject o = null;
			o = (GameObject)Instantiate( Resources.Load( "Prefabs/DrawObj/NumberObj2" ) );

			// 自身に追加
			o.transform.parent = transform;
			o.gameObject.layer = gameObject.layer;
			// リストに格納
			numberObjList_.Add( o );
		}

		// Types 1, 2 and 3 each create the same prefab as the mark; they differ only in the image
		// and position chosen in update_numberObj.
		if( type_ == 1 ){
			//================
			// 神千円

			// 種類オブジェクトの生成
			markObj_ = (GameObject)Instantiate( Resources.Load( "Prefabs/DrawObj/NumberObj2" ) );
			// 自身に追加
			markObj_.transform.parent = transform;
			markObj_.gameObject.layer = gameObject.layer;

		}else if( type_ == 2 ){
			//================
			// 英語表記

			// 種類オブジェクトの生成
			markObj_ = (GameObject)Instantiate( Resources.Load( "Prefabs/DrawObj/NumberObj2" ) );
			// 自身に追加
			markObj_.transform.parent = transform;
			markObj_.gameObject.layer = gameObject.layer;

		}else if( type_ == 3 ){
			//================
			// コイン

			// 種類オブジェクトの生成
			markObj_ = (GameObject)Instantiate( Resources.Load( "Prefabs/DrawObj/NumberObj2" ) );
			// 自身に追加
			markObj_.transform.parent = transform;
			markObj_.gameObject.layer = gameObject.layer;
		}
	}

	//==============================
	// 数値セット
	//==============================
	public void setNumber( int number )
	{
		// Only the value changes; the slot count from the last full setNumber stays, and the new
		// digits are drawn on the next Update.
		number_ = number;
	}
	//==============================
	// 画像ID
	//==============================
	public void setSpriteId( int spriteId )
	{
		// numberWidth_ is not updated here, so slots keep the width of the sprite set given to the
		// last full setNumber.
		spriteId_ = spriteId;
	}
	public const bool USE_COMMA = false;

	//==============================
	// 数値オブジェクト更新
	//==============================
	public void update_numberObj()
	{
		//================
		// 表示なし

		if( ! disp_ ){
			// 数字の表示情報を更新
			for( int i = 0 ; i < numberObjList_.Count ; ++i ){
				// Hidden sprites have their renderers turned off and are also moved to z -100,
				// keeping their x and y.
				GameObject o = numberObjList_[i];
				o.renderer.enabled = false;
				o.transform.position = new Vector3( o.transform.position.x, o.transform.position.y, -100 );
			}
		
			// 神千円
			if( markObj_ != null ){
				markObj_.renderer.enabled = false;
				markObj_.transform.position = new Vector3( markObj_.transform.position.x, markObj_.transform.position.y, -100 );
			}
			return;
		}

		//================
		// 数値リストの作成
		List<int> numberList = getNumberList();

		//================
		// 表示座標計算

		// 幅計算
		float maxWidth = numberWidth_ * numberList.Count + padding_ * ( numberList.Count - 1 );
		// The width covers the shown digits with padding only between them, plus one more slot for
		// the mark of types 1 to 3; e.g. set 1 (0.16), padding 0.02, digits [1,2,3] and type 1
		// give 0.16*3 + 0.02*2 + 0.18 = 0.70.
		if( type_ == 1 ){
			maxWidth += numberWidth_ + padding_;
		}else if( type_ == 2 ){
			maxWidth += numberWidth_ + padding_;
		}else if( type_ == 3 ){
			maxWidth += numberWidth_ + padding_;
		}

		// 開始X座標
		float posx = pos_.x + offPos_.x;
		// posx becomes the left edge of the row: unchanged for ANCHOR_LEFT, minus half the width
		// for center, minus the whole width for right; with width 0.70 and center, the row starts
		// at x − 0.35.
		if( anchor_ == ANCHOR_CENTER ){
			posx += -maxWidth / 2;
		}else if( anchor_ == ANCHOR_RIGHT ){
			posx += -maxWidth;
		}

		// The mark sits in the first slot, 0.01 above the digits, and posx then moves one slot to
		// the right so the digits follow it.
		if( type_ == 1 ){
			//================
			// 神千円
			markObj_.renderer.enabled = true;
			float posx2 = posx;
			float posy2 = pos_.y + offPos_.y;
			markObj_.transform.position = new Vector3( posx2, posy2 + 0.01f, pos_.z );
			SpriteRenderer spr = markObj_.GetComponent<SpriteRenderer>();
			// Sprite set 0 reads from resUI_ and every other set from resCom_; the mark image is a
			// fixed offset past the set's base index, 11 here and 15 for type 2.
			if( spriteId_ == 0 ){
				spr.sprite = apdat_.resUI_.img[SPRITE_IMGID[ spriteId_ ] + 11];
			}else{
				spr.sprite = apdat_.resCom_.img[SPRITE_IMGID[ spriteId_ ] + 11];
			}
			posx += numberWidth_ + padding_;

		}else if( type_ == 2 ){
			//================
			// 英語表記
			markObj_.renderer.enabled = true;
			float posx2 = posx;
			float posy2 = pos_.y + offPos_.y;
			markObj_.transform.position = new Vector3( posx2, posy2 + 0.01f, pos_.z );
			SpriteRenderer spr = markObj_.GetComponent<SpriteRenderer>();
			if( spriteId_ == 0 ){
				spr.sprite = apdat_.resUI_.img[SPRITE_IMGID[ spriteId_ ] + 15];
			}else{
				spr.sprite = apdat_.resCom_.img[SPRITE_IMGID[ spriteId_ ] + 15];
			}
			posx += numberWidth_ + padding_;

		}else if( type_ == 3 ){
			//================
			// コイン

			markObj_.renderer.enabled = true;
			float posx2 = posx;
			float posy2 = pos_.y + offPos_.y;
			// The coin mark is shifted 0.1 left, scaled to 0.7 and uses one fixed image whatever
			// spriteId_ is.
			markObj_.transform.position = new Vector3( posx2-0.1f, posy2 + 0.01f, pos_.z );
			markObj_.transform.localScale = new Vector3( 0.7f, 0.7f, 1.0f );
			SpriteRenderer spr = markObj_.GetComponent<SpriteRenderer>();
			spr.sprite = apdat_.resCom_.img[108];
			posx += numberWidth_ + padding_;
		}

		// numberList holds the most significant digit first, so slot i is placed at posx + (width
		// + padding) * i, and slots past numberList.Count, which are the suppressed leading zeros,
		// stay hidden.
		for( int i = 0 ; i < numberObjList_.Count ; ++i )
		{
			GameObject o = numberObjList_[i];
			int number = -1;
			if( i < numberList.Count ){
				o.renderer.enabled = true;
				number = numberList[i];
				float posx2 = posx + ( numberWidth_ + padding_ ) * i;
				float posy2 = pos_.y + offPos_.y;
				o.transform.position = new Vector3( posx2, posy2, pos_.z );

				{
					//================
					// 画像数字

					SpriteRenderer spr = o.GetComponent<SpriteRenderer>();

					// すべて象形文字にするか
					if( isAllPoint_ ){
						// Digits 0 to 9 map to base + digit; all-point mode puts the image at base
						// + 10 in every shown slot.
						number = 10;
					}

					if( spriteId_ == 0 ){
						spr.sprite = apdat_.resUI_.img[ SPRITE_IMGID[ spriteId_ ] + number ];
					}else{
						spr.sprite = apdat_.resCom_.img[ SPRITE_IMGID[ spriteId_ ] + number ];
					}

				}
			}else{
				o.renderer.enabled = false;
			}
		}
	}

	//==============================
	// 数値リスト取得
	//==============================
	public List<int> getNumberList()
	{
		List<int> numberList = new List<int>();

		// 桁数分の倍率取得
		int digitPow = 1;
		// digitPow ends as 10 to the power digitMax_ − 1, the place value of the leftmost slot;
		// e.g. digitMax_ 5 gives 10000.
		for( int i = 0 ; i < digitMax_ - 1 ; ++i ){
			digitPow = digitPow * 10;
		}

		long val = number_;
		bool isDisp = false;
		// 0表示
		if( isDispZero_ ){
			isDisp = true;
		}
		// Walks the slots from the leftmost (i = Count − 1) to the rightmost (i = 0) and adds a
		// digit when isDispZero_ is set, when a nonzero digit has already appeared, or for the
		// last slot; e.g. 12 with 5 slots gives [1, 2], [0, 0, 0, 1, 2] with isDispZero_, and 0
		// gives [0].
		for( int i = numberObjList_.Count - 1 ; i >= 0; --i )
		{
			int digitNum = (int)( val / digitPow );
			if( isDisp || digitNum != 0 || i == 0 ){
				numberList.Add( digitNum );
			}else{
				// 表示なし
			}

			// 1源位でも１以上か
			if( digitNum != 0 ){
				isDisp = true;
			}

			// The remainder and the next lower place value move the walk one digit to the right.
			val = ( val % digitPow );
			digitPow = digitPow / 10;
		}

		return numberList;
	}

	//==============================
	// 表示判定セット
	//==============================
	public void setDisp( bool disp )
	{
		// A false value takes effect at the next update_numberObj, which hides the sprites; the
		// full setNumber turns display back on.
		disp_ = disp;
	}
	//==============================
	// タイプセット
	//==============================
	public void setType( int type )
	{
		// Only changes the type that update_numberObj reads; the mark sprite is created or
		// destroyed only by the full setNumber.
		type_ = type;
	}

	//==============================
	// 象形文字ONOFF
	//==============================
	public void setAllPoint( bool isAllPoint )
	{
		// Only the images change to the base + 10 image; the number of shown slots still follows
		// the digits of number_.
		isAllPoint_ = isAllPoint;
	}

	//==============================
	// インスタンス変数
	//==============================
	int					type_ = TYPE_NORMAL;		// 種類
	bool				disp_;						// 表示判定 true - 表示, false - 非表示
	public int			spriteId_;					// 画像ID
	public Vector3		pos_;						// 座標
	public Vector3		offPos_;					// 表示位置補正値
	public long			number_;					// 数値
	public float		numberWidth_;				// 幅
	public int			digitMax_;					// 最大桁数
	public float		padding_;					// 数値間の余白
	public int			anchor_;					// アンカー
	public bool			isDispZero_;				// 0表示, ex.) true - 00012, false - 12
	public bool			isAllPoint_;				// すべて象形文字化([eg] value = 1234 => ****)
	public List<GameObject>	numberObjList_;			// 数字オブジェクト
	public GameObject	markObj_ = null;			// 種類オブジェクト
	public GameObject[]	commaObj_ = null;			// コンマオブジェクト

	/// <summary>
	/// Indexed by sprite ID; each entry is the slot width used for spacing digits and marks.
	/// </summary>
	public static float[] SPRITE_WIDTH = {
		0.08f,	// SPRITEID_NUMBER_UI_00 = 0
		0.16f,	// SPRITEID_NUMBER_00    = 1
		0.24f,	// SPRITEID_NUMBER_01    = 2
		0.24f,	// SPRITEID_NUMBER_02    = 3
		0.16f,	// SPRITEID_NUMBER_03    = 4
	};
	public static int[] SPRITE_FONTSIZE = {
		10,		// SPRITEID_NUMBER_UI_00 = 0
		20,		// SPRITEID_NUMBER_00    = 1
		26,		// SPRITEID_NUMBER_01    = 2
		26,		// SPRITEID_NUMBER_02    = 3
		20,		// SPRITEID_NUMBER_03    = 4
	};
	/// <summary>
	/// Base index into the image array for each sprite ID; the digit images follow it at base + 0
	/// to base + 9.
	/// </summary>
	public static int[] SPRITE_IMGID = {
		10,		// SPRITEID_NUMBER_UI_00
		200,	// SPRITEID_NUMBER_00
		220,	// SPRITEID_NUMBER_01
		240,	// SPRITEID_NUMBER_02
		260,	// SPRITEID_NUMBER_03
	};

	//==============================
	// 定数定義
	//==============================
	public const bool IS_TEXTFONT = false;	// テキストフォントか

	// type
	public const int TYPE_NORMAL	= 0;	// 通常
	public const int TYPE_MULTI		= 1;	// 神千円
	public const int TYPE_EN		= 2;	// 英語表記
	public const int TYPE_COIN		= 3;	// コイン

	// 画像ID
	public const int SPRITEID_NUMBER_UI_00	= 0;	// 数字(UI小)
	public const int SPRITEID_NUMBER_00		= 1;	// 数字0
	public const int SPRITEID_NUMBER_01		= 2;	// 数字1
	public const int SPRITEID_NUMBER_02		= 3;	// 数字2
	public const int SPRITEID_NUMBER_03		= 4;	// 数字3
	public const int NUM_SPRITE_BLUE		= SPRITEID_NUMBER_01;
	public const int NUM_SPRITE_BLACK		= SPRITEID_NUMBER_00;

	// アンカー
	public const int ANCHOR_LEFT	= 0;	// 左
	public const int ANCHOR_CENTER	= 1;	// 中央
	public const int ANCHOR_RIGHT	= 2;	// 右

}
