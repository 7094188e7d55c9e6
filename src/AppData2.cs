/*
 * Holds the cat-jump game's one shared state: master tables read from tab-separated text
 * resources, the save data, money and hearts, sprite resource sets, the stack of touch forms,
 * scene moves and ads. getInstance creates the single instance on first use, and init must run
 * before anything else, because it loads every table before newGame, while the save reader and the
 * lookups walk those arrays. Saving writes a version int, the Property2 block, the user data and
 * then each table's records in a fixed order, and reading replays that order over a fresh newGame
 * state. Results go through setResultScore into fields that recordResult later applies to the
 * selected stage and to the money.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using mySystem.common;
using GoogleMobileAds.Api;

//
// アプリケーションデータ(ネコジャンプの中心)
// マスターデータ、セーブデータ、所持金とハート、リソース、画面移動、タッチフォームの管理、広告
//

public class AppData2 {

	// 画面ID (moveScene / setFormId)
	public const int FORMID_AREA = 0;
	public const int FORMID_GAME = 1;
	public const int FORMID_RESULT = 2;
	public const int FORMID_SHOP = 3;
	public const int FORMID_STAGE = 4;
	public const int FORMID_TITLE = 6;
	public const int FORMID_BOOT = 7;
	public const int FORMID_DEBUG = 8;
	/// <summary>
	/// Each form id indexes SCENE_NAMES in moveScene, so FORMID_ENDING 9 loads "Ending".
	/// </summary>
	public const int FORMID_ENDING = 9;

	// 画面IDごとのシーン名 (start program's scene table)
	public static readonly string[] SCENE_NAMES = { "Area", "GameMain", "Result", "Shop", "Stage", "", "Title", "Boot", "Debug", "Ending" };

	// セーブデータの添字 (save_.ints)
	public const int SAVEID_CURRENT_SCENENO = 17;
	public const int SCENENO_SHOP = FORMID_SHOP;
	public const int TUTORIAL_AREA = 1 << 0;
	public enum Save { DEBUG_3 = 15, LAST_POINT = 16, DATA_ID = 17 };
	public enum eINT { LEADER_ID = 21 };		// ゴールした(先頭の)キャラのID

	public const int DEBUG_CATID = 0;			// デバッグのリザルト画面で表示するネコ
	public const int CAT_NO_MIN = 1;			// ネコの表示番号は1から
	public const int ADVICE_MARK = AdviceData.FLAG_ENDING1;	// エンディングで表示するアドバイス
	public const int STAR_SCORE_STEP = 1000;	// 星半分ごとの得点 (starDifficult_ + 1 倍)

	/// <summary>
	/// addMoney clamps to this cap; its eight digits match MONEYFIGURE.
	/// </summary>
	public const long COIN_MAX = 99999999;
	public const int MONEYFIGURE = 8;
	public const int STAMINA_MAX = 5;
	public const int STAMINA_RECOVER_SEC = 7 * 60;		// ハート1個の回復時間(7分)

	// リソースの添字 (resCom_.img)
	public const int IMGCOM_UI_COIN = 10;
	public const int IMGCOM_UI_HEAD = 11;
	public const int IMGCOM_UI_FRAME = 12;
	public const int IMGCOM_UI_BREAK = 13;
	public const int IMGCOM_UI_DOKOMADE_HEART = 14;
	public const int IMGCOM_BLUE_COLON = 15;
	public const int IMGCOM_QUESTION_C = 16;
	public const int IMGCOM_NIGHTWIND = 17;
	public const int IMGCOM_BLUEWINDOW_2BUTTON_0 = 140;
	public const int IMGCOM_BLUEWINDOW_3BUTTON_0 = 142;
	public const int IMGCOM_BLUEWINDOW_3BUTTON_2 = 144;
	public const int IMGCOM_BLUEWINDOW_6BUTTON_0 = 146;
	public const int IMG_AREAICON_01 = 36;
	public const int IMG_AREAICON_02 = 37;
	public const int IMG_AREAICON_03 = 38;
	public const int IMG_AREAICON_04 = 39;

	// デフォルトのセーブデータ
	public static Property2[] defSaveP_ = new Property2[0];
	/// <summary>
	/// All 40 default ints start at zero; newGame then sets indexes 14, 17, 20 and 22 and the two
	/// volume slots.
	/// </summary>
	public static int[] defSaveI_ = new int[40];
	public static long[] defSaveL_ = new long[4];
	public static string[] defSaveS_ = { "", "", "", "", "" };
	public static byte[][] defSaveB_ = new byte[0][];

	private static string SAVE_FILE = "save2.dat";
	/// <summary>
	/// Written first by getSaveData; readSaveData reads past it before the Property2 block.
	/// </summary>
	private static int SAVE_VERSION = 1;

	private static AppData2 instance_;

	/// <summary>
	/// The first call creates the instance; loading happens only when init is called.
	/// </summary>
	public static AppData2 getInstance() {
		if( instance_ == null ){
			instance_ = new AppData2();
		}
		return instance_;
	}

	// マスターデータ
	public AreaData[] areaData_;
	public StageData[] stageData_;
	public CatData[] catData_;
	public ItemData[] itemData_;
	public AdviceData[] adviceData_;
	public BillingData[] billingData_;
	public BaseBillingData[] baseBillingData_;
	public StageBackGroundData[] stageBackGroundData_;
	public MapchipData[] mapchipData_;

	// セーブデータ
	public Property2 save_;
	public UserData userData_;

	// リソース
	public ResourceManager2 resBoot_ = new ResourceManager2();
	public ResourceManager2 resTitle_ = new ResourceManager2();
	public ResourceManager2 resCom_ = new ResourceManager2();
	public ResourceManager2 resCat_ = new ResourceManager2();
	public ResourceManager2 resGame_ = new ResourceManager2();
	public ResourceManager2 resAdvice_ = new ResourceManager2();
	public ResourceManager2 resGUI_ = new ResourceManager2();
	public ResourceManager2 resUI_ = new ResourceManager2();
	public ResourceManager2 resSound_ = new ResourceManager2();
	public ResourceManager2 resEffect_ = new ResourceManager2();
	public Sprite[] numberSprite00_;		// 数字0〜9 (resCom_ の数字画像)

	public bool isFading_;					// 画面切り替えのフェード中

	// タッチ操作を持つフォーム(最後が一番上)
	private List<MyFormBase2> touchForms_ = new List<MyFormBase2>();

	// 広告
	private const string ADMOB_BANNER_ID = "banner";				// 広告ユニットID (the real ids are not in the source)
	private const string ADMOB_INTERSTITIAL_ID = "interstitial";
	private BannerView banner_;
	private InterstitialAd interstitial_;

	/// <summary>
	/// Makes init run once per instance, so a second call returns at once and does not reset the
	/// save data through newGame.
	/// </summary>
	private bool initialized_;

	public static void Log( string msg ){
		if( Config.PRINT ){
			Debug.Log( msg );
		}
	}

	// 初期化: マスターデータとリソースを読み込む
	public void init() {
		if( initialized_ ){
			return;
		}
		initialized_ = true;

		// Each table is built from its own master file, one record per kept row in file order, so
		// the array lengths are the row counts that the save layout relies on.
		string[] rows = loadRows( "Master/AreaData" );
		areaData_ = new AreaData[ rows.Length ];
		for( int i = 0; i < rows.Length; i++ ){
			areaData_[ i ] = new AreaData( rows[ i ] );
		}
		rows = loadRows( "Master/StageData" );
		stageData_ = new StageData[ rows.Length ];
		for( int i = 0; i < rows.Length; i++ ){
			stageData_[ i ] = new StageData( rows[ i ] );
		}
		rows = loadRows( "Master/CatData" );
		catData_ = new CatData[ rows.Length ];
		for( int i = 0; i < rows.Length; i++ ){
			catData_[ i ] = new CatData( rows[ i ] );
		}
		rows = loadRows( "Master/ItemData" );
		itemData_ = new ItemData[ rows.Length ];
		for( int i = 0; i < rows.Length; i++ ){
			itemData_[ i ] = new ItemData( rows[ i ] );
		}
		rows = loadRows( "Master/AdviceData" );
		adviceData_ = new AdviceData[ rows.Length ];
		for( int i = 0; i < rows.Length; i++ ){
			adviceData_[ i ] = new AdviceData( rows[ i ] );
		}
		rows = loadRows( "Master/BaseBillingData" );
		baseBillingData_ = new BaseBillingData[ rows.Length ];
		for( int i = 0; i < rows.Length; i++ ){
			baseBillingData_[ i ] = new BaseBillingData( rows[ i ] );
		}
		rows = loadRows( "Master/BillingData" );
		billingData_ = new BillingData[ rows.Length ];
		for( int i = 0; i < rows.Length; i++ ){
			billingData_[ i ] = new BillingData( rows[ i ] );
		}
		rows = loadRows( "Master/StageBackGroundData" );
		stageBackGroundData_ = new StageBackGroundData[ rows.Length ];
		for( int i = 0; i < rows.Length; i++ ){
			stageBackGroundData_[ i ] = new StageBackGroundData( rows[ i ] );
		}
		rows = loadRows( "Master/MapchipData" );
		mapchipData_ = new MapchipData[ rows.Length ];
		for( int i = 0; i < rows.Length; i++ ){
			mapchipData_[ i ] = new MapchipData( rows[ i ] );
		}
		// The setting calls run only after every table has been built.
		CatData.setting();
		ItemData.setting();
		AdviceData.setting();

		resBoot_.load( "Boot/" );
		resTitle_.load( "Title/" );
		resCom_.load( "Common/" );
		resCat_.load( "Cat/" );
		resGame_.load( "Game/" );
		resAdvice_.load( "Advice/" );
		resGUI_.load( "GUI/" );
		resUI_.load( "UI/" );
		resSound_.load( "Sound/" );
		resEffect_.load( "Effect/" );
		numberSprite00_ = new Sprite[ 10 ];
		// Copies ten sprites out of resCom_.img, starting at the index NumberObj gives for
		// NUMBER_00, so it must come after resCom_ has loaded.
		Array.Copy( resCom_.img, NumberObj.SPRITE_IMGID[ NumberObj.SPRITEID_NUMBER_00 ], numberSprite00_, 0, 10 );

		// init ends in a fresh game state, which loadGame may then replace.
		newGame();
	}

	// 1行1データのタブ区切りテキストの行。空行と#で始まる行は読まない
	private static string[] loadRows( string path ) {
		List<string> list = new List<string>();
		TextAsset ta = (TextAsset)Resources.Load( path );
		// Splitting on '\n' and trimming a trailing '\r' gives the same rows for LF and CRLF
		// files; a row of only spaces, or one whose first character is '#', is skipped, while "
		// #x" is kept.
		foreach( string line in ta.text.Split( '\n' ) ){
			string row = line.TrimEnd( '\r' );
			if( row.Trim().Length == 0 || row.StartsWith( "#" ) ){
				continue;
			}
			list.Add( row );
		}
		return list.ToArray();
	}

	// 新規にゲームを開始する
	public void newGame() {
		save_ = new Property2( defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_ );
		// ints[17] starts at -1; moveScene later overwrites it with the form id being left.
		save_.ints[ 17 ] = -1;
		// The chained assignment sets index 22 and both volume slots to 1.
		save_.ints[ 22 ] = save_.ints[ SaveData2.SAVES_BGM_VOLUME ] = save_.ints[ SaveData2.SAVES_SE_VOLUME ] = 1;		// 振動、BGM、SE
		save_.ints[ 20 ] = 1;
		// ints[14] holds the selected cat id: the initial cat's id, or 0 when there is no initial
		// cat.
		save_.ints[ 14 ] = CatData.data_initCatData_ == null ? 0 : CatData.data_initCatData_.id_;
		// UserData is its own singleton and is re-initialised on every newGame.
		userData_ = UserData.getInstance();
		userData_.init();
		// lngs[0] is the base of the heart timer, in Unix seconds.
		save_.lngs[ 0 ] = now();
		// Every master record resets its own play state.
		foreach( AreaData d in areaData_ ){
			d.newGame();
		}
		foreach( StageData d in stageData_ ){
			d.newGame();
		}
		foreach( CatData d in catData_ ){
			d.newGame();
		}
		foreach( ItemData d in itemData_ ){
			d.newGame();
		}
		foreach( AdviceData d in adviceData_ ){
			d.newGame();
		}
		foreach( BaseBillingData d in baseBillingData_ ){
			d.newGame();
		}
		foreach( BillingData d in billingData_ ){
			d.newGame();
		}
	}

	private string savePath() {
		return Path.Combine( Application.persistentDataPath, SAVE_FILE );
	}

	public void loadGame() {
		string path = savePath();
		// With no file the game starts fresh; otherwise readSaveData, which itself begins with
		// newGame, fills in the state.
		if( !File.Exists( path ) ){
			newGame();
			return;
		}
		readSaveData( File.ReadAllBytes( path ) );
	}

	public void saveGame() {
		// Creating the folder first lets the first save work when it is missing; it does nothing
		// when the folder already exists.
		Directory.CreateDirectory( Application.persistentDataPath );
		File.WriteAllBytes( savePath(), getSaveData() );
	}

	// セーブデータのバイト列 (送信・保存用)
	public byte[] getSaveData() {
		using( MemoryStream ms = new MemoryStream() ){
			using( BinaryWriter bw = new BinaryWriter( ms ) ){
				StreamUtil2.writeInt( bw, SAVE_VERSION );
				save_.toByteArray( bw );
				userData_.serialize( bw );
				foreach( AreaData d in areaData_ ){
					d.serialize( bw );
				}
				foreach( StageData d in stageData_ ){
					d.serialize( bw );
				}
				foreach( CatData d in catData_ ){
					d.serialize( bw );
				}
				foreach( ItemData d in itemData_ ){
					d.serialize( bw );
				}
				foreach( AdviceData d in adviceData_ ){
					d.serialize( bw );
				}
				foreach( BaseBillingData d in baseBillingData_ ){
					d.serialize( bw );
				}
				foreach( BillingData d in billingData_ ){
					d.serialize( bw );
				}
				// Flushing before ToArray moves the writer's buffered bytes into the stream.
				bw.Flush();
				return ms.ToArray();
			}
		}
	}

	// 受信したセーブデータを保存する (loadGame で読み込む)
	public void setSaveData( byte[] data ) {
		// Only the file changes here; the live state picks up the data on the next loadGame.
		Directory.CreateDirectory( Application.persistentDataPath );
		File.WriteAllBytes( savePath(), data );
	}

	private void readSaveData( byte[] data ) {
		// Starting from newGame gives defaults underneath, then the records are read in the same
		// order that getSaveData writes them.
		newGame();
		using( BinaryReader br = new BinaryReader( new MemoryStream( data ) ) ){
			StreamUtil2.readInt( br );
			save_.load( br );
			userData_.deserialize( br );
			foreach( AreaData d in areaData_ ){
				d.deserialize( br );
			}
			foreach( StageData d in stageData_ ){
				d.deserialize( br );
			}
			foreach( CatData d in catData_ ){
				d.deserialize( br );
			}
			foreach( ItemData d in itemData_ ){
				d.deserialize( br );
			}
			foreach( AdviceData d in adviceData_ ){
				d.deserialize( br );
			}
			foreach( BaseBillingData d in baseBillingData_ ){
				d.deserialize( br );
			}
			foreach( BillingData d in billingData_ ){
				d.deserialize( br );
			}
		}
	}

	private static long now() {
		// Whole seconds since the Unix epoch, in UTC.
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	//-------------------------------------------
	// マスターデータの参照
	//-------------------------------------------
	public AreaData getAreaData( int areaNo ) {
		// Linear search; returns null when no area has that number.
		foreach( AreaData d in areaData_ ){
			if( d.areaNo_ == areaNo ) return d;
		}
		return null;
	}

	public StageData getStageData( int areaNo, int stageNo ) {
		foreach( StageData d in stageData_ ){
			// Matches the area number through the stage's own area record plus the stage number;
			// returns null when none matches.
			if( d.getAreaData().areaNo_ == areaNo && d.stageNo_ == stageNo ) return d;
		}
		return null;
	}

	// 選択中のネコ (ints[14]:ネコのID)
	public CatData getSelectCatData() {
		// When the saved id matches no cat, the initial cat is returned.
		foreach( CatData d in catData_ ){
			if( d.id_ == save_.ints[ 14 ] ) return d;
		}
		return CatData.data_initCatData_;
	}

	public void setSelectCatData( int catId ) {
		save_.ints[ 14 ] = catId;
	}

	// 選択中のステージ (ints[9]:エリア, ints[10]:ステージ, どちらも0から)
	public StageData getSelectStageData() {
		// The saved indexes are zero-based and the master numbers one-based: ints 0 and 0 give
		// area 1, stage 1.
		return getStageData( save_.ints[ 9 ] + 1, save_.ints[ 10 ] + 1 );
	}

	public bool checkTermScript( int[][] script ) {
		// Every term must pass: the first failing term returns false, an empty script returns
		// true, and unknown codes pass; v is 0 when a term has no second entry.
		foreach( int[] term in script ){
			int v = term.Length > 1 ? term[ 1 ] : 0;
			switch( term[ 0 ] ){
				case EventData.TERM_NG: return false;
				case EventData.TERM_MONEY: if( getMoney() < v ) return false; break;
				case EventData.TERM_HEART: if( getStamina() < v ) return false; break;
				// For this term v is an index into adviceData_.
				case EventData.TERM_ADVICE_ACT: if( adviceData_[ v ].state_ != AdviceData.STATE_ACT ) return false; break;
				case EventData.TERM_ADVICE_NUM_STAGESELECT: if( save_.ints[ (int)DataSaveInt.ADVICE_COUNT_SELECT ] < v ) return false; break;
				case EventData.TERM_ADVICE_NUM_GAMESTART: if( save_.ints[ (int)DataSaveInt.ADVICE_COUNT_START ] < v ) return false; break;
			}
		}
		return true;
	}

	//-------------------------------------------
	// リザルト
	//-------------------------------------------
	public bool resultClear_;
	public int resultScore_, resultCoin_, resultCombo_;

	// ゲーム終了時: プレイヤーのネコの成績を覚える
	public void setResultData( bool clear ) {
		Character cat = Character.getUserCat();
		// Passes score_[0], the coin count, rank 1 or 0, the max combo and ints[19].
		setResultScore( clear, cat.score_[ 0 ], cat.gameValue_[ Character.GAMEVALUE_COIN ], clear ? 1 : 0, cat.gameValue_[ Character.GAMEVALUE_COMBO_MAX ], save_.ints[ 19 ] );
	}

	// 成績を覚える (ゲームはクリア時に2回呼ぶので、記録はリザルト画面が recordResult で1回だけ行う; 順位とプレイ時間は記録しない)
	public void setResultScore( bool clear, int score, int coin, int rank, int combo, int time ) {
		// Each call overwrites the fields, so a second call keeps only the latest values; rank and
		// time are dropped.
		resultClear_ = clear; resultScore_ = score; resultCoin_ = coin; resultCombo_ = combo;
	}

	// 成績を記録: ステージの最高記録と星、クリアで次のステージ(エリアの最後なら次のエリア)を開く、☆3で残機+1、プレイ記録 (ints[26..28])、獲得コイン
	// 戻り値: 最後のステージをクリアした
	public bool recordResult() {
		bool last = false;
		StageData stage = getSelectStageData();
		// The stage's best score, combo and coins are kept with Math.Max, whether or not the stage
		// was cleared.
		stage.highScore_ = Math.Max( stage.highScore_, resultScore_ );
		stage.maxComboNum_ = Math.Max( stage.maxComboNum_, resultCombo_ );
		stage.getCoinNumMax_ = Math.Max( stage.getCoinNumMax_, resultCoin_ );
		if( resultClear_ ){
			stage.starNum_ = Math.Max( stage.starNum_, getStarNumFromScore() );
			// ☆3つで次のステージの残機(ints[20])が1つ増える
			if( getStarNumFromScore() == 6 ){
				save_.ints[ 20 ]++;
			}
			stage.isClear_ = true;
			stage.changeState( StageData.STAGESTATE_CLEAR );
			int areaNo = stage.getAreaData().areaNo_;
			// Takes the next stage in the same area; when there is none, it opens the next area
			// and takes its stage 1; with no next area either, next stays null and last becomes
			// true.
			StageData next = getStageData( areaNo, stage.stageNo_ + 1 );
			if( next == null && getAreaData( areaNo + 1 ) != null ){
				getAreaData( areaNo + 1 ).changeState( AreaData.AREASTATE_OPEN );
				next = getStageData( areaNo + 1, 1 );
			}
			// Only a stage still unfound becomes found, so an already found or cleared stage keeps
			// its state.
			if( next != null && next.state_ == StageData.STATE_UNFINDED ) next.changeState( StageData.STATE_FINDED );
			last = next == null;
		}
		// ints[26] and ints[27] are overall bests, and ints[28] is a running coin total.
		save_.ints[ 26 ] = Math.Max( save_.ints[ 26 ], resultScore_ );
		save_.ints[ 27 ] = Math.Max( save_.ints[ 27 ], resultCombo_ );
		save_.ints[ 28 ] += resultCoin_;
		// The coins are also added to the money, capped at COIN_MAX.
		addMoney( resultCoin_ );
		return last;
	}

	// 星の数 (半分単位, 0..6)
	public int getStarNumFromScore() {
		// Integer division: with starDifficult_ 1 the step is 2000, so 7000 points give 3 half
		// stars and 15000 give 7, clamped to 6; a selected stage must exist.
		return Math.Min( 6, resultScore_ / ( STAR_SCORE_STEP * ( getSelectStageData().starDifficult_ + 1 ) ) );
	}

	//-------------------------------------------
	// 所持金とハート
	//-------------------------------------------
	public long getMoney() {
		return userData_.money_.get();
	}

	public void addMoney( long value ) {
		// A negative value subtracts; the sum is capped at COIN_MAX and stored as a new
		// SecureLong.
		long money = Math.Min( COIN_MAX, getMoney() + value );
		userData_.money_ = new SecureLong( money );
	}

	// 払えるか
	public bool chPayMoney( int price ) {
		// Only checks the price; it takes no money.
		return getMoney() >= price;
	}

	// 充実ハートを買った数だけ最大数が増える
	public static int getStaminaMax() {
		// For example, owning two of item03 makes the maximum 7.
		return STAMINA_MAX + ItemData.data_item03_.haveNum_;
	}

	public int getStamina() {
		// Applies the time-based recovery before the count is read.
		recoverStaminaByTime();
		return userData_.stamina_.get();
	}

	public void useStamina( int num ) {
		recoverStaminaByTime();
		// The timer restarts only when hearts drop from full, so a meter that is already draining
		// keeps its running clock.
		if( userData_.stamina_.get() >= getStaminaMax() ){
			save_.lngs[ 0 ] = now();		// 満タンから減ったときに回復時間を数え始める
		}
		// The count never drops below 0.
		userData_.stamina_ = new SecureInt( Math.Max( 0, userData_.stamina_.get() - num ) );
	}

	// over: 最大値を超えて回復してよいか
	public void recoverStamina( int num, bool over ) {
		// With over true, the count may go past the maximum; otherwise it is clamped to it.
		int stamina = userData_.stamina_.get() + num;
		if( !over ){
			stamina = Math.Min( stamina, getStaminaMax() );
		}
		userData_.stamina_ = new SecureInt( stamina );
		// Reaching full resets the timer base to now.
		if( stamina >= getStaminaMax() ){
			save_.lngs[ 0 ] = now();
		}
	}

	// 次のハートが回復するまでの秒数
	public int getStaminaRecoverTime() {
		recoverStaminaByTime();
		if( userData_.stamina_.get() >= getStaminaMax() ){
			return 0;
		}
		// recoverStaminaByTime has already moved the base forward by whole periods, so the elapsed
		// time is under 420; after 100 seconds this returns 320.
		return (int)( STAMINA_RECOVER_SEC - ( now() - save_.lngs[ 0 ] ) );
	}

	private void recoverStaminaByTime() {
		int stamina = userData_.stamina_.get();
		if( stamina >= getStaminaMax() ){
			return;
		}
		// n counts whole 420-second periods: after 1000 seconds n is 2, hearts rise by 2 up to the
		// maximum, and the base moves forward 840 seconds, so the 160 left over count toward the
		// next heart.
		long n = ( now() - save_.lngs[ 0 ] ) / STAMINA_RECOVER_SEC;
		if( n > 0 ){
			userData_.stamina_ = new SecureInt( (int)Math.Min( getStaminaMax(), stamina + n ) );
			save_.lngs[ 0 ] += n * STAMINA_RECOVER_SEC;
		}
	}

	//-------------------------------------------
	// サウンド
	//-------------------------------------------
	public void chExistSoundManager() {
		// A SoundManager is made only when none is found, so repeated calls do not add another
		// one.
		if( UnityEngine.Object.FindObjectOfType( typeof( SoundManager2 ) ) == null ){
			new GameObject( "SoundManager" ).AddComponent<SoundManager2>();
		}
	}

	// 雨の音は2つめのBGMで鳴らす
	public static bool isRainSound( int bgmId ) {
		return bgmId == 101;
	}

	//-------------------------------------------
	// 画面移動とタッチフォーム
	//-------------------------------------------
	public void moveScene( int formId ) {
		// ints[17] gets the form id being left, and SEND_FORM gets the new one.
		save_.ints[ 17 ] = save_.ints[ SaveData2.SEND_FORM ];
		save_.ints[ SaveData2.SEND_FORM ] = formId;
		// Sends "dispose" from the top form down, skipping entries that compare null;
		// DontRequireReceiver lets forms without a dispose method pass.
		for( int i = touchForms_.Count - 1; i >= 0; i-- ){
			if( touchForms_[ i ] != null ){
				touchForms_[ i ].SendMessage( "dispose", SendMessageOptions.DontRequireReceiver );
			}
		}
		touchForms_.Clear();
		// formId must be an index into SCENE_NAMES, 0 to 9.
		UnityEngine.SceneManagement.SceneManager.LoadScene( SCENE_NAMES[ formId ] );
	}

	public void moveSceneNotFade( int formId ) {
		// Goes through the same path as moveScene.
		moveScene( formId );
	}

	public void push_touchForm( MyFormBase2 form ) {
		// Removing before adding puts the form on top and keeps it listed only once.
		touchForms_.Remove( form );
		touchForms_.Add( form );
	}

	public void pop_touchForm( MyFormBase2 form ) {
		touchForms_.Remove( form );
	}

	// サブフォーム(ポップアップ)を全て閉じる
	public void pop_AllSubForm() {
		// Walking from the top down keeps the lower indexes valid after RemoveAt; only SubForm2
		// entries are removed and destroyed, and other forms stay.
		for( int i = touchForms_.Count - 1; i >= 0; i-- ){
			SubForm2 sub = touchForms_[ i ] as SubForm2;
			if( sub != null ){
				touchForms_.RemoveAt( i );
				UnityEngine.Object.Destroy( sub.gameObject );
			}
		}
	}

	public MyFormBase2 getTopForm() {
		for( int i = touchForms_.Count - 1; i >= 0; i-- ){
			// Entries for destroyed forms, which compare null, are pruned before the last entry is
			// returned as the top.
			if( touchForms_[ i ] == null ){
				touchForms_.RemoveAt( i );
			}
		}
		return touchForms_.Count == 0 ? null : touchForms_[ touchForms_.Count - 1 ];
	}

	// ゲーム画面のフォームがあるか
	public bool isExistMainForm() {
		foreach( MyFormBase2 f in touchForms_ ){
			if( f != null && f.formId_ == FORMID_GAME ){
				return true;
			}
		}
		return false;
	}

	public void pushConnectErrorDialog() {
		MyFormBase2 topForm = getTopForm();
		// The dialog is pushed over the top form, or with a null parent when no form is listed.
		SubForm2 subf = SubForm2._Instantiate( SubForm2.TYPE_DIALOG );
		subf.text_ = "通信エラーが発生しました\n通信環境の良い所で\n再度お試しください";
		subf.createWindow();
		SubForm2.push( subf.gameObject, topForm == null ? null : topForm.gameObject );
	}

	//-------------------------------------------
	// 画面の位置
	//-------------------------------------------
	// 320幅レイアウトの左上(ワールド座標)
	public Vector3 getLeftTopPos() {
		// Viewport point (0,1) is the top-left corner; z is set to 0.
		Vector3 pos = Camera.main.ViewportToWorldPoint( new Vector3( 0, 1, 0 ) );
		pos.z = 0;
		return pos;
	}

	// プレイ画面の左下(ビューポート座標): 広告バナーの上
	public Vector2 getLeftBtmViewPoint() {
		// The world bottom is raised by the banner height and mapped back to viewport space; with
		// no banner, y stays 0.
		Vector3 btm = Camera.main.ViewportToWorldPoint( Vector3.zero ) + new Vector3( 0, getAdmobH(), 0 );
		Vector3 view = Camera.main.WorldToViewportPoint( btm );
		return new Vector2( view.x, view.y );
	}

	//-------------------------------------------
	// 広告
	//-------------------------------------------
	public void createAdmobBanner() {
		banner_ = new BannerView( ADMOB_BANNER_ID );
		banner_.LoadAd();
	}

	// バナーの高さ(ワールド座標)
	public float getAdmobH() {
		if( banner_ == null ){
			return 0;
		}
		// Converts banner pixels to world units, because an orthographic view spans twice its size
		// over Screen.height pixels: 100 pixels with size 5 at height 1136 give about 0.88.
		return banner_.GetHeightInPixels() * 2 * Camera.main.orthographicSize / Screen.height;
	}

	public void createAdmobInterstitial() {
		interstitial_ = new InterstitialAd( ADMOB_INTERSTITIAL_ID );
		interstitial_.LoadAd();
	}

	// 読み込み済みのインタースティシャル広告、無ければnull
	public InterstitialAd getInterstitialAd() {
		// Returns null until an ad has been created and has finished loading.
		return ( interstitial_ != null && interstitial_.IsLoaded() ) ? interstitial_ : null;
	}

	public void showAdmobInterstitial() {
		// When no ad is loaded, nothing is shown.
		if( getInterstitialAd() != null ){
			interstitial_.Show();
		}
	}
}
