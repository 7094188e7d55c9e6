/*
 * Builds the stage-select screen for the current world: a 3x3 grid of stage buttons, the shared
 * top bar from AreaForm, and a footer with back and play-record buttons. Every created object goes
 * into objList_, so dispose can destroy it and changeState can toggle its colliders. init must run
 * before update_ or changeState, because it creates the lists and the layout. Buttons call methods
 * by name, and a stage button stores its index in save slot 10 and opens a stage-info subform
 * unless the stage is locked.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * メイン画面
 * シーン：GameMainPortraitまたはGameMainLargeScape
 */
public class StageForm : MyFormBase2 {
	/// <summary>
	/// Values for state_; changeState enables colliders for STATE_MAIN and disables them for
	/// STATE_STAGESELECT.
	/// </summary>
	public const int STATE_MAIN = 0;
	public const int STATE_STAGESELECT = 1;

    [HideInInspector]
    public AppData2 apdat_;
    private List<GameObject> objList_;
    private List<GameObject> staminaHeartList_;
    private List<GameObject> staminaHeartNumberList_;
    private List<GameObject> numberObjList_;    // レイアウトにあわせて作った数字クラスのリスト
    private List<GameObject> numberObjMoneyList_;    // レイアウトにあわせて作った数字クラスのリスト
    private int state_;

	/// <summary>
	/// Filled lazily by getInstance from the scene object named "StageForm", then reused on later
	/// calls.
	/// </summary>
	private static StageForm instance_;		// シングルトンインスタンス

	// シングルトンインスタンス取得
	public static StageForm getInstance() {
		if (instance_ == null) {
			instance_ = (StageForm) GameObject.Find("StageForm").GetComponent("StageForm");
		}
		return instance_;
	}
	/// <summary>
	/// Counts update_ calls; the one-time heart-recovery check runs only when this reaches 1.
	/// </summary>
	public int frame_;
    // Use this for initialization
    public void init() {
        setFormId(AppData2.FORMID_STAGE);
		apdat_ = AppData2.getInstance();
		apdat_. chExistSoundManager();
		// Registers this form with AppData2 as a touch-handling form before any layout exists.
		apdat_. push_touchForm(this);

        // The lists must exist before createLayout, which appends to them by ref.
        objList_ = new List<GameObject>();
        staminaHeartList_ = new List<GameObject>();
        staminaHeartNumberList_ = new List<GameObject>();
        numberObjList_ = new List<GameObject>();
        numberObjMoneyList_ = new List<GameObject>();
        state_ = STATE_MAIN;
        createLayout();

		// A value of 0 in save slot 17 pushes advice 0 onto this form.
		if ( apdat_.save_.ints[17] == 0 ) {
			AdviceData. pushAdvice( 0, gameObject );
		}
		else if ( apdat_.save_.ints[17] == 2 ) {
		}
        SoundManager2.Instance.PlayBGM(1);
    }

    /// <summary>
    /// Walks backwards and skips null entries, then empties the list; only objList_ is cleared
    /// here.
    /// </summary>
    public void dispose() {
        for (int i = objList_.Count - 1; i >= 0; i--)
        {
            GameObject o = objList_[i];
            if (o != null)
            {
                Destroy(o);
            }
        }
        objList_.Clear();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update() {

    }

    public void update_()
    {
        frame_ ++;
        // On the first update_, if bit 4 of save slot 32 is off and stamina is zero, the bit is
        // set first so the dialog appears only once. A recover-heart dialog is then pushed onto
        // the top form, and the method returns without refreshing numbers that frame.
        if ( frame_ == 1
             && !BitUtil2. check( apdat_.save_.ints[32], 4 )
             && apdat_.getStamina() == 0 ) {
			apdat_.save_.ints[32] = BitUtil2. on( apdat_.save_.ints[32], 4 );
			SubForm2 subform1 = SubForm2. _Instantiate( SubForm2.TYPE_DIALOG );
			subform1.text_ = "  今回のみハート\n全回復のサービス！";
			subform1.createWindow();
			subform1.procId_ = SubForm2.PROCID_RECOVERHEART;
			SubForm2. push( subform1.gameObject, AppData2.getInstance().getTopForm().gameObject );
            return;
        }
        //数値アップデート
        for (int i = 0; i < numberObjMoneyList_.Count; i++)
        {
            // Money is read again for every money number object and truncated to int.
            int numEve = (int) apdat_.getMoney() ;
            numberObjMoneyList_[i].GetComponent<NumberObj>().setNumber(numEve);
        }

        // Top-bar numbers and stamina hearts are refreshed by AreaForm through the lists that
        // createLayout filled.
        AreaForm.updateLayoutTop(ref numberObjList_, ref staminaHeartList_ );
    }

    public void proc_pushButton_value0()
    {
        Debug.Log("TitleForm.cs push_Button_00_area00() ch1");
        goStageMain(0);
    }
    public void proc_pushButton_value1()
    {
        Debug.Log("TitleForm.cs push_Button_01_area01() ch1");
        goStageMain(1);
    }
    public void proc_pushButton_value2()
    {
        Debug.Log("TitleForm.cs push_Button_02_area02() ch1");
        goStageMain(2);
    }
    public void proc_pushButton_value3()
    {
        Debug.Log("TitleForm.cs push_Button_03_area03() ch1");
        goStageMain(3);
    }
    public void proc_pushButton_value4()
    {
        Debug.Log("TitleForm.cs push_Button_04_area04() ch1");
        goStageMain(4);
    }
    public void proc_pushButton_value5()
    {
        Debug.Log("TitleForm.cs push_Button_05_area05() ch1");
        goStageMain(5);
    }
    public void proc_pushButton_value6()
    {
        Debug.Log("TitleForm.cs push_Button_06_area06() ch1");
        goStageMain(6);
    }
    public void proc_pushButton_value7()
    {
        Debug.Log("TitleForm.cs push_Button_07_area07() ch1");
        goStageMain(7);
    }
    public void proc_pushButton_value8()
    {
        Debug.Log("TitleForm.cs push_Button_08_area08() ch1");
        goStageMain(8);
    }
    public void proc_pushButton_value9()
    {
        Debug.Log("TitleForm.cs push_Button_09_area09() ch1");
        goStageMain(9);
    }
    public void proc_pushButton_value10()
    {
        Debug.Log("TitleForm.cs push_Button_10_area10() ch1");
        goStageMain(10);
    }
    public void proc_pushButton_value11()
    {
        Debug.Log("TitleForm.cs push_Button_11_area11() ch1");
        goStageMain(11);
    }
    /// <summary>
    /// Save slot 10 is written before the locked check, so it changes even when no subform opens.
    /// getStageData takes 1-based indices: with slot 9 = 0 and stageNo 4, it looks up world 1, area
    /// 5.
    /// </summary>
    private void goStageMain(int stageNo)
    {
        AppData2.getInstance().save_.ints[10] = stageNo;
        StageData s = apdat_.getStageData(apdat_.save_.ints[9] + 1, apdat_.save_.ints[10] + 1);
        // State 0 means locked; createLayout also disables the colliders of these buttons.
        if (s.state_ == 0)
        {
            return;
        }
        SubForm2 subform1 = SubForm2._Instantiate(SubForm2.TYPE_STAGE_INFO);    // ステージ概要
        subform1.createWindow();
        SubForm2.push(subform1.gameObject, gameObject);
    }

    /// <summary>
    /// Moves to the area scene, then plays sound effect 50.
    /// </summary>
    public void push_Button_50_back()
    {
        Debug.Log("TitleForm.cs push_Button_50_back() ch1");
        apdat_.moveScene( AppData2.FORMID_AREA );
		SoundManager2. Instance. PlaySE(50);
    }

    /// <summary>
    /// Opens a play-record subform over this form.
    /// </summary>
    public void push_Button_51_shop()
    {
        Debug.Log("TitleForm.cs push_Button_51_shop() ch1");
        SubForm2 subform1 = SubForm2._Instantiate(SubForm2.TYPE_PLAYRECORD);
        subform1.createWindow();
        SubForm2.push(subform1.gameObject, gameObject);
		SoundManager2. Instance. PlaySE(50);
    }

    public void createLayout()
    {
        Vector3 leftTop = apdat_.getLeftTopPos();
        float z = 0.0f;
        float groundX = leftTop.x;
        float groundY = leftTop.y;
        float areaBaseX = 0.0f;
        float areaBaseY = 0.0f;
        float areaX = 0.0f;
        float areaY = 0.0f;
        int i = 0;
        //背景
        SubForm2.getDrawObjSprite(gameObject, new Vector3(-2.1f, 3.2f, z), new Vector3(1.33f, 1.33f, 1.0f), apdat_.resCom_.img[104], ref objList_);
        //勲章帯
        AreaForm.createLayoutTop(gameObject, groundX, groundY, z, ref objList_, ref staminaHeartList_, ref staminaHeartNumberList_, ref numberObjList_);
        //エリアを強調
        int world = apdat_.save_.ints[9] + 1;
        int area = 0;
        //関連
        float areaSpaceX = 0.05f;
        float areaW = 0.89f;
        float areaH = 0.89f;
        //エリア
        areaBaseX = groundX + 1.6f - (areaW + areaSpaceX + areaW / 2);
        areaBaseY = groundY - 1.34f + 0.16f;
		for (int i1 = 0; i1 < 9; i1++) {
			// i1 % 3 picks the column and i1 / 3 picks the row, with rows going downward; for
			// example, i1 = 5 gives column 2, row 1 and area 6.
			areaX = areaBaseX + (areaW + areaSpaceX) * (i1 % 3 );
			areaY = areaBaseY - (areaH + areaSpaceX) * (i1 / 3);
			area = i1 + 1;
			StageData stageData = apdat_. getStageData( world, area );

			// The method name is built from i1, so buttons 0 to 8 call proc_pushButton_value0 to
			// proc_pushButton_value8.
			GameObject button1 = SubForm2.getDrawObjSpriteButton(
				// フォーム本体　座標　回転　スケール　画像
				2, gameObject, new Vector3(areaX, areaY, z -0.1f), new Vector3(1.0f, 1.0f, 1.0f), apdat_.resCom_.img[128],
				// あたり判定実行のフォーム(おそらくこのフォーム)　
				gameObject,
				// ボタンから呼び出すメソッド名
				"proc_pushButton_value" + i1,
				// 管理用リスト
				ref objList_);
			if ( stageData.state_ == 0 ) {
				button1. collider2D. enabled = false;
			}
			//会心？・挑戦中？・星数・記号
			if (stageData.state_== 0)
			{
				// Locked stages get the single image 113 instead of the three-part label.
				float objX1 = areaX + 0.31f;
				float objY1 = areaY - 0.27f;
				SubForm2.getDrawObjSprite(gameObject, new Vector3(objX1, objY1, z -0.3f), new Vector3(1.00f, 1.00f, 1.0f), apdat_.resCom_.img[113], ref objList_);
			}
			else
			{
				int world1 = world;
				int area1 = area;
				// The label is three sprites 0.15 apart: image 200 + world, image 213 raised by
				// 0.02, and image 200 + area. For world 2 and area 6, that is images 202, 213 and
				// 206.
				for (int j = 0; j < 3; j++) {
					float objX1 = areaX + 0.20f + j * 0.15f;
					float objY1 = areaY - 0.19f;
					if ( j == 1 ) {
						objY1 += 0.02f;
					}
					int img1 = 0;
					if (j == 0)
					{
						img1 = 200 + world1;
					}
					else if (j == 1)
					{
						img1 = 213;
					}
					else if (j == 2)
					{
						img1 = 200 + area1;
					}
					SubForm2.getDrawObjSprite(gameObject, new Vector3(objX1, objY1, z -0.3f), new Vector3(1.0f, 1.0f, 1.0f), apdat_.resCom_.img[img1], ref objList_);
				}
			}
			// Stars are drawn only for state 2, with starNum_ out of 3. The x start is areaX +
			// 0.445 - 0.36, which centres the three 0.24-wide stars on the cell.
			if ( stageData.state_ == 2 ) {
				float starW = 0.24f;
                float starSpaceX = 0.00f;
				SubForm2.draw_star( gameObject, areaX + areaW / 2 - ( starW * 3/2  + starSpaceX ), areaY -0.45f, z -0.2f, stageData.starNum_,3, starW, starSpaceX, ref objList_, false);
			}
        }     // for (int i = 0; i < 9; i++) {

        //footer部
        //ボタン座標取得
        areaBaseX = groundX + 1.6f - 1.6f;
        // The footer sits 4.0 below groundY, and its background image 103 is placed at the footer
        // base.
        areaBaseY = groundY - 4.8f + 0.8f;
        areaX = areaBaseX;
        areaY = areaBaseY;
        SubForm2.getDrawObjSprite(
            // 座標　回転　大きさ　画像
            gameObject, new Vector3(areaX, areaY, z -0.1f), new Vector3(1.0f, 1.0f, 1.0f), apdat_.resCom_.img[103], ref objList_);
        float drawX = areaBaseX + 0.05f;
        float drawY = areaBaseY - 0.06f;
        for (int j = 0; j < 2; j++) {
            // For j = 0 the button goes at drawX and its text 0.76 to the right of it; for j = 1
            // everything shifts right by 1.58.
            areaX = drawX + 0.76f + 1.58f * j;
            areaY = drawY;

            //ボタンを配置
            string method1 = j == 0 ? "push_Button_50_back" : "push_Button_51_shop";
            GameObject button1 = SubForm2.getDrawObjSpriteButton(
                1,   // フォーム内オブジェクトのスケール
                gameObject,
                new Vector3(areaX - 0.76f, areaY, z - 0.2f), new Vector3(1.0f, 1.0f, 1.0f), apdat_.resCom_.img[105],
                gameObject,
                // ボタンから呼び出すメソッド名
                method1,
                ref objList_);
            string text1 = j == 0 ? "戻る" : "プレイ記録";
            // Only the second label is nudged right, by 0.05.
            float offX1 = j == 0 ? 0.00f : 0.05f;
            SubForm2.getDrawObjText(gameObject, text1, new Vector3(areaX + offX1, areaY - 0.3f, z - 0.3f), 16, TextAnchor.UpperCenter, SubForm2.getTextColor(2), ref objList_);
        }     // for (int j = 0; j < 2; j++) {

    }     // createLayout()

    //タッチ処理中断用に状態を変数に記録しておく
    public void changeState(int state)
    {
        state_ = state;
        //オブジェクトを取得してOFFにする
        if (state == STATE_MAIN)
        {
            // This re-enables every collider in the list, including those of buttons for locked
            // stages.
            foreach (GameObject o in objList_)
            {
                if (o.collider2D != null)
                {
                    o.collider2D.enabled = true;
                }
            }
        }
        else if (state == STATE_STAGESELECT)
        {
            Debug.Log("StageForm.cs changeState() objList_" + ( objList_ == null  ?  "==null" : "!=nujll" ) );
            Debug.Log("StageForm.cs changeState() objList_.Count = " + objList_.Count);
            foreach (GameObject o in objList_)
            {
                if (o.collider2D != null)
                {
                    o.collider2D.enabled = false;
                }
            }
        }
    }
}
