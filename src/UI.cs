/*
 * Drives the in-game overlay. Start looks up scene objects by name, places the fish gauge frame,
 * and creates eight score digits and three coin digits under TopBar. Update does nothing unless
 * GameForm2 reports the top form and a user cat exists. Otherwise it refreshes both digit rows
 * through updateScore, scales the two gauge bars from the cat's onigiri_ values and steps the aura
 * blink. It then re-anchors the buttons, top bar, vertical bill meter and life counter to the
 * camera viewport every frame. Start must run before Update, because every cached object and both
 * digit lists are filled there.
 */
using UnityEngine;
using System.Collections.Generic;


//------------------------------------------------------
/// <summary>
///  ゲーム中の画面表示周りのクラス
/// </summary>
//------------------------------------------------------
public class UI : MonoBehaviour
{
	// 画面バーの文字部分のスプライト画像への参照
	public AppData2 apdat_;

	/// <summary>
	/// Start replaces this with a fresh two-element array. Each frame the aura is active,
	/// update_anime increments index 1 and stores the derived frame number in index 0.
	/// </summary>
	public int[] onigiriAuraParam_;// 0:アニメ用 1:アニメ用のカウンタ

	// バトンボタンの画像配列
	public Sprite[] sprite_button_;


	// 各ボタン
	public GameObject obj_buttonRetry;
	public GameObject obj_buttonResult;

	public GameObject obj_button02;
	public GameObject obj_button03;


	public GameObject obj_pause;


	public GameObject obj_cathand;


	// おにぎりゲージを構成するポリゴンのオブジェクトへの参照
	GameObject onigiriMeter_;

	// おにぎりゲージを構成するポリゴンのオブジェクトへの参照
	GameObject onigiriMeterPull_;

	// PULLゲージのオーラ部分のオブジェクト
	GameObject onigiriAura_;

	/// <summary>
	/// TopBar object, cached once and moved to the viewport's top-left corner in every Update.
	/// </summary>
	GameObject obj_topBar_;

	/// <summary>
	/// Five bill meter parts, indexed by the BILLMETER_ constants and found by the matching
	/// BILLMETER_STR names.
	/// </summary>
	GameObject[] obj_newBillMeter2_;

	GameObject obj_Life_mark;
	/// <summary>
	/// Index 0 shows the ones digit for lives below 10 and the tens digit otherwise; index 1 shows
	/// the ones digit and is hidden below 10.
	/// </summary>
	GameObject[] obj_Life_number;



	// スポーンポイントゲージの枠
	GameObject obj_FishGauge_left2_;

	/// 数字ポリゴン
	public List<NumberObj> topBarNumberObjList_;
	/// <summary>
	/// Coin digit objects, ordered like topBarNumberObjList_ with index 0 as the rightmost (ones)
	/// place.
	/// </summary>
	public List<NumberObj> topBarNumberObjCoinList_;

	/// <summary>
	/// These select the row in updateScore; both values take their sprites from
	/// apdat_.numberSprite00_.
	/// </summary>
	public const int NUMBEROBJID_HISCORE = 0;
	public const int NUMBEROBJID_COINNUM = 1;

	//-------------------------------------------------------------
	/// <summary>
	///  ゲージに表示する数字のスプライト画像の配列
	/// </summary>
	//-------------------------------------------------------------
	public static string[] NUMBER_FILENAME = {
		"UI/number16_0",
		"UI/number16_1",
		"UI/number16_2",
		"UI/number16_3",
		"UI/number16_4",
		"UI/number16_5",
		"UI/number16_6",
		"UI/number16_7",
		"UI/number16_8",
		"UI/number16_9",
	};
	/// <summary>
	/// Ten resource paths, one per digit 0 to 9 in order.
	/// </summary>
	public static string[] NUMBERCOIN_FILENAME = {
		"UI/OBJ_Num_0",
		"UI/OBJ_Num_1",
		"UI/OBJ_Num_2",
		"UI/OBJ_Num_3",
		"UI/OBJ_Num_4",
		"UI/OBJ_Num_5",
		"UI/OBJ_Num_6",
		"UI/OBJ_Num_7",
		"UI/OBJ_Num_8",
		"UI/OBJ_Num_9",
	};

	//-------------------------------------------------------------
	/// <summary>
	///  おんにゅーうメーターのオブジェクトID
	/// </summary>
	//-------------------------------------------------------------
	public const int ONIGIRIAURAP_INDEX = 0;

	public const int ONIGIRIAURAP_CNT = 1;

	/// <summary>
	/// update_anime uses this as the number of aura frames. With six counter ticks per cycle, each
	/// frame lasts 6 / 2 = 3 ticks.
	/// </summary>
	public const int ONIGIRIAURAP_MAX = 2;

	//-------------------------------------------------------------
	/// <summary>
	///  おんにゅーうメーターのピクセル単位の横幅
	/// </summary>
	//-------------------------------------------------------------
	private const float ONIGIRIMETER_WIDTH = 50;

	//-------------------------------------------------------------
	/// <summary>
	///  画面バー周りのスプライト画像に関するオブジェクトID
	/// </summary>
	//-------------------------------------------------------------
	public const int BTMBARSPRITE_GAGE_BACK = 0;
	public const int BTMBARSPRITE_GAGE_METER00 = 1;
	public const int BTMBARSPRITE_GAGE_METER01 = 2;
	public const int BTMBARSPRITE_COIN = 3;

	// 画面下バーの文字部分のスプライト画像への参照
	public Sprite[] btmBarNumber_;

	// 画面下バーのスプライト画像への参照
	public Sprite[] btmBarSprite_;
	 
	/// <summary>
	/// Filled by getInstance on its first call and reused afterwards.
	/// </summary>
	static private UI instance_ = null;

	/// <summary>
	/// Indices into obj_newBillMeter2_ and BILLMETER_STR; BILLMETER_MAX is the part count and the
	/// loop bound.
	/// </summary>
	public const int BILLMETER_BTM = 0;
	public const int BILLMETER_TOP = 1;
	public const int BILLMETER_BACK = 2;
	public const int BILLMETER_BODY = 3;
	public const int BILLMETER_NEKO = 4;
	public const int BILLMETER_MAX = 5;

	/// <summary>
	/// Scene object names of the bill meter parts, in the same order as the BILLMETER_ indices.
	/// </summary>
	public static string[] BILLMETER_STR = {
		"BillMeter2_btm",
		"BillMeter2_top",
		"BillMeter2_back",
		"BillMeter2_meter",
		"BillMeter2_neko"
	};

	private int billMeterCnt;


	/// <summary>
	/// World-space height taken by the top bar, subtracted when placing the pause button, the cat
	/// hand, the life counter and the bill meter top.
	/// </summary>
	const float TOPBAR_H = 0.220f;

	/// <summary>
	/// Height of the pause button area, subtracted again so that the bill meter's top sits below
	/// it.
	/// </summary>
	const float PAUSE_H = 0.344f;

	/// <summary>
	/// Margin kept between screen-edge UI elements and between stacked elements.
	/// </summary>
	const float UI_MA_H = 0.040000003f;


	//---------------------------------------------------------------
	/// <summary>
	/// インスタンスを取得する
	/// </summary>
	/// <returns>The instance.</returns>
	//---------------------------------------------------------------
	static public UI getInstance()
	{
		// The scene is searched only while nothing is cached, so the object named "UI" must exist
		// on the first call.
		if( instance_ == null ){
			instance_ = (UI)GameObject.Find( "UI" ).GetComponent( "UI" );
		}
		return instance_;
	}


	//-----------------------------------------------------
	/// <summary>
	/// initialize.
	/// </summary>
	//-----------------------------------------------------
	void Start()
	{
		// アプデートをキャッシュ
		apdat_ = AppData2.getInstance();

		//--------------------------
		// フレームの配置
		GameObject frameL_     = GameObject.Find( "FishGauge_left" );
		// Second left frame piece, placed 0.01 lower in z than the first and hidden at start;
		// update_anime toggles it to produce the blink.
		obj_FishGauge_left2_     = GameObject.Find( "FishGauge_left2" );
		GameObject frameMeter_ = GameObject.Find( "FishGauge_meter" );
		GameObject frameR_     = GameObject.Find( "FishGauge_right" );
		// Every frame piece is offset from this anchor: the meter at x+0.19, and the right cap a
		// further 0.5 along, after the meter.
		Vector3 leftManual = new Vector3( 0.020f, -0.11f, -5.2f );
		frameL_.transform.position = new Vector3( leftManual.x, leftManual.y, leftManual.z );
		obj_FishGauge_left2_.transform.position = new Vector3( leftManual.x, leftManual.y, leftManual.z-0.01f );
		frameMeter_.transform.position = new Vector3( leftManual.x + 0.19f, leftManual.y + 0.01f, leftManual.z );
		// This is the same 0.5263158 that update_onigiriMeter uses as the full-gauge width, so a
		// full bar matches the frame.
		frameMeter_.transform.localScale = new Vector3 ( 0.5263158f, 1f, 1f );
		frameR_.transform.position = new Vector3( leftManual.x + 0.19f + 0.5f, leftManual.y, leftManual.z );

		obj_FishGauge_left2_.renderer.enabled = false;

		//--------------------------
		// 上バー
		topBarNumberObjList_ = new List<NumberObj>();
		// Eight digits run leftward from x = 2.21 in steps of 0.08, so index 0 is the ones digit
		// and index 7 sits at 2.21 - 0.56 = 1.65.
		float init_x = 2.21f;
		float init_y = -0.060000002f;
		for( int i = 0; i < 8; i++ ){

			// 表示位置を計算
			float px = init_x - 0.08f * i;	
			float py = init_y;

			// インスタンスを作成
			NumberObj obj = NumberObj._Instantiate( this.gameObject );
			// The digits are parented to TopBar so that they follow it when Update moves the bar.
			obj.transform.parent = GameObject.Find( "TopBar" ).transform;
			obj.transform.position = new Vector3( px, py, -9.1f );
			// Digits start hidden; updateScore decides their visibility every frame.
			obj.renderer.enabled = false;

			// リストに登録
			topBarNumberObjList_.Add( obj );
		}
		topBarNumberObjCoinList_ = new List<NumberObj>();
		// Three coin digits are placed at 1.566, 1.496 and 1.426, ones digit first.
		init_x = 1.566f;
		init_y = -0.060000002f;
		for( int i = 0; i < 3; i++ ){

			// 表示位置を計算
			float px = init_x - 0.07f * i;	
			float py = init_y;

			// インスタンスを作成
			NumberObj obj = NumberObj._Instantiate( this.gameObject );
			obj.transform.parent = GameObject.Find( "TopBar" ).transform;
			obj.transform.position = new Vector3( px, py, -9.1f );
			obj.renderer.enabled = false;

			// リストに登録
			topBarNumberObjCoinList_.Add( obj );
		}

		onigiriMeter_ = GameObject.Find("OnigiriMeter");
		onigiriMeterPull_ = GameObject.Find("OnigiriMeterPull");
		onigiriAura_ = GameObject.Find("aura_onigiri");

		// Index 0 holds the current aura frame and index 1 the tick counter; both start at zero.
		onigiriAuraParam_ = new int[2];

		//--------------------------
		// ボタンの配置
		obj_buttonRetry = GameObject.Find( "Button_Retry" );
		obj_buttonResult = GameObject.Find( "Button_Result" );
		
		obj_button02 = GameObject.Find( "Button_02" );
		obj_button03 = GameObject.Find( "Button_03" );
		// The four debug buttons stay active only when debug commands are on and screenshot mode
		// is off.
		if( !mySystem.common.Config.DEBUG_CMD || mySystem.common.Config.DEBUG_SCREENSHOT ){
			obj_buttonRetry.SetActive( false );
			obj_buttonResult.SetActive( false );
			
			obj_button02.SetActive( false );
			obj_button03.SetActive( false );
		}

		obj_pause = GameObject.Find( "Pause" );

		obj_cathand = GameObject.Find( "Cathand" );


		obj_topBar_=GameObject.Find("TopBar");



		//------
		obj_newBillMeter2_=new GameObject[BILLMETER_MAX];
		// Each part is found by the name at the same index, so BILLMETER_STR order must match the
		// BILLMETER_ constants.
		for(int i=0;i<BILLMETER_MAX;i++)
		{
			obj_newBillMeter2_[i]=GameObject.Find(BILLMETER_STR[i]);
		}


		obj_Life_mark=GameObject.Find("Life_mark");
		obj_Life_number=new GameObject[2];
		obj_Life_number[0]=GameObject.Find("Life_number");
		obj_Life_number[1]=GameObject.Find("Life_number2");
	}




	//-----------------------------------------------------
	/// <summary>
	/// update.
	/// </summary>
	//-----------------------------------------------------
	void Update()
	{
		// All UI work is skipped while another form is on top or no user cat exists, so the code
		// below can use getUserCat() without checking it again.
		if( !GameForm2.getInstance().isTopForm() )
			return;
		if(Character.getUserCat()==null)
			return;

		GameManager gameMgr = GameManager.getInstance();

		//--------------------------
		// ハイスコアの更新
		updateScore( NUMBEROBJID_HISCORE, topBarNumberObjList_, Character.getUserCat().score_[2] );
		// Coins come from gameValue_[11] and the score from score_[2]. A value wider than its row,
		// such as 1000 coins, makes the leading digit exceed 9.
		updateScore( NUMBEROBJID_COINNUM, topBarNumberObjCoinList_, Character.getUserCat().gameValue_[11] );
		
		//--------------------------
		// おにぎりゲージの更新
		update_onigiriMeter();

		update_anime();

		//--------------------------
		// ボタンの更新
		float marginY = 0.15f;

		// リトライボタン
		Vector2 btmLeft = apdat_.getLeftBtmViewPoint();
		// In debug command builds, the result button tracks the right edge every frame. It is
		// hit-tested against the cat's world touch point with Physics2D.OverlapPoint, so it needs
		// a 2D collider.
		if( mySystem.common.Config.DEBUG_CMD ){
			Vector3 newPos = Camera.main.ViewportToWorldPoint( new Vector2( 0.95f, btmLeft.y+marginY+0.05f ) );
			obj_buttonResult.transform.position = new Vector3( newPos.x, newPos.y, -0.5f );
			Character cat = Character.getUserCat();
			if( cat.isTouchDown_ ){
				Collider2D col = Physics2D.OverlapPoint( Character.getUserCat().touchPos_world_ );
				if( col && col.gameObject.name == "Button_Result" ){
					GameManager.getInstance().retry();
					GameManager.getInstance().changeState( 5 );
				}
			}

			// Sprite 0 is used when chPullTargetCat() is true, otherwise sprite 1.
			obj_buttonResult.GetComponent<SpriteRenderer>().sprite = sprite_button_[( gameMgr.chPullTargetCat() ? 0 : 1)];
		}

		// 吹っ飛びボタン
		if( mySystem.common.Config.DEBUG_CMD ){
			Vector3 newPos = Camera.main.ViewportToWorldPoint( new Vector2( 0.95f, btmLeft.y+marginY+0.100f ) );
			obj_button02.transform.position = new Vector3( newPos.x, newPos.y, -0.5f );
			Character cat = Character.getUserCat();
			if( cat.isTouchDown_ ){
				Collider2D col = Physics2D.OverlapPoint( Character.getUserCat().touchPos_world_ );
				if( col && col.gameObject.name == "Button_02" ){
					// マップエディタから受け継がれたものを表示する
					StagePartsManager.getInstance().ROUTELINE_DISP = !StagePartsManager.getInstance().ROUTELINE_DISP;
					StagePartsManager.getInstance().logOutStageData();
				}
			}
		}

		// ポーズボタン
		if( obj_pause != null ){
			// Viewport (1,1) is the top-right corner. The button is moved left by the margin and
			// down by the top bar height plus the margin.
			Vector3 viewPos = Camera.main.ViewportToWorldPoint( new Vector2( 1.0f, 1.0f ) );
			obj_pause.transform.position = new Vector3( viewPos.x - UI_MA_H, viewPos.y - TOPBAR_H - UI_MA_H, -0.5f);
		}

		if(obj_cathand!=null)
		{
			// The cat hand mirrors the pause button at the top-left corner and is active only
			// while GameForm2 allows changing cat data.
			if(GameForm2.getInstance().isChangeAbleCatData())
			{
				obj_cathand.SetActive(true);
				Vector3 viewPos = Camera.main.ViewportToWorldPoint( new Vector2( 0, 1.0f ) );
				obj_cathand.transform.position = new Vector3( viewPos.x + UI_MA_H, viewPos.y - TOPBAR_H - UI_MA_H, -0.5f);
			}
			else
			{
				obj_cathand.SetActive(false);
			}
		}
		

		//--------------------------
		// トップバー
		Vector3 pp=Camera.main.ViewportToWorldPoint( new Vector2( 0,1.0f ) );
		// Only x and y are pinned to the corner; TopBar keeps its own z, so its children's depth
		// stays unchanged.
		obj_topBar_.transform.position = new Vector3(pp.x,pp.y,obj_topBar_.transform.position.z);


		updateBillMeterPos();

		// ライフ
		if( obj_Life_mark != null && obj_Life_number[0] != null && obj_Life_number[1] != null ){
			// The life count is read from save slot ints[20]. Digit sprites start at
			// resCom_.img[280], so digit n uses img[280+n].
			apdat_ = AppData2.getInstance();
			int nokori = apdat_.save_.ints[20];
			
			// Example: 7 shows img[287] with the second digit hidden; 23 shows img[282] and then
			// img[283]. At 100 or more, nokori/10 exceeds 9 and the index goes past img[289].
			if( nokori < 10 ){
				obj_Life_number[0].GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img[280+nokori];
				obj_Life_number[1].renderer.enabled = false;
			} else {
				obj_Life_number[0].GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img[280+nokori/10];
				
				obj_Life_number[1].renderer.enabled = true;
				obj_Life_number[1].GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img[280+nokori%10];
			}
			Vector3 pos2 = Camera.main.ViewportToWorldPoint( new Vector2( 0,1.0f ) );
			float leftManualX=pos2.x + UI_MA_H+ 0.17f;	// 猫ゲージの左あたりの座標
			float leftManualY=pos2.y - TOPBAR_H - UI_MA_H -0.1f;
			float extraX=0.72f;

			// The mark and the digits are fixed offsets from the top-left anchor; the second digit
			// sits about 0.079 to the right of the first.
			obj_Life_mark.transform.position = new Vector3( leftManualX + extraX - 0.026f, leftManualY + 0.25f + 0.0002f, -5.1f );
			obj_Life_number[0].transform.position = new Vector3( leftManualX+extraX + 0.11f-0.0314f , leftManualY + 0.25f + 0.04f + 0.01f, -5.1f );
			obj_Life_number[1].transform.position = new Vector3( leftManualX+extraX + 0.11f+0.10f-0.052f, leftManualY + 0.25f + 0.04f + 0.01f, -5.1f );
		}
	}



	//---------------------------------------------------------------
	/// <summary>
	/// スコアの表示を更新する
	/// </summary>
	//---------------------------------------------------------------
	public void updateScore( int numberObjId, List<NumberObj> numberObjList, int score ){
		// cnt starts at 10^(Count-1), the place value of the leftmost digit: 10,000,000 for eight
		// digits and 100 for three.
		int cnt = 1;
		for( int i = 0; i < numberObjList.Count-1; i++ )
			cnt *= 10;
		
		bool pline = false;
		// The loop walks from the highest place down to index 0. Each pass takes score / cnt as
		// the digit, keeps the remainder and drops one place.
		for( int i = numberObjList.Count-1; i >= 0; i-- ){
			NumberObj tgObj = numberObjList[i];
			int num = score / cnt;
			SpriteRenderer tgSpr = tgObj.GetComponent<SpriteRenderer>();
			if( numberObjId == NUMBEROBJID_HISCORE ){
				tgSpr.sprite = apdat_.numberSprite00_[num];
			} else if( numberObjId == NUMBEROBJID_COINNUM ){
				tgSpr.sprite = apdat_.numberSprite00_[num];
			}

			// Leading zeros stay hidden until the first nonzero digit sets pline, while the ones
			// place always shows, so zero displays as a single 0. Example with three digits and
			// 45: the digits are 0, 4 and 5, and only the 0 is hidden.
			if( pline || num != 0 || i == 0 ){
				tgObj.renderer.enabled = true;
			} else {
				tgObj.renderer.enabled = false;
			}
			if( num != 0 ){
				pline = true;
			}
			
			score %= cnt;
			cnt /= 10;
		}
	}

	//---------------------------------------------------------------
	/// <summary>
	/// おにぎりゲージを更新する
	/// </summary>
	//---------------------------------------------------------------
	public void update_onigiriMeter(){
		
		Character cat = Character.getUserCat();
		
		// onigiri_[0] is passed to UtilGame.rateConvert with a source range of 0 to 1000 and a
		// target range of 0 to the frame's full meter scale.
		float scaleWidth = UtilGame.rateConvert( cat.onigiri_[0], 0, 1000, 0, 0.5263158f, true );
		update_onigiriMeterImageData( 0, scaleWidth, 1 );
		
		// The pull bar uses the cat's dash time as the upper source bound instead of 1000.
		scaleWidth = UtilGame.rateConvert( cat.onigiri_[1], 0, cat.getOnigiriDashTime(), 0, 0.5263158f, true );
		update_onigiriMeterImageData( 1, scaleWidth, 1 );
	}


	//-------------------------------------------------------------
	/// <summary>
	/// おにぎりゲージの画像データを更新する
	/// </summary>
	//-------------------------------------------------------------
	public void update_onigiriMeterImageData( int type, float scaleW, float scaleH ){
		// Type 0 selects the main meter; any other value selects the pull meter.
		GameObject obj = (type==0? onigiriMeter_: onigiriMeterPull_);
		obj.transform.localScale = new Vector3( scaleW, scaleH, 0 );
	}


	//-------------------------------------------------------------
	/// <summary>
	///  ゲーム中のアニメーションを処理する
	/// </summary>
	//-------------------------------------------------------------
	public void update_anime(){
		Character cat = Character.getUserCat();
		// When the aura is off and state_ is not 3, both aura visuals are hidden and the counter
		// stops, so the blink later resumes where it left off.
		if( !cat.isOnigiriAura() && cat.state_ != 3 ){
			this.onigiriAura_.renderer.enabled = false;

			obj_FishGauge_left2_.renderer.enabled = false;
			
			return;
		}
		
		
		onigiriAuraParam_[1]++;
		int catIdx = 0;
		int maxOnigiriAuraParam = 6;
		int maxIdx = ONIGIRIAURAP_MAX;

		// With catIdx 0, six ticks and two frames, animIdx = (counter % 6) / 3: ticks 0 to 2 give
		// frame 0 and ticks 3 to 5 give frame 1.
		int animIdx = catIdx + (onigiriAuraParam_[1] % maxOnigiriAuraParam) / (maxOnigiriAuraParam/(maxIdx-catIdx));
		
		if( animIdx != onigiriAuraParam_[0] ){
			onigiriAuraParam_[0] = animIdx;
		}
		
		// The second left frame piece is visible during frame 0 and hidden during frame 1, giving
		// a three-tick on/off blink.
		obj_FishGauge_left2_.renderer.enabled = ( animIdx == ONIGIRIAURAP_INDEX );
	}



	//-------------------------------------------------------------
	/// <summary>
	/// ビルメーターの表示位置を更新する
	/// </summary>
	//-------------------------------------------------------------
	public void updateBillMeterPos()
	{
		Vector3 pos1 = Camera.main.ViewportToWorldPoint( new Vector2( 0.02f, apdat_.getLeftBtmViewPoint().y + 0.05f) );
		Vector3 pos2 = Camera.main.ViewportToWorldPoint( new Vector2( 0.02f, 0.95f) );
		// The meter's bottom anchor sits 30% of the way up the left edge of the viewport.
		pos1 = Camera.main.ViewportToWorldPoint( new Vector2( 0.02f, 0.30f) );
		pos1 = new Vector3(pos1.x,pos1.y,pos1.z);
		pos2 = Camera.main.ViewportToWorldPoint( new Vector2( 0.02f, 1.0f) );
		// The top anchor starts at the upper-left corner and drops below the top bar, the pause
		// button area and their margins, so the meter stays clear of both.
		pos2 = new Vector3(pos2.x,pos2.y - TOPBAR_H - UI_MA_H -0.02f,pos2.z);
		pos2 = new Vector3(pos2.x,pos2.y - PAUSE_H - UI_MA_H,pos2.z);
		// dispY is the meter's full height. top (0.12 shorter) sets the back's scale, and btm
		// (0.06 shorter) is the body's travel range.
		float dispY=pos2.y-pos1.y;
		float pull=dispY;
		float top=pull-0.12f;
		float btm=pull-0.06f;
		float posZ=-5;

		// The cat's y, taken within the range from its starting y to the goal y, is converted onto
		// 0 to btm. The resulting py sets both the body height and the marker position.
		float goalPosYY=GameManager.getInstance().getGoalPy();

		// BILLMETER_BODY 首折れボディパーツ 頭が上がる速度に合わせて下に下がっていく
		float py=UtilGame.rateConvert(Character.getUserCat().transform.position.y, Character.getUserCat().firstPos_.y, goalPosYY, 0, btm, true);

		for(int i=0;i<BILLMETER_MAX;i++)
		{
			if(i==BILLMETER_BTM)
				obj_newBillMeter2_[i].transform.position = new Vector3(pos1.x,pos1.y+0.06f,posZ);
			else if(i==BILLMETER_TOP)
				obj_newBillMeter2_[i].transform.position = new Vector3(pos1.x,pos1.y+dispY,posZ);
			else if(i==BILLMETER_BACK)
			{
				// The back shares the bottom part's position, and its height scale is derived from
				// top.
				obj_newBillMeter2_[i].transform.position = new Vector3(pos1.x,pos1.y+0.06f,posZ);
				// BACKの背景が膜の幅2ピクセル分だけ高さが厚い
				obj_newBillMeter2_[i].transform.localScale = new Vector3(1,top/1.9f,1);
			}
			else if(i==BILLMETER_BODY)
			{
				obj_newBillMeter2_[i].transform.position = new Vector3(pos1.x+0.010f,pos1.y+0.03f,posZ-0.1f);

				// The body height follows py and is drawn at 0.1 lower z than the frame parts.
				obj_newBillMeter2_[i].transform.localScale = new Vector3(1,(py)/1.96f,1);
			}
			else if(i==BILLMETER_NEKO)
			{
				// The marker sits py above pos1, the same value that sets the body height, so it
				// tracks the top of the body.
				obj_newBillMeter2_[i].transform.position = new Vector3(pos1.x+0.03f,pos1.y+py,posZ-0.1f);
			}
		}
	}




	//---------------------------------------------------------------
	/// <summary>
	/// ハンバーガーボタン（ポーズ）が押されたときの処理
	/// </summary>
	//---------------------------------------------------------------
	public void pushPauseBotton() {

		// 通常ゲーム中以外は押せない
		if( GameManager.getInstance().state_ != GameManager.STATE_MAIN ){
			return;
		}

		// ハンバーガーボタンはポーズ画面（ゲームループを止める）を表示するだけ
		SubForm2 form = SubForm2._Instantiate( SubForm2.TYPE_MAIN_PAUSE );
		// The window is created before SubForm2.push receives the form.
		form.createWindow();

		// 前画面から受け継いだ情報を格納できるように情報を渡している
		SubForm2.push( form.gameObject, this.gameObject );
	}
}
