/*
 * Runs the title screen. Start and Update here do nothing, so other code must call init once and
 * then update_ every frame. init loads sound settings, hides the debug buttons unless
 * Config.DEBUG_CMD is set, and calls createLayout, which builds the background, logo, menu and cat
 * sprites and records them in objList_. update_ advances frame_ and stateCnt_ and runs two states:
 * STATE_LOGO eases the logo down, then STATE_SELECT shows and slides in the menu and makes the
 * logo hop. Menu buttons reach the push_Button_ methods by name, and dispose destroys everything
 * in objList_.
 */
using UnityEngine;
using System;										// Exception
using System.Collections.Generic;

using form;											// FormMain
using mySystem;										// myException
using mySystem.common;								// Config


public class TitleForm2 : MyFormBase2
{

	/// <summary>
	/// State ids double as indexes into STATE_TIME, which gives the logo drop 100 frames; the
	/// select state uses no time limit.
	/// </summary>
	private static int STATE_LOGO = 0;
	private static int STATE_SELECT = 1;

	private static int[] STATE_TIME = { 100, 0 };

	private static int ANIME_LOGO_JAMP_TIME = 20;
	/// <summary>
	/// Frame marks within one 140-frame cycle are {90, 110, 120, 140}. The logo rests until frame
	/// 90, hops for 20 frames, rests for 10, hops again for 20, and then the cycle repeats.
	/// </summary>
	private static int[] ANIME_LOGO_JAMP = {
			90,

			90 + ANIME_LOGO_JAMP_TIME,
		
			90 + ANIME_LOGO_JAMP_TIME + 10,
		
			90 + ANIME_LOGO_JAMP_TIME + 10 + ANIME_LOGO_JAMP_TIME,
	};

	// ================================================================================
	// member variables.
	// ================================================================================

	public AppData2		apdat_;							/// application data.

	private List<GameObject> objList_;					/// オブジェクトリスト.

	public GameObject obj_button00;
	public GameObject obj_button01;
	public GameObject obj_button02;
	public GameObject obj_button03;
	public GameObject obj_button04;
	public GameObject obj_sanma;
	public GameObject[] obj_cats;

	private GameObject obj_titleLog;
	private Vector3 titleLogPos1;
	private Vector3 titleLogPos2;

	private const int SELECT_START = 0;
	private const int SELECT_MANUAL = 1;
	private const int SELECT_SITE = 2;
	private const int SELECT_CONFIG = 3;
	private const int SELECT_MAX = 4;

	private GameObject[] obj_selects;
	private GameObject[] obj_selects_str;

	/// <summary>
	/// These strings match the push_Button_ methods below and are passed to getDrawObjSpriteButton
	/// with this game object. Their order must match STR_TEXT and the SELECT_ indexes, and index 2
	/// becomes the long-press site button in update_.
	/// </summary>
	private static string[] METHOD_NAMES = {
			"push_Button_00_start",
			"push_Button_01_manual",
			"push_Button_02_site",
			"push_Button_03_config",
	};

	private static string[] STR_TEXT = {
			"スタート",
			"遊び方",
			"サイト",
			"設定",
	};

	/// <summary>
	/// The menu's horizontal start offset; the slide-in in update_ moves each row by exactly this
	/// distance.
	/// </summary>
	private float titleSelectMoveWidth = 0.0f;		// タイトルの文字をずらす.

	private Vector3 titleSelectPos1;
	private Vector3 titleSelectPos2;
	private Vector3 titleSelectStrPos1;
	private Vector3 titleSelectStrPos2;

	public int frame_;
	/// <summary>
	/// Counts consecutive frames the site button is held, and is reset to 0 on any frame it is not
	/// held.
	/// </summary>
	private int siteButtonPushCnt_;

	private int state_;
	private int stateCnt_;

	private Texture2D blackTexture;
	public Texture2D fadeImage;
	private int fadeAlpha;

	// シングルトンにするためのインスタンス.
	private static TitleForm2 instance_;
	
	/// <summary>
	/// instanceを取得.
	/// </summary>
	/// <returns>The get instance.</returns>
	public static TitleForm2 getInstance()
	{
		// instance_が無かったら、検索して取得.
		if(instance_ == null)
		{		
			// Looks up the object named TitleForm and caches its TitleForm2 component. While no
			// such object exists, it returns null and searches again on the next call.
			GameObject go = GameObject.Find("TitleForm");	
			if(go == null) {
				return null;
			}
			
			instance_ = (TitleForm2)go.GetComponent("TitleForm2");
		}
		return instance_;
	}

	// ================================================================================
	// member functions.
	// ================================================================================

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void init()
	{
		AppData2.Log("TitleForm2.cs init() ch1");

		// application data.
		apdat_ = AppData2.getInstance();

		setFormId( FormMain.FORM_TITLE );

		apdat_.chExistSoundManager();
		apdat_.push_touchForm( this );			// タッチ操作を持っていく.

		state_ = STATE_LOGO;

		////////////////////////////////////////////////////////////////////////////////
		// オブジェクトリスト.
		objList_ = new List<GameObject>();

		// レイアウト作成.
		createLayout();

		// A saved flag of 1 means on: SE and BGM get 0.50 and BGM2 gets 0.07, and any other value
		// mutes them. Any exception is caught so that init continues.
		try{
			SoundManager2.Instance.SetSEVolume( ( apdat_.save_.ints[SaveData2.SAVES_SE_VOLUME] == 1 ? 0.50f : 0.00f ) );
			SoundManager2.Instance.SetBGMVolume( ( apdat_.save_.ints[SaveData2.SAVES_BGM_VOLUME] == 1 ? 0.50f : 0.00f ) );
			SoundManager2.Instance.SetBGM2Volume( ( apdat_.save_.ints[SaveData2.SAVES_BGM_VOLUME] == 1 ? 0.07f : 0.00f ) );
		}catch( System.Exception ex ){
		}

		obj_button00 = GameObject.Find( "button_00" );
		obj_button01 = GameObject.Find( "button_01" );
		obj_button02 = GameObject.Find( "button_02" );
		obj_button03 = GameObject.Find( "button_03" );
		obj_button04 = GameObject.Find( "button_04" );

		// Buttons 00 and 04 start visible and 01 to 03 hidden. The block below then hides and
		// deactivates all five unless DEBUG_CMD is set, so 00 and 04 only show with DEBUG_CMD.
		if( obj_button00 != null ){
			obj_button00.renderer.enabled = true;
		}
		if( obj_button01 != null ){
			obj_button01.renderer.enabled = false;
		}
		if( obj_button02 != null ){
			obj_button02.renderer.enabled = false;
		}
		if( obj_button03 != null ){
			obj_button03.renderer.enabled = false;
		}
		if( obj_button04 != null ){
			obj_button04.renderer.enabled = true;
		}

		if( Config.DEBUG_CMD == false ){
			if( obj_button00 != null ){
				obj_button00.renderer.enabled = false;
			}
			if( obj_button01 != null ){
				obj_button01.renderer.enabled = false;
			}
			if( obj_button02 != null ){
				obj_button02.renderer.enabled = false;
			}
			if( obj_button03 != null ){
				obj_button03.renderer.enabled = false;
			}
			if( obj_button04 != null ){
				obj_button04.renderer.enabled = false;
			}
			if( obj_button00 != null ) obj_button00.SetActive( false );
			if( obj_button01 != null ) obj_button01.SetActive( false );
			if( obj_button02 != null ) obj_button02.SetActive( false );
			if( obj_button03 != null ) obj_button03.SetActive( false );
			if( obj_button04 != null ) obj_button04.SetActive( false );
		}

		// 課金エラー対策.
		if( Config.DEBUG_CMD ){
			// With DEBUG_CMD set, this logs the purchase failure codes and messages kept in save
			// data.
			string msg = "TitleForm2.cs init() 課金処理のログを確認します -----------------------\n";
			msg+="response = "+apdat_.save_.ints[SaveData2.SAVES_PURCHASEFAIL]+", SAVES_PURCHASEFAIL_ERROR = "+apdat_.save_.strs[SaveData2.SAVES_PURCHASEFAIL_ERROR]+"\n";
			msg+="response2 = "+apdat_.save_.ints[SaveData2.SAVES_PURCHASEFAIL2]+", SAVES_PURCHASEFAIL_ERROR2 = "+apdat_.save_.strs[SaveData2.SAVES_PURCHASEFAIL_ERROR2]+"\n";
			msg+="queryInventoryFail = "+apdat_.save_.ints[SaveData2.SAVES_QUERYFAIL]+"\n";
			AppData2.Log(msg);
		}

		// BGM設定.
		try{
			SoundManager2.Instance.PlayBGM( SoundManager2.BGM_TITLE );
		}catch( System.Exception ex ){
		}

		AppData2.Log("TitleForm2.cs init() ch99");
	}

	/// <summary>
	/// Exit the title, release screen.
	/// </summary>
	public void dispose(){

		if( obj_button00 != null ){
			obj_button00.renderer.enabled = false;
		}
		if( obj_button01 != null ){
			obj_button01.renderer.enabled = false;
		}
		if( obj_button02 != null ){
			obj_button02.renderer.enabled = false;
		}
		if( obj_button03 != null ){
			obj_button03.renderer.enabled = false;
		}
		if( obj_button04 != null ){
			obj_button04.renderer.enabled = false;
		}

		// オブジェクトリストにあるオブジェクトを破棄.
		for( int i = (objList_.Count - 1) ; i >= 0 ; i-- ){
			GameObject obj = objList_[ i ];
			if( obj != null ) {
				GameObject.Destroy( obj );
			}
		}
		objList_.Clear();
	}

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () {
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void update_()
	{

		frame_++;
		stateCnt_++;

		// When the save data's SEND_FORM equals formId_ (set by setFormId in init), the save-data
		// send step is run on each frame.
		if( apdat_.save_ != null && apdat_.save_.ints[SaveData2.SEND_FORM] == formId_ ){
			form.SpForm.getInstance().update_sendSaveData();
		}

		if( state_ == STATE_LOGO ){

			// Eases the logo from titleLogPos1, 1.8 above its resting place, down to titleLogPos2
			// over STATE_TIME[0] = 100 frames.
			float val = UtilGame.easing( titleLogPos1.y, titleLogPos2.y, STATE_TIME[ state_ ], stateCnt_, 100.0f );
			obj_titleLog.transform.position = new Vector3( obj_titleLog.transform.position.x, val, obj_titleLog.transform.position.z );

			// A click skips the drop; otherwise the switch comes at stateCnt_ 110, ten frames
			// after the drop ends. changeState resets stateCnt_, and the menu slide-in below
			// counts from that reset.
			if( Input.GetMouseButtonDown( 0 ) || stateCnt_ >= STATE_TIME[ state_ ]+10 ){
				changeState( STATE_SELECT );

				for( int i = 0 ; i < obj_selects.GetLength(0) ; i++ ){
					obj_selects[ i ].SetActive( true );
					obj_selects_str[ i ].SetActive( true );
				}
			}

		}
		else if( state_ == STATE_SELECT ){

			float logHeight = 0.15f;
			float logY = titleLogPos2.y;

			// cnt runs from 0 to 139. Frames 90 to 109 give the first hop with cnt_ from 0 to 19,
			// and frames 120 to 139 give the second; in the gaps, logY stays at titleLogPos2.y.
			int cnt = stateCnt_ % ANIME_LOGO_JAMP[ ANIME_LOGO_JAMP.GetLength(0)-1 ];
			if( cnt < ANIME_LOGO_JAMP[ 0 ] ){
				// jamp.
			}
			else if( cnt < ANIME_LOGO_JAMP[ 1 ] ){
				int cnt_ = cnt - ANIME_LOGO_JAMP[ 0 ];
				logY += UtilGame.getParabolaValue( logHeight, ANIME_LOGO_JAMP_TIME, cnt_ );
			}
			else if( cnt < ANIME_LOGO_JAMP[ 2 ] ){
				// jamp.
			}
			else if( cnt < ANIME_LOGO_JAMP[ 3 ] ){
				int cnt_ = cnt - ANIME_LOGO_JAMP[ 2 ];
				logY += UtilGame.getParabolaValue( logHeight, ANIME_LOGO_JAMP_TIME, cnt_ );
			}

			obj_titleLog.transform.position = new Vector3( obj_titleLog.transform.position.x, logY, obj_titleLog.transform.position.z );

			int change_val = 0;
			int MOVE_FRAME = 12;

			for( int i = 0 ; i < obj_selects.GetLength(0) ; i++ ){
				// Staggered start: button i begins at stateCnt_ 4 + 6i, which is 4, 10, 16 and 22,
				// and each slide lasts MOVE_FRAME = 12 frames. Buttons that have not started yet
				// are left where they are.
				change_val = 4 + i * 6;

				int cnt_ = stateCnt_ - change_val;
				if( cnt_ < 0 ){
					continue;
				}
				
				// createLayout recorded start and end x only for row 0; every row shares that x,
				// so these values serve all buttons.
				float val_x = UtilGame.easing( titleSelectPos1.x, titleSelectPos2.x, MOVE_FRAME, cnt_, 70.0f );
				float val_x2 = UtilGame.easing( titleSelectStrPos1.x, titleSelectStrPos2.x, MOVE_FRAME, cnt_, 70.0f );
				
				obj_selects[ i ].transform.position = new Vector3( val_x, obj_selects[ i ].transform.position.y, obj_selects[ i ].transform.position.z );

				// Labels step 0.67 lower per row, as in createLayout, and their world position is
				// converted to viewport coordinates before it is assigned.
				Vector3 pos = new Vector3( val_x2, titleSelectStrPos1.y - 0.67f * i, titleSelectStrPos1.z );
				obj_selects_str[ i ].transform.position = Camera.main.WorldToViewportPoint( pos );
			}
		}


		// (frame_ % 45) / 15 gives 0, 1 or 2 for 15 frames each, cycling the sprite through
		// resTitle_.img[2] to img[4].
		int cat_cnt = ( frame_ % 45 ) / 15;
		obj_sanma.GetComponent< SpriteRenderer >().sprite = apdat_.resTitle_.img[ 2 + cat_cnt ];

		// Each debug button is pinned at viewport x 0.95 on every frame. It fires only when a
		// mouse press on this frame hits a 2D collider whose object carries that button's name.
		float BUTTON_POSY = 0.15f;

		if( obj_button00 != null ){

			// button00 sits at viewport y 0.15 and opens the stage select form.
			Vector3 worldPos = Camera.main.ViewportToWorldPoint( new Vector2( 0.95f, BUTTON_POSY ) );
			obj_button00.transform.position = new Vector3( worldPos.x, worldPos.y, -0.5f );
			
			Vector3 mousePos = Input.mousePosition;
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint( mousePos );
			Collider2D col = Physics2D.OverlapPoint( mouseWorldPos );
			if( col && Input.GetMouseButtonDown(0) ) {
				if( col.gameObject.name == "button_00" ){
					apdat_.moveScene( FormMain.FORM_SELECT_STAGE );
				}
			}
		}

		if( obj_button04 != null ){

			// button04 sits at viewport y 0.30 and opens the config form.
			Vector3 worldPos = Camera.main.ViewportToWorldPoint( new Vector2( 0.95f, BUTTON_POSY+0.15f ) );
			obj_button04.transform.position = new Vector3( worldPos.x, worldPos.y, -0.5f );
			Vector3 mousePos = Input.mousePosition;
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint( mousePos );
			Collider2D col = Physics2D.OverlapPoint( mouseWorldPos );
			if( col && Input.GetMouseButtonDown(0) ) {
				if( col.gameObject.name == "button_04" ){
					apdat_.moveScene( FormMain.FORM_CONFIG );
				}
			}

		}

		if( obj_button01 != null ){

			// button01 sits at viewport y 0.20; it subtracts 1,000,000 money and uses up all
			// current stamina.
			Vector3 worldPos = Camera.main.ViewportToWorldPoint( new Vector2( 0.95f, BUTTON_POSY+0.050f ) );
			obj_button01.transform.position = new Vector3( worldPos.x, worldPos.y, -0.5f );
			Vector3 mousePos = Input.mousePosition;
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint( mousePos );
			Collider2D col = Physics2D.OverlapPoint( mouseWorldPos );
			if( col && Input.GetMouseButtonDown(0) ) {
				if( col.gameObject.name == "button_01" ){
					apdat_.addMoney( -1000000 );			// テスト.
					apdat_.useStamina( apdat_.getStamina() );
				}
			}

		}

		if( obj_button02 != null ){

			// button02 sits at viewport y 0.25 and plays the test jingle through test_se.
			Vector3 worldPos = Camera.main.ViewportToWorldPoint( new Vector2( 0.95f, BUTTON_POSY+0.100f ) );
			obj_button02.transform.position = new Vector3( worldPos.x, worldPos.y, -0.5f );
			Vector3 mousePos = Input.mousePosition;
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint( mousePos );
			Collider2D col = Physics2D.OverlapPoint( mouseWorldPos );
			if( col && Input.GetMouseButtonDown(0) ) {
				if( col.gameObject.name == "button_02" ){
					test_se();
				}
			}

		}

		if( obj_button03 != null ){

			// button03 sits at viewport y 0.30 and adds 10,000 money.
			Vector3 worldPos = Camera.main.ViewportToWorldPoint( new Vector2( 0.95f, BUTTON_POSY+0.150f ) );
			obj_button03.transform.position = new Vector3( worldPos.x, worldPos.y, -0.5f );
			Vector3 mousePos = Input.mousePosition;
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint( mousePos );
			Collider2D col = Physics2D.OverlapPoint( mouseWorldPos );
			if( col && Input.GetMouseButtonDown(0) ) {
				if( col.gameObject.name == "button_03" ){
					apdat_.addMoney( 10000 );			// テスト.
				}
			}

		}

		// Handles a long press on the site button. Unlike the debug buttons, this also counts held
		// frames through GetMouseButton, and it matches the name site_button that createLayout
		// gave obj_selects[2].
		if( obj_selects[ 2 ] != null ) 
		{
			// サイトボタンのみ.
			bool push = false;

			Vector3 mousePos = Input.mousePosition;
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint( mousePos );
			Collider2D col = Physics2D.OverlapPoint( mouseWorldPos );
			if( col ) {
				if( Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) ) {
					if( col.gameObject.name == "site_button" ){
						push = true;
					}
				}
			}

			if( push ){
				siteButtonPushCnt_++;

				// After 240 consecutive held frames, a CMD_FORMHOLD sub form is created and pushed
				// over this form.
				if( siteButtonPushCnt_ >= 4*60 ){
					SubForm2 subForm = SubForm2._Instantiate( SubForm2.CMD_FORMHOLD );
					subForm.createWindow();

					SubForm2.push( subForm.gameObject, this.gameObject );
				}
			}
			else{
				siteButtonPushCnt_ = 0;
			}
		}
	}

	/// <summary>
	/// push_Button_00_start.
	/// </summary>
	public void push_Button_00_start()
	{
		Debug.Log("TitleForm.cs push_Button_00_start() ch1");

		// A saved SAFE_SETTING of 1 moves straight to FORM_ADV_0. Any other value first shows sub
		// form 9 with a message pointing to the terms of use. Sound effect 50 plays in both cases.
		if( apdat_.save_.ints[ SaveData2.SAVES_SAFE_SETTING ] == 1 ){
			apdat_.moveScene( FormMain.FORM_ADV_0 );
		}
		else {
			SubForm2 subForm = SubForm2._Instantiate( 9 );
			subForm.text_ = "ダウンロードありがとう！\nひっぱり!!ネコ番長で遊ぶ\n前に利用規約をみてね！";
			subForm.createWindow();

			SubForm2.push( subForm.gameObject, this.gameObject );
		}

		SoundManager2.Instance.PlaySE(50);
	}

	/// <summary>
	/// push_Button_01_manual.
	/// </summary>
	public void push_Button_01_manual()
	{
		Debug.Log("TitleForm.cs push_Button_01_manual() ch1");

		// With Config.TEST_ADMOB set, this only creates the banner and returns before the manual
		// opens or any sound plays.
		if( Config.TEST_ADMOB ){
			apdat_.createAdmobBanner();
			return;
		}
		SubForm2 subForm = SubForm2._Instantiate( SubForm2.CMD_MANUAL_16 );
		subForm.createWindow();
		
		SubForm2.push( subForm.gameObject, this.gameObject );

		SoundManager2.Instance.PlaySE(53);

	}

	/// <summary>
	/// push_Button_02_site.
	/// </summary>
	public void push_Button_02_site()
	{
		Debug.Log("TitleForm.cs push_Button_02_site() ch1");

		// With TEST_ADMOB set, this shows an interstitial instead and returns without playing the
		// sound.
		if( Config.TEST_ADMOB ){
			apdat_.createAdmobInterstitial();
			apdat_.showAdmobInterstitial();
			return;
		}

		// Opens the external site, with Config.PID placed in the query string.
		string url = "http://games.example/android/?pid="+Config.PID+"&from=on50";
		Application.OpenURL( url );

		SoundManager2.Instance.PlaySE(50);

	}

	/// <summary>
	/// push_Button_03_config.
	/// </summary>
	public void push_Button_03_config()
	{
		Debug.Log("TitleForm.cs push_Button_03_config() ch1");

		SubForm2 subForm = SubForm2._Instantiate( SubForm2.CMD_CONFIG_15 );
		subForm.createWindow();
		
		SubForm2.push( subForm.gameObject, this.gameObject );

		SoundManager2.Instance.PlaySE(53);
	}

	/// <summary>
	/// Creates the layout1.
	/// </summary>
	public void createLayout(){

		// All positions are offsets from the screen's top-left world position. The z value steps
		// from 0.0 for the background to -0.1 for the logo, -0.2 for the buttons and cats, and
		// -0.3 for the labels.
		Vector3 leftTop = apdat_.getLeftTopPos();

		float BG_BLACK_POSZ = 0.0f;

		float x = leftTop.x;
		float y = leftTop.y;

		float x_ = 0.0f;
		float y_ = 0.0f;

		float x1 = 0.0f;
		float y1 = 0.0f;
		float x2 = 0.0f;
		float y2 = 0.0f;

		int unitY = 0;

		Vector3 worldPos = Camera.main.ViewportToWorldPoint( new Vector2( 0.5f, 0.5f ) );


		////////////////////////////////////////////////////////////////////////////////
		// 背景・黒.
		SubForm2.getDrawObjSprite( this.gameObject, new Vector3( worldPos.x, worldPos.y, BG_BLACK_POSZ + 0.0f ), new Vector3( 1.0f, 1.0f, 1.0f ), apdat_.resTitle_.img[ 5 ], ref objList_ );

		////////////////////////////////////////////////////////////////////////////////
		// ひっぱり!!ネコ番長ロゴ.
		x1 = x + 1.6f - 1.515f;
		y1 = y - 0.14f;
		// The logo's start and rest positions are stored for update_, and the logo is placed at
		// the start position so STATE_LOGO can ease it down.
		obj_titleLog = SubForm2.getDrawObjSprite( this.gameObject, new Vector3( x1, y1, BG_BLACK_POSZ-0.1f ), new Vector3( 1.0f, 1.0f, 1.0f ), apdat_.resTitle_.img[0], ref objList_ );

		titleLogPos1 = new Vector3( x1, y1 + 1.8f,	BG_BLACK_POSZ - 0.1f );
		titleLogPos2 = new Vector3( x1, y1,			BG_BLACK_POSZ - 0.1f );

		obj_titleLog.transform.position = new Vector3( titleLogPos1.x, titleLogPos1.y, titleLogPos1.z );

		////////////////////////////////////////////////////////////////////////////////
		// スタートボタン.

		x1 = x + 0.82f;
		y1 = y - 1.94f;

		obj_selects = new GameObject[ SELECT_MAX ];
		obj_selects_str = new GameObject[ SELECT_MAX ];


		// Builds one button and one label per METHOD_NAMES entry, each row 0.67 lower than the
		// last. Both start inactive, and update_ activates them when it leaves STATE_LOGO.
		for( int i = 0 ; i < METHOD_NAMES.GetLength(0) ; i++ ){

			x2 = x1;
			y2 = y1 - ( 0.67f * i );

			string methodName = METHOD_NAMES[ i ];
			obj_selects[ i ] = SubForm2.getDrawObjSpriteButton( 1, this.gameObject, new Vector3( x2 - 0.76f - titleSelectMoveWidth, y2, BG_BLACK_POSZ - 0.2f ), new Vector3( 1.0f, 1.0f, 1.0f ),
					apdat_.resCom_.img[ 105 ], this.gameObject, methodName, ref objList_ );

			if( i == 2 ){
				// Renamed so that update_ can recognise this button by its collider's object name
				// for the long press.
				obj_selects[ i ].gameObject.name = "site_button";
			}

			if( i == 0 ){
				titleSelectPos1 = new Vector3( x2 - 0.76f - titleSelectMoveWidth, y2, BG_BLACK_POSZ - 0.2f );
				titleSelectPos2 = new Vector3( x2 - 0.76f, y2, BG_BLACK_POSZ - 0.2f );
			}

			string text = STR_TEXT[ i ];
			obj_selects_str[ i ] = SubForm2.getDrawObjText( this.gameObject, text, new Vector3( x2 - titleSelectMoveWidth, y2 - 0.30f, BG_BLACK_POSZ - 0.30f ), 16, TextAnchor.UpperCenter,
					SubForm2.getTextColor( SubForm2.TEXT_BLACK ), ref objList_ );

			if( i == 0 ){
				titleSelectStrPos1 = new Vector3( x2 - titleSelectMoveWidth, y2 - 0.30f, BG_BLACK_POSZ - 0.30f );
				titleSelectStrPos2 = new Vector3( x2, y2 - 0.30f, BG_BLACK_POSZ - 0.30f );
			}

			obj_selects[ i ].SetActive( false );
			obj_selects_str[ i ].SetActive( false );
		}

		// 泥棒にゃんこ登場.
		x1 = x + 1.7f;
		y1 = y - 1.9f;

		int cat_id = 0;
		x2 = x1;
		y2 = y1;

		// 猫たち.

		SubForm2.getDrawObjSprite( this.gameObject, new Vector3( x1, y1, BG_BLACK_POSZ-0.1f ), new Vector3( 1.0f, 1.0f, 1.0f ), apdat_.resTitle_.img[ 1 ], ref objList_ );
		x2 = x1 + 0.770f;
		y2 = y1 - 0.980f;
		// obj_sanma's sprite is replaced on every frame by the three-step cycle in update_.
		obj_sanma = SubForm2.getDrawObjSprite( this.gameObject, new Vector3( x2, y2, BG_BLACK_POSZ-0.2f ), new Vector3( 1.0f, 1.0f, 1.0f ), apdat_.resTitle_.img[ 2 ], ref objList_ );

		obj_cats = new GameObject[ 4 ];
		for( int k = 0 ; k < obj_cats.GetLength(0) ; k++ ){
			cat_id = 0;			// カテゴリ.
			// Cat sprites are taken 40 apart in resCat_.img, at indexes 0, 40, 80 and 120.
			cat_id += k * ( 2 * 20 );

			float scalex = 1.0f;
			if( k == 0 ){
				x2 = x1 + 1.09f;
				y2 = y1 + -1.130f;
			}
			else if( k == 1 ){
				x2 = x1 + 0.93f;
				y2 = y1 + -0.340f;
			}
			else if( k == 2 ){
				x2 = x1 + 0.98f;
				y2 = y1 + -1.000f;
			}
			else if( k == 3 ){
				x2 = x1 + 0.510f;
				y2 = y1 + -1.130f;
				// A negative x scale mirrors the fourth cat horizontally.
				scalex *= -1.0f;
			}
			obj_cats[ k ] = SubForm2.getDrawObjSprite( this.gameObject, new Vector3( x2, y2, BG_BLACK_POSZ-0.2f ), new Vector3( scalex, 1.0f, 1.0f ), apdat_.resCat_.img[ cat_id ], ref objList_ );
		}
	}

	public void test_se(){
		SoundManager2.Instance.PlaySE_JINGLE( 81 );	// 4-3.かわいいヒヨコが逃げた.
	}

	/// <summary>
	/// Resetting stateCnt_ makes each state's timing count from 0.
	/// </summary>
	public void changeState( int state ){
		state_ = state;
		stateCnt_ = 0;
	}

}
