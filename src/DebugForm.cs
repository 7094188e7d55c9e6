/*
 * Debug screen: a close button plus a column of buttons. Each row of buttonTable pairs a label
 * with the name of its handler, and the handlers change AppData2 state directly or open windows
 * and scenes. Setup happens in Start, not in init; getInstance only calls the empty init. Update
 * just counts frames.
 */
using UnityEngine;
using System.Collections.Generic;

//
// デバッグ画面フォーム
//
public class DebugForm : MyFormBase2 {

	public AppData2 apdat_;

	private List<GameObject>	objList_;

	public int value1_;

	private int frame_;
	private int state_;
	private int stateCnt_;

    private static DebugForm instance_;

    public static DebugForm getInstance(){
		if(instance_ == null) {
            instance_ = (DebugForm)GameObject.Find("DebugForm").GetComponent("DebugForm");
			instance_.init();
		}
		return instance_;
	}

	private void init() {
	}
	void Start () {
		apdat_ = AppData2.getInstance();

		setFormId( FORMID_DEBUG );

		apdat_.chExistSoundManager();

		apdat_.push_touchForm( this );

		objList_ = new List<GameObject>();
		createLayout();

		SingletonMonoBehaviour<SoundManager2>.Instance.PlayBGM( SoundManager2.BGM_TUTORIAL );

        apdat_.createAdmobInterstitial();

	}
	
	void Update () {
		frame_++;
	}

	public void createLayout(){
		Vector3 leftTopPos = apdat_.getLeftTopPos();

		Debug.Log( "DebugForm.cs createLayout() leftTopPos = " + leftTopPos.x + ", " + leftTopPos.y );
		float z = 0;

		float ox = leftTopPos.x;
		float oy = leftTopPos.y;

		float x=0,y=0, x2 = 0, y2 = 0, x3 = 0, y3 = 0;
		int i,j,k=0;

		
		// ボタン
		string[][] buttonTable = new string[][]{
			new string[]{ "コインMAX", "proc_method0" },
			new string[]{ "ｽﾀﾐﾅMAX", "proc_method1" },
			new string[]{ "全要素OPEN", "proc_method2" },
			new string[]{ "初期状態へ", "proc_method3" },
			new string[]{ "起動画面へ", "proc_method4" },
			new string[]{ "アドバイス画面", "proc_method5" },
			new string[]{ "購入履歴画面", "proc_method6" },
			new string[]{ "全ステージ解放", "proc_method7" },
			new string[]{ "Result画面 " + ( AppData2.DEBUG_CATID + AppData2.CAT_NO_MIN ), "proc_method8" },
			new string[]{ "全画面広告", "proc_method9" }
			
			};

			
        // 閉じる
		x2 = ox + 1.6f;
		y2 = oy;
		// The close button sits at the top right and returns to the title through proc_close.
		GameObject gameObject_button = SubForm2.getDrawObjSpriteButton( 1, this.gameObject, new Vector3( x2 - 0.76f, y2, z-0.2f ), new Vector3( 1.00f, 1.00f, 1.00f ),
		                                                                apdat_.resCom_.img[ AppData2.IMGCOM_BLUEWINDOW_3BUTTON_2 ], this.gameObject, "proc_close", ref objList_ );
		// 表示
		string text = "閉じる";
		GameObject go = SubForm2.getDrawObjText( this.gameObject, text, new Vector3( x2, y2 - 0.30f, z-0.3f ), 16, TextAnchor.UpperCenter, SubForm2.getTextColor(2), ref objList_ );

		
		// ボタン一覧
		x = ox;
		y = oy - 0.80f;
		for( i = 0; i < buttonTable.GetLength( 0 ); i++ ) {

			x2 = x + 0.02f;
			y2 = y + ( -0.32f * i );

            
			GameObject buttonObjTmp = SubForm2.getDrawObjSpriteButton( 6, gameObject, new Vector3( x2, y2, z-0.2f ), new Vector3( 1.00f, 1.00f, 1.00f ),
			                                                apdat_.resCom_.img[ AppData2.IMGCOM_BLUEWINDOW_6BUTTON_0 ], gameObject, buttonTable[ i ][ 1 ], ref objList_ );

			// 説明
			string szInfo = buttonTable[ i ][ 0 ];
			GameObject goText = SubForm2.getDrawObjText( gameObject, szInfo, new Vector3( x2 + 0.48f, y2 - 0.07f, z-0.3f ), 16, TextAnchor.UpperLeft, SubForm2.getTextColor(), ref objList_ );
		}
	}

	public void changeState( int state ){
		state_ = state;
		stateCnt_ = 0;

	}

	public void proc_close(){
		apdat_.moveScene( AppData2.FORMID_TITLE );
	}

	public void proc_method0(){
		apdat_.addMoney( 1000000 );
	}

	public void proc_method1(){
		apdat_.recoverStamina( AppData2.getStaminaMax(), true );
	}

	/// <summary>
	/// Unlike proc_method7, this also grants coins and full stamina, sets isClear_ on every stage
	/// and makes every cat owned.
	/// </summary>
	public void proc_method2(){
		apdat_.addMoney( 1000000 );
		apdat_.recoverStamina( AppData2.getStaminaMax(), true );

		for( int i = 0; i < apdat_.areaData_.GetLength(0); i++ ){
			apdat_.areaData_[ i ].changeState( AreaData.AREASTATE_OPEN );
		}
		for( int i = 0; i < apdat_.stageData_.GetLength(0); i++ ){
			apdat_.stageData_[ i ].changeState( StageData.STAGESTATE_CLEAR );
			apdat_.stageData_[ i ].isClear_ = true;
		}
		foreach( CatData catData in apdat_.catData_ ){
			catData.changeState( CatData.CATSTATE_HAVE );
		}
	}

	/// <summary>
	/// newGame runs first. save_ is then replaced with defaults and marked with ints[17] = -1 and
	/// SEND_FORM = FORMID_DEBUG before saving, as BootForm2 does at launch.
	/// </summary>
	public void proc_method3(){

		apdat_.newGame();

		apdat_.save_ = new Property2( AppData2.defSaveP_, AppData2.defSaveI_, AppData2.defSaveL_, AppData2.defSaveS_, AppData2.defSaveB_ );

		apdat_.save_.ints[17] = -1;
		apdat_.save_.ints[SaveData2.SEND_FORM] = FORMID_DEBUG;

		apdat_.saveGame();
	}

	public void proc_method4(){
		apdat_.moveScene( AppData2.FORMID_BOOT );

	}

	/// <summary>
	/// value1_ picks the advice entry and must be a valid index into adviceData_.
	/// </summary>
	public void proc_method5(){

		SubForm2 SubForm2 = SubForm2._Instantiate( SubForm2.WINID_ADVICE );

		SubForm2.adviceData_ = apdat_.adviceData_[ value1_ ];
		SubForm2.createWindow();
		SubForm2.push( SubForm2.gameObject, gameObject );

	}

	public void proc_method6(){

		SubForm2 SubForm2 = SubForm2._Instantiate( SubForm2.WINID_BUYLIST );

		SubForm2.createWindow();
		SubForm2.push( SubForm2.gameObject, gameObject );

	}

	/// <summary>
	/// Opens every area and marks every stage clear without touching isClear_, coins or cats.
	/// </summary>
	public void proc_method7(){

		for( int i = 0; i < apdat_.areaData_.GetLength(0); i++ ){
			apdat_.areaData_[ i ].changeState( AreaData.AREASTATE_OPEN );
		}
		for( int i = 0; i < apdat_.stageData_.GetLength(0); i++ ){
			apdat_.stageData_[ i ].changeState( StageData.STAGESTATE_CLEAR );
		}

	}

	/// <summary>
	/// Sends fixed sample values to setResultScore and jumps to the result screen.
	/// </summary>
	public void proc_method8(){
		
		AppData2 apdat_ = AppData2.getInstance();

		int[] sampleResult = new int[] { 8000, 500, 1, 10, 324 };

		apdat_.setResultScore( true, sampleResult[0], sampleResult[1], sampleResult[2], sampleResult[3], sampleResult[4] );
		apdat_.moveScene( AppData2.FORMID_RESULT );
	}

	/// <summary>
	/// Shows the interstitial only when one exists; Start creates one.
	/// </summary>
	public void proc_method9(){
		if( apdat_.getInterstitialAd() != null ){
			apdat_.showAdmobInterstitial();
		}
	}
}
