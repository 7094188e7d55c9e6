/*
 * Builds and runs the area selection screen: a background, a shared top bar with coins, stamina
 * hearts and a recovery countdown, a two-by-two grid of area buttons, and a bottom bar with back
 * and shop buttons. init must run before update_, because init creates the lists that createLayout
 * fills and that update_ and updateLayoutTop later read. FormManager2 calls init once and then
 * sends update_ every frame. The static createLayoutTop and updateLayoutTop take their lists by
 * ref, so any screen can build and refresh the same top bar. Button presses arrive at the
 * push_Button_ methods, whose names createLayout passes as strings.
 */
using UnityEngine;
using System.Collections.Generic;

//
// エリア一覧
//
public class AreaForm : MyFormBase2 {
	
	[HideInInspector]
	public AppData2 apdat_;

	/// <summary>
	/// Holds every object created for this screen, so dispose can destroy them all in one pass.
	/// </summary>
	private List<GameObject>	objList_;				// 自身で確保したオブジェクトのリスト
	/// <summary>
	/// One heart sprite per point of maximum stamina, in order; updateLayoutTop swaps their sprites
	/// by index.
	/// </summary>
	private List<GameObject>	staminaHeartList_;		// Staminaの画像オブジェクトのリスト
	private List<GameObject>	staminaHeartNumberList_;// スタミナまでの時間表示
	/// <summary>
	/// After createLayoutTop this holds exactly two number objects: index 0 shows the recovery time
	/// divided by 60 and index 1 shows the remainder.
	/// </summary>
	private List<GameObject>	numberObjList_;			// 数字オブジェクトのリスト
	/// <summary>
	/// Holds icons of open areas only; closed areas get a question mark that is not added here, so
	/// a list index does not always equal an area index.
	/// </summary>
	private List<GameObject>	areaImgList_;			// エリア画像

    private static AreaForm instance_;
	public int frame_;

    /// <summary>
    /// Caches the component found on the scene object named "AreaForm"; the lookup runs only while
    /// the cache is null.
    /// </summary>
    public static AreaForm getInstance(){
		if(instance_ == null) {
			instance_ = (AreaForm)GameObject.Find("AreaForm").GetComponent("AreaForm");
		}
		return instance_;
	}

	// 初期化
	public void init() {
		setFormId( FORMID_AREA );

		apdat_ = AppData2.getInstance();
		apdat_.chExistSoundManager();

		apdat_.push_touchForm( this );

		objList_ = new List<GameObject>();

		staminaHeartList_ = new List<GameObject>();

		staminaHeartNumberList_ = new List<GameObject>();
		
		numberObjList_ = new List<GameObject>();

		areaImgList_ = new List<GameObject>();
		
		createLayout();

		// The tutorial check runs only when ints[17] equals FORMID_TITLE, and each such time it
		// sets the TUTORIAL_AREA bit in ints[32].
		if( apdat_.save_.ints[17] == AppData2.FORMID_TITLE ){
			bool isFirst = !BitUtil2.check( apdat_.save_.ints[32], AppData2.TUTORIAL_AREA );
			apdat_.save_.ints[32] = BitUtil2.on( apdat_.save_.ints[32], AppData2.TUTORIAL_AREA );
			
			// ネコ所持数チェック
			int cntHave = 0;
			foreach( CatData catData in apdat_.catData_ ){
				if( catData.state_ == CatData.CATSTATE_HAVE ){
					cntHave++;
				}
			}
			// The tutorial window opens only when at least two cats have state CATSTATE_HAVE;
			// three owned cats open it, one does not.
			if( cntHave >= 2 ){
				SubForm2 SubForm2 = SubForm2._Instantiate( SubForm2.WINID_AREATUTORIAL );
				SubForm2.catData_ = apdat_.getSelectCatData();
				SubForm2.createWindow();
				SubForm2.push( SubForm2.gameObject, gameObject );
			}
		}

		// BGMは起動画面と同じ音楽なら継続して流す
		SingletonMonoBehaviour<SoundManager2>.Instance.PlayBGM( SoundManager2.BGM_TUTORIAL );
	}

	// 開放
	public void dispose() {
		// Walks backward and skips null entries, which also covers objects Unity has already
		// destroyed, then empties the list.
		for( int i = objList_.Count -1; i >= 0; i-- ){
			GameObject go = objList_[ i ];
			if( go != null ){
				Destroy( go );
			}
		}
		objList_.Clear();
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}

	/// <summary>
	/// Refreshes the countdown and hearts each frame, then gives each open area icon feedback while
	/// it is pressed.
	/// </summary>
	public void update_(){
		frame_++;

		updateLayoutTop( ref numberObjList_, ref staminaHeartList_ );

		for( int i = 0; i < areaImgList_.Count; i++ ){
			GameObject areaImg = areaImgList_[ i ];
			bool isTouch = false;
			// Holding or releasing the button counts as touching; the first touch is used when one
			// exists, otherwise the mouse position.
			if( Input.GetMouseButton(0) || Input.GetMouseButtonUp(0) ){
				Vector3 posTouch = Vector3.zero;
				if( Input.touchCount > 0 ){
					posTouch = Camera.main.ScreenToWorldPoint( Input.touches[ 0 ].position );	
				}
				else {
					posTouch = Camera.main.ScreenToWorldPoint( Input.mousePosition );
				}
				// The collider under the world point must belong to this icon. The icon turns 0.5
				// grey only on the press frame and stays grey while the point remains on it; on
				// any other frame it is reset to white.
				Collider2D coll = Physics2D.OverlapPoint((Vector2)posTouch);
				if (coll != null && coll.transform.gameObject == areaImg.gameObject ){
					if( Input.GetMouseButtonDown(0) ){
						areaImg.GetComponent<SpriteRenderer>().color = new Color( 0.5f, 0.5f, 0.5f, 1 );
					}
					isTouch = true;
				}
			}
			if( !isTouch ){
				areaImg.GetComponent<SpriteRenderer>().color = new Color( 1, 1, 1, 1 );
			}
		}

	}

	/// <summary>
	/// Button indices are 0-based; goStageScene adds one when it looks up the area data.
	/// </summary>
	public void push_Button_00_area00(){
		Debug.Log( "AreaForm.cs push_Button_00_area00() ch1" );
		goStageScene( 0 );

	}
	
	public void push_Button_01_area01(){
		Debug.Log( "AreaForm.cs push_Button_01_area01() ch1" );
		goStageScene( 1 );

	}
	
	public void push_Button_02_area02(){
		Debug.Log( "AreaForm.cs push_Button_02_area02() ch1" );
		goStageScene( 2 );

	}

	public void push_Button_03_area03(){
		Debug.Log( "AreaForm.cs push_Button_03_area03() ch1" );
		goStageScene( 3 );

	}

	/// <summary>
	/// areaNo is the 0-based button index, so area 0 reads getAreaData(1). The scene changes only
	/// for an open area, after areaNo is saved in ints[9], which createLayout reads back as
	/// area_id. The decide sound plays either way.
	/// </summary>
	private void goStageScene( int areaNo ){
		AppData2 appData = AppData2.getInstance();
		Debug.Log( "AreaForm.cs goStageScene() apdat" + ( appData == null ? "==null" : "!=null" ) );
		AreaData areaData = apdat_.getAreaData( areaNo + 1 );
		if( areaData.state_ == AreaData.AREASTATE_OPEN ){
			AppData2.getInstance().save_.ints[9] = areaNo;
			apdat_.moveScene( AppData2.FORMID_STAGE );
		}
		SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE( SoundManager2.SE_DECIDE_01 );
	}

	public void push_Button_50_back(){
		Debug.Log( "AreaForm.cs push_Button_50_back() ch1" );

		apdat_.moveScene( AppData2.FORMID_TITLE );
        
		SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE( SoundManager2.SE_DECIDE_01 );
	}

	public void push_Button_51_shop(){
		Debug.Log( "AreaForm.cs push_Button_51_shop() ch1" );
		
		apdat_.moveScene( AppData2.FORMID_SHOP );
        
		SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE( SoundManager2.SE_DECIDE_01 );
	}


	public void createLayout(){

		Vector3 leftTopPos = apdat_.getLeftTopPos();

		float z = 0;

		float ox = leftTopPos.x;
		float oy = leftTopPos.y;

		float x=0,y=0, x2 = 0, y2 = 0, x3 = 0, y3 = 0;
		int i,j,k=0;

		// Background sprite at a fixed position; everything else is placed relative to the
		// left-top corner from getLeftTopPos.
		SubForm2.getDrawObjSprite( gameObject, new Vector3( -2.10f, 3.20f, z ), new Vector3( 1.33f, 1.33f, 1.00f ), apdat_.resCom_.img[AppData2.IMGCOM_NIGHTWIND], ref objList_ );
		
		createLayoutTop( gameObject, ox, oy, z, ref objList_, ref staminaHeartList_, ref staminaHeartNumberList_, ref numberObjList_ );

		int area_id = apdat_.save_.ints[9]+1;
		int area_no = 0;

		// エリア画像
		float offset_x = 0.05f;
		float offset_w = 1.35f;
		float offset_h = 1.35f;

		// Columns come from i%2 and rows from i/2, each step 1.40 (1.35 plus the 0.05 gap). With x
		// = ox + 0.225, area 3 lands in column 1, row 1, so x2 = x + 1.40 and y2 = y - 1.40.
		x = ox + 1.6f - ( offset_w + offset_x/2 );
		y = oy - 1.34f + 0.16f;
		for( i = 0; i < 4; i++ ){
			x2 = x + ( offset_w + offset_x ) * (i%2);
			y2 = y - ( offset_h + offset_x ) * (i/2);
			area_no = i+1;

			// 外枠
			AreaData areaData = apdat_.getAreaData( i+1 );

			// Builds "push_Button_00_area00" through "push_Button_03_area03", which must match the
			// handler names above.
			string buttonCmd = "push_Button_0"+i+"_area0"+i;
			GameObject obj = SubForm2.getDrawObjSpriteButton( 3, gameObject, new Vector3( x2, y2, z-0.1f ), new Vector3( 1.00f, 1.00f, 1.00f ),
			                                                  apdat_.resCom_.img[AppData2.IMGCOM_BLUEWINDOW_2BUTTON_0], gameObject, buttonCmd, ref objList_ );
			// A closed area's button collider is disabled so it cannot be pressed, and a
			// question-mark sprite is drawn 0.47 right and 0.40 down instead of the area icon.
			if( areaData.state_ == AreaData.AREASTATE_CLOSE ){
				obj.collider2D.enabled = false;
			}
            
			if( areaData.state_ == AreaData.AREASTATE_CLOSE ){
				float x_ = x2 + 0.47f;
				float y_ = y2 - 0.40f;
				SubForm2.getDrawObjSprite( gameObject, new Vector3( x_, y_, z-0.2f ), new Vector3( 1.00f, 1.00f, 1.00f ),
				                                                  apdat_.resCom_.img[AppData2.IMGCOM_QUESTION_C], ref objList_ );
			}
			else{
				// Each open area index maps to its own icon image, and the icon is added to
				// areaImgList_ so update_ can tint it.
				int imgNo = 0;
				if( i == 0 ){
					imgNo = AppData2.IMG_AREAICON_01;
				}
				else if( i == 1 ){
					imgNo = AppData2.IMG_AREAICON_02;
				}
				else if( i == 2 ){
					imgNo = AppData2.IMG_AREAICON_03;
				}
				else if( i == 3 ){
					imgNo = AppData2.IMG_AREAICON_04;
				}
				GameObject gm = SubForm2.getDrawObjSprite( gameObject, new Vector3( x2, y2, z-0.2f ), new Vector3( 1.00f, 1.00f, 1.00f ),
				                                                  apdat_.resCom_.img[imgNo], ref objList_ );
				areaImgList_.Add( gm );
			}
		}

		// UI

		// オプション
		x = ox + 1.6f - 1.6f;
		// Bottom bar frame. The back and shop buttons are 1.58 apart, and each is drawn with its
		// left edge 0.76 left of the centre used for its label.
		y = oy - 4.80f + 0.8f;
		x2 = x;
		y2 = y;
		
		SubForm2.getDrawObjSprite( gameObject, new Vector3( x2, y2, z-0.1f ), new Vector3( 1.00f, 1.00f, 1.00f ),
		                                                  apdat_.resCom_.img[AppData2.IMGCOM_BLUEWINDOW_3BUTTON_0], ref objList_ );

		x3 = x + 0.05f;
		y3 = y - 0.06f;
		for( j = 0; j < 2; j++ ){

			x2 = x3 + 0.76f + 1.58f*j;
			y2 = y3;
			// type
			string buttonCmd = j == 0 ? "push_Button_50_back" : "push_Button_51_shop";
			GameObject obj = SubForm2.getDrawObjSpriteButton( 1, gameObject, new Vector3( x2 - 0.76f, y2, z-0.2f ), new Vector3( 1.00f, 1.00f, 1.00f ),
			                                                  apdat_.resCom_.img[AppData2.IMGCOM_BLUEWINDOW_3BUTTON_2], gameObject, buttonCmd, ref objList_ );
			string text = j == 0 ? "戻る" : "ショップ";
			// 表示
			SubForm2.getDrawObjText( gameObject, text, new Vector3( x2, y2 - 0.30f, z-0.3f ), 16, TextAnchor.UpperCenter, SubForm2.getTextColor(2), ref objList_ );
		}
	}

	/// <summary>
	/// Draws the top bar under parent_gameObject and fills the given lists; every sprite also goes
	/// into objList_ for later disposal. Hearts and number objects must be added in this order,
	/// because updateLayoutTop indexes them directly.
	/// </summary>
	public static void createLayoutTop( GameObject parent_gameObject, float ox, float oy, float oz,
	                                   ref List<GameObject> objList_, ref List<GameObject> staminaHeartList_, ref List<GameObject> staminaHeartNumberList_, ref List<GameObject> numberObjList_ ){
		AppData2 apdat_ = AppData2.getInstance();
		Vector3 vPos = new Vector3();
		float x = 0f, y = 0f, x2 = 0f, y2 = 0f;

		// コイン画像
		x = ox + 1.6f - 1.6f;
		y = oy - 0.10f;
		x2 = x;
		y2 = y;
		SubForm2.getDrawObjSprite( parent_gameObject, new Vector3( x2, y2, oz-0.1f ), new Vector3( 1.00f, 1.00f, 1.00f ),
		                                                  apdat_.resCom_.img[AppData2.IMGCOM_UI_COIN], ref objList_ );
		// 黄色枠
		x2 = x + 0.33f;
		y2 = y - 0.23f;
		SubForm2.getDrawObjSprite( parent_gameObject, new Vector3( x2, y2, oz-0.2f ), new Vector3( 1.00f, 1.00f, 1.00f ),
		                                                  apdat_.resCom_.img[AppData2.IMGCOM_UI_FRAME], ref objList_ );

		x2 = x + 0.15f + 0.36f;
		y2 = y - 0.59f;
		// At or above COIN_MAX the counter shifts 0.5 left and uses alignment 0 instead of 1.
		float offset2_x = apdat_.getMoney() >= AppData2.COIN_MAX ? -0.5f : 0;
		int alignNo = apdat_.getMoney() >= AppData2.COIN_MAX ? 0 : 1;
		GameObject numberObj = SubForm2.getDrawObjNumber( parent_gameObject, 1, (int)apdat_.getMoney(), new Vector3( x2+offset2_x, y2, oz-0.2f ),
		                                                  AppData2.MONEYFIGURE, -0.01f, alignNo, false, ref objList_, 1 );
        

		// スタミナ表示
		int staminaNum = apdat_.getStamina();
		int staminaMax = AppData2.getStaminaMax();

		// 基準位置地、各画像サイズなどを指定
		float basePosX = x;
		float basePosY = y;
		float offsetImgX = 0, offsetImgY = 0;
		float scaleFactor = 1.0f;
		// Layout depends on maximum stamina: up to 5 hearts sit in one row spaced 0.38; up to 10
		// sit in rows of five at scale 0.8; up to 20 or 30 sit in rows of ten at scale 0.6 or 0.5.
		// The branches cover maxima up to 30.
		if( staminaMax <= 5 ){
			basePosX += 0.59f + 0.41f;
			basePosY += -0.30f;
			offsetImgX = 0.38f;
		}
		else if( staminaMax <= 10 ){
			basePosX += 0.59f + 0.41f;
			basePosY += -0.14f;
			offsetImgX = 0.41f;
			offsetImgY = -0.25f;
			scaleFactor = 0.8f;
		}
		else if( staminaMax <= 20 ){
			basePosX += 0.59f + 0.33f;
			basePosY += -0.16f;
			offsetImgX = 0.21f;
			offsetImgY = -0.25f;
			scaleFactor = 0.6f;
		}
		else if( staminaMax <= 30 ){
			basePosX += 0.59f + 0.33f;
			basePosY += -0.12f;
			offsetImgX = 0.21f;
			offsetImgY = -0.18f;
			scaleFactor = 0.5f;
		}

		// 残りスタミナを表すハートマーク画像を配置
		for( int i = 0; i < staminaMax; i++ ){
			if( staminaMax <= 5 ){
				x2 = basePosX + offsetImgX * i;
				y2 = basePosY + 0;
			}
			else if( staminaMax <= 10 ){
				// For a maximum of 8, heart 6 goes to column 6%5 = 1 and row 6/5 = 1, so x2 =
				// basePosX + 0.41 and y2 = basePosY - 0.25.
				x2 = basePosX + offsetImgX * (i%5);
				y2 = basePosY + offsetImgY * (i/5);
			}
			else if( staminaMax <= 20 ){
				x2 = basePosX + offsetImgX * (i%10);
				y2 = basePosY + offsetImgY * (i/10);
			}
			else if( staminaMax <= 30 ){
				x2 = basePosX + offsetImgX * (i%10);
				y2 = basePosY + offsetImgY * (i/10);
			}

			// Hearts below the current stamina use IMGCOM_UI_HEAD and the rest use
			// IMGCOM_UI_BREAK; for stamina 3 of 5, hearts 0 to 2 are full.
			int img = i < staminaNum ? AppData2.IMGCOM_UI_HEAD : AppData2.IMGCOM_UI_BREAK;
			GameObject obj = SubForm2.getDrawObjSprite( parent_gameObject, new Vector3( x2, y2, oz-0.2f ), new Vector3( scaleFactor, scaleFactor, 1.00f ),
			                                           apdat_.resCom_.img[img], ref objList_ );
			staminaHeartList_.Add( obj );
		}

		// スタミナ時間表示
		vPos.x = x + 1.4f;
		vPos.y = y - 0.66f;
		x2 = vPos.x;
		y2 = vPos.y;
		SubForm2.getDrawObjSprite( parent_gameObject, new Vector3( x2, y2, oz-0.2f ), new Vector3( 1.00f, 1.00f, 1.00f ),
		                                                  apdat_.resCom_.img[AppData2.IMGCOM_UI_DOKOMADE_HEART], ref objList_ );

		x2 = vPos.x + 0.14f;
		y2 = vPos.y + -0.1f;
		SubForm2.getDrawObjText( parent_gameObject, "あと", new Vector3( x2-0.01f, y2-0.02f, oz-0.3f ), 16, TextAnchor.UpperLeft, SubForm2.getTextColor(), ref objList_ );

		// Three slots: slot 0 is the recovery time divided by 60, slot 1 a colon sprite, slot 2
		// the remainder, so a value of 125 shows 2 and 5. Only slots 0 and 2 enter numberObjList_,
		// which gets two entries.
		for( int i = 0; i < 3; i++ ){
			x2 = vPos.x+1.12f;
			y2 = vPos.y+-0.09f;
			if( i == 0 ){
				x2 = vPos.x + 1.13f - 0.36f;
				y2 = vPos.y+-0.09f;
			}
			else if( i == 1 ){
				x2 = vPos.x + 1.13f - 0.40f;
				y2 = vPos.y+-0.08f;
			}
			else if( i == 2 ){
				x2 = vPos.x + 1.13f + 0.01f;
				y2 = vPos.y+-0.09f;
			}

			if( i == 1 ){
				// ":"
				SubForm2.getDrawObjSprite( parent_gameObject, new Vector3( x2, y2, oz-0.3f ), new Vector3( 1.00f, 1.00f, 1.00f ),
				                                                  apdat_.resCom_.img[AppData2.IMGCOM_BLUE_COLON], ref objList_ );
			}
			else{
				int no = 0;
				if( i == 0 ){
					no = apdat_.getStaminaRecoverTime() / 60;
				}
				else if( i == 2 ){
					no = apdat_.getStaminaRecoverTime() % 60;
				}
				GameObject numberObj2 = SubForm2.getDrawObjNumber( parent_gameObject, 1, no, new Vector3( x2, y2, oz-0.3f ),
				                                                  2, -0.01f, 2, true, ref objList_ );
				numberObjList_.Add( numberObj2 );
			}
		}
	}

	/// <summary>
	/// Must follow createLayoutTop with the same lists. It reads numberObjList_[0] and [1] without
	/// a count check, and each call recomputes both numbers and every heart sprite.
	/// </summary>
	public static void updateLayoutTop( ref List<GameObject> numberObjList_, ref List<GameObject> staminaHeartList_ ){
		AppData2 apdat_ = AppData2.getInstance();

		for( int i = 0; i < 2; i++ ){
			int no = 0;
			if( i == 0 ){
				no = apdat_.getStaminaRecoverTime() / 60;
			}
			else if( i == 1 ){
				no = apdat_.getStaminaRecoverTime() % 60;
			}
			numberObjList_[ i ].GetComponent<NumberObj>().setNumber( no );
		}

		// スタミナハートも表示更新処理する
		int stamina = apdat_.getStamina();
		for( int i = 0; i < staminaHeartList_.Count; i++ ){
			int img = i < stamina ? AppData2.IMGCOM_UI_HEAD : AppData2.IMGCOM_UI_BREAK;
			staminaHeartList_[ i ].GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img[img];
		}
	}
}
