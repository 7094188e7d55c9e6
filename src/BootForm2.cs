/*
 * Shows the boot splash and runs startup. init loads and saves the game, sets up billing data on
 * first launch and creates ads; update_ then steps through a state machine. Once init has finished
 * and this form is on top, each frame it waits for the version check, then the maintenance check,
 * then shows an interstitial ad for a while, and finally moves to the title. changeState resets
 * the per-state counter and starts the SpForm request for the first two states.
 */
using UnityEngine;
using System.Collections.Generic;
using mySystem.io;

//
// 起動画面フォーム
//

public class BootForm2 : MyFormBase2 {

	private const bool DEBUG_NOT_CONNECT = false;
	
	public AppData2 apdat_;

	private List<GameObject>	objList_;

	private int frame_;
	private int state_;
	private int stateCnt_;
	private static int STATE_WAIT_VERSIONUP = 0;
	private static int STATE_WAIT_MENTENANCE = 1;
	private static int STATE_WAIT_ADMOB = 2;
	private static int STATE_MOVE_TITLE = 3;
	private static int STATE_CH_TERMSOFUSE = 4;
	private static int STATE_ELSE = 5;

    private static BootForm2 instance_;

	public static BootForm2 getInstance(){
		if(instance_ == null) {
			instance_ = (BootForm2)GameObject.Find("BootForm").GetComponent("BootForm2");
		}
		return instance_;
	}

	// 初期化
	public void init() {
		AppData2.Log( "BootForm2.cs init() ch1" );

		apdat_ = AppData2.getInstance();
		apdat_.init();

		setFormId( FORMID_BOOT );

		apdat_.chExistSoundManager();

		apdat_.push_touchForm( this );

		objList_ = new List<GameObject>();

		createLayout();


		apdat_.loadGame();		// ゲームのデータを読み込む

		// ints[17] is reset to -1 and SEND_FORM is set to this form; the wait states below proceed
		// only while SEND_FORM still equals formId_.
		apdat_.save_.ints[17] = -1;
		apdat_.save_.ints[SaveData2.SEND_FORM] = AppData2.FORMID_BOOT;
		// ints[0] is zero only before its first increment below, so billing data is set up once
		// per fresh save.
		if( apdat_.save_.ints[0] == 0 ){
			// はじめて起動したとき
			for( int i = 0; i < apdat_.baseBillingData_.GetLength(0); i++ ){
				apdat_.baseBillingData_[ i ].newGame();
			}
			for( int i = 0; i < apdat_.billingData_.GetLength(0); i++ ){
				apdat_.billingData_[ i ].newGame();
			}
		}

		apdat_.save_.ints[0]++;	// 起動回数
		apdat_.saveGame();		// データを保存

		if( !mySystem.common.Config.TEST_ADMOB ){
		// Admob広告
			apdat_.createAdmobBanner();
			apdat_.createAdmobInterstitial();
		}

		changeState( STATE_WAIT_VERSIONUP );

		isStartFinish = true;

		AppData2.Log( "BootForm2.cs init() ch99" );
	}

	// 開放
	public void dispose() {
		for( int i = objList_.Count -1; i >= 0; i-- ){
			GameObject go = objList_[ i ];
			if( go != null ){
				Destroy( go );
			}
		}
		objList_.Clear();
	}
	
	void Start () {
		init();
	}
	
	void Update () {
		update_();
	}

	public void update_(){
		// isStartFinish becomes true only at the end of init, so earlier frames do nothing.
		if( !isStartFinish ){
			return;
		}

		// Frames pass without counting while another form is on top.
		if( apdat_.getTopForm() == null || apdat_.getTopForm().formId_ != formId_ ){
			return;
		}
		frame_++;
		stateCnt_++;

		if( state_ == STATE_WAIT_VERSIONUP ){
			// バージョンアップ確認のリクエスト結果待ち

			// スプラッシュ画面の処理待ち
			if( apdat_.save_ != null	&&	apdat_.save_.ints[SaveData2.SEND_FORM] == formId_	&&	form.SpForm.getInstance().update_sendSaveData() ){
				changeState( STATE_WAIT_MENTENANCE );
			}
		}
		else if( state_ == STATE_WAIT_MENTENANCE ){
			// バージョンアップはないとき

			// スプラッシュ画面の処理待ち
			if( apdat_.save_ != null	&&	apdat_.save_.ints[SaveData2.SEND_FORM] == formId_	&&	form.SpForm.getInstance().update_sendSaveData() ){
				changeState( STATE_WAIT_ADMOB );
			}
		}
		else if( state_ == STATE_WAIT_ADMOB ) {
			// 待機の間にAdmob広告を表示

			bool isMoveTitle = false;

            // The ad is shown every frame while getInterstitialAd returns an object. The state
            // ends after 240 frames, or after 120 when no ad exists.
            if (apdat_.getInterstitialAd() != null) {
				apdat_.showAdmobInterstitial();
            }

			if( stateCnt_ >= 240 || ( stateCnt_ >= 120 && apdat_.getInterstitialAd() == null ) ){
				changeState( STATE_MOVE_TITLE );
			}
		}
		else if( state_ == STATE_MOVE_TITLE ){
			// タイトル画面へ移動

			if( frame_ >= 10 ){			// ゲーム開始まではちょっと時間をあけてから
				changeState( STATE_ELSE );

				AppData2.Log( "BootForm2.cs update_() apdat_.moveScene( AppData2.FORMID_TITLE )" );
				apdat_.moveScene( AppData2.FORMID_TITLE );

			}
		}
		else if( state_ == STATE_CH_TERMSOFUSE ){
			// 利用規約
		}
		else if( state_ == STATE_ELSE ){
			// その他処理
		}
	}

	public void createLayout(){

		Vector3 leftTopPos = apdat_.getLeftTopPos();

		float z = 0;

		float ox = leftTopPos.x;
		float oy = leftTopPos.y;

		float x=0,y=0, x2 = 0, y2 = 0, x3 = 0, y3 = 0;
		int i,j,k=0;

		
		float width2 = Screen.width / Screen.height;
		// The height in units is 320 scaled by the screen's aspect ratio. For a 640×1136 screen,
		// height is 568, so y = 2.84 and the splash is scaled by 568 over its texture height; x
		// centres a 400-wide image.
		float height = 320f * Screen.height / Screen.width;
		float width = 320f * Screen.width / Screen.height;

		x = -( 400 * height / apdat_.resBoot_.img[ 0 ].texture.height ) / 100 / 2;
		y = (height / 100) / 2;
		SubForm2.getDrawObjSprite( gameObject, new Vector3( x, y, z ), new Vector3( height/apdat_.resBoot_.img[ 0 ].texture.height,
		                                                                            height/apdat_.resBoot_.img[ 0 ].texture.height, 1.00f ),
		                                                  apdat_.resBoot_.img[ 0 ], ref objList_ );
	}

	public void changeState( int state ){
		state_ = state;
		stateCnt_ = 0;

		if( state == STATE_WAIT_VERSIONUP ){
			form.SpForm.getInstance().proc_chVersionup();
		}
		else if( state == STATE_WAIT_MENTENANCE ){
			form.SpForm.getInstance().proc_chMaintenance();
		}
	}

	/// <summary>
	/// Opens the system record store, adds two initial records and closes the store in finally even
	/// if adding fails. It then resets and saves the system settings through
	/// appli.resource.AppData.
	/// </summary>
	private void initApp() {

		//1回目の起動前に実行したい処理を実装
		//バージョンアップ、起動回数0のとき
		//システムセーブデータを初期化する
		RecordStore.createRecordStore();
		RecordStore rs = null;
		
		//セーブデータの初期化
		try{
			rs = RecordStore.openRecordStore( appli.resource.AppData.RS_SYSTEM );
			
			//MUSIC ON/OFFのデータ初期化
			rs.addRecord( 4096 );	// *データの意味は、AppDataのinitSystemSaveData() を参照のこと
			
			//MUTE,VIBRATION ON/OFFのデータ初期化
			rs.addRecord( 100352 );	// *データの意味は、AppDataのinitSystemSaveData() を参照のこと


		}finally{
			if( rs != null ){
				rs.closeRecordStore();
			}
			rs = null;
		}
		appli.resource.AppData appData = appli.resource.AppData.getInstance();
		appData.initSystemSaveData();
		appData.saveSettingData();
			
	}

	private bool isStartFinish = false;
}
