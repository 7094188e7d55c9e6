/*
 * Draws a scrollable manual-style page with Unity's immediate-mode GUI. Start registers the form,
 * then init_manual builds manualList_, a list of image and text entries whose heights are summed
 * into manualTotalHeight_. OnGUI reads those two fields on every call, sizes a 525-pixel-high
 * scroll view to the total, and stacks the entries from top to bottom. While it draws, it switches
 * the skin's label font size to MANUAL_FONT_SIZE.
 */
using UnityEngine;
using System;										// Exception
using System.Collections.Generic;

using form;											// FormMain
using mySystem;										// myException
using mySystem.common;								// Config


public class TestGUIForm : MyFormBase2
{
	// ================================================================================
	// member variables.
	// ================================================================================

	const float INERTIA_POWER = 2.0f;

	public AppData2		apdat_;							/// application data.

	public List<GameObject> objList_;

	public Texture[]	textures_;

	public GameObject obj_canvas_;
	public GUISkin gui_skin;										/// GUI スキン.
	public Texture[] food_image = new Texture[ 5 ];
	public Texture[] baby_image = new Texture[ 5 ];
	public Texture[] other_image = new Texture[ 9 ];

	public SpriteRenderer category_btn_food;
	public SpriteRenderer category_btn_baby;
	public SpriteRenderer category_btn_other;

	List<int> shop_list = new List<int>();

	public GUIText money_text;	// 金額表示.

	Vector2 posScroll;
	Vector2 mouse_old_pos;

	Vector2 scrollViewVector = Vector2.zero;
	string innerText = "I am inside the ScrollView";

	public Texture item_plate;

	public enum CATEGORY_e{
		CATEGORY_NONE = 0,	// 未選択.
		CATEGORY_FOOD,		// 食品.
		CATEGORY_BABY,		// ベビー用品.
		CATEGORY_OTHER,		// その他.
	}

	CATEGORY_e category_e;

	// 現在の状態.
	public enum STATE_e {
		NORMAL = 0,			// 通常.
		CONFIRM,			// 確認.
		MESSAGE,			// フリーメッセージ表示.
		TRANS,				// 画面遷移.
	};
	STATE_e		state_e;
	bool confirm_display;

	// ================================================================================
	// member functions.
	// ================================================================================

	// Use this for initialization
	void Start () {

		// application data.
		apdat_ = AppData2.getInstance();

		setFormId( 6 );

		apdat_.chExistSoundManager();
		apdat_.push_touchForm( this );			// タッチ操作を持っていく.

		objList_ = new List<GameObject>();
		obj_canvas_ = GameObject.Find("Canvas");

		createLayout();

		// init_manual has to run before OnGUI draws, because OnGUI indexes manualList_ and reads
		// manualTotalHeight_ without a null check.
		init_manual();
	}

	int org_label_font_size;
	int org_btn_font_size;

	// Update is called once per frame
	void Update () {

	}

	private float inertia;
	private float trans_time;

	void OnGUI(){

		// font size.
		GUI.skin = gui_skin;

		Debug.Log( "TestGUIForm.cs OnGUI() Screen.width = "+Screen.width );
		Debug.Log( "TestGUIForm.cs OnGUI() Screen.height = "+Screen.height );

		float para = 1.0f;

		// The original sizes are saved on every call so they can be put back after the scroll
		// view; only the label size is changed in between.
		org_label_font_size = gui_skin.label.fontSize;
		org_btn_font_size = gui_skin.button.fontSize;
		gui_skin.label.fontSize = MANUAL_FONT_SIZE;
		GUI.skin = gui_skin;

		float w = 100.0f;

		Vector3 pos = new Vector2( 100, 100 );

		Rect scrollViewRect = new Rect( pos.x, pos.y, (w+(25.0f)), 525.0f );
		// Entry heights are stored in hundreds of pixels, so the content height is the total times
		// 100. With the data from init_manual that is (4*0.8 + 4*0.64)*100 = 576 pixels against a
		// 525-pixel view, so the view scrolls.
		Rect scrollContentRect = new Rect( pos.x, pos.y, w, manualTotalHeight_*100.0f);
		posScroll = GUI.BeginScrollView( scrollViewRect, posScroll, scrollContentRect);
		{
			// スクロール内での描画を行います

			float x = 0;
			float y = 0;

			{
				for( int i = 0 ; i < manualList_.Count ; i++ ){

					// Each entry is {type, height, index}. The type selects how the entry is
					// drawn, and every type advances y by its height so that later entries stack
					// below it.
					float[] dat = manualList_[i];

					int type = (int)dat[0];
					float height = dat[1] * 100.0f;

					if( type == MANUAL_ID_IMG ){
						int id = (int)dat[2];
						GUI.DrawTexture(new Rect(x,y,180.0f,height), MANUAL_DATA_TEXTURE[ id ]);
						y += height;
					}
					else if( type == MANUAL_ID_TEXT ){
						int id = (int)dat[2];
						GUI.Label(new Rect(x,y, w, height), MANUAL_DATA_STR[ id ]);
						y += height;
					}
					else if( type == MANUAL_ID_SPACE ){
						y += height;
					}
				}
			}

		}
		GUI.EndScrollView();

		// Restores font sizes captured in org_label_font_size and org_btn_font_size before the
		// label size was overridden.
		gui_skin.label.fontSize = org_label_font_size;
		gui_skin.button.fontSize = org_btn_font_size;

	}

	public void createLayout(){
	}

	/// <summary>
	/// Filled by init_manual with one float array per entry: a MANUAL_ID_ type, a height in
	/// hundreds of pixels, and an index into MANUAL_DATA_TEXTURE or MANUAL_DATA_STR.
	/// </summary>
	public List<float[]> manualList_;
	public float manualTotalHeight_;

	public Texture[] MANUAL_DATA_TEXTURE;

	public static string[] MANUAL_DATA_STR = { "テストメッセージです01", "テストメッセージです02\n改行も確認中。", "テストメッセージです03\n改行も確認中。\n改行も確認中。", "テストメッセージです04\n改行も確認中。\n改行も確認中。\n改行も確認中。" };
	public const int MANUAL_ID_IMG = 0;
	public const int MANUAL_ID_TEXT = 1;
	public const int MANUAL_ID_SPACE = 2;
	public const int MANUAL_FONT_SIZE = 16;
	public const int MANUAL_FONT_LINESPACE = 0;
	/// <summary>
	/// These use the same hundreds-of-pixels unit as entry heights, so MANUAL_SPACE_IMG of 0.800 is
	/// drawn as 80 pixels.
	/// </summary>
	public const float MANUAL_SPACE_TOP = 0.150f;
	public const float MANUAL_SPACE_H = 0.100f;
	public const float MANUAL_SPACE_BTM = 0.150f;
	public const float MANUAL_SPACE_IMG = 0.800f;

	/// <summary>
	/// The result does not depend on str, because lineNum is fixed at 4. With font size 16 and line
	/// spacing 0 it returns 16/100*4 + 0 = 0.64, which OnGUI draws as 64 pixels.
	/// </summary>
	public float getStrHeight( string str ){

		int lineNum = 4;

		int fontsize = MANUAL_FONT_SIZE;
		int linespace = MANUAL_FONT_LINESPACE;

		float h = ((float)fontsize)/100.0f * (float)lineNum;
		if( lineNum > 0 ){
			h += ((float)linespace)/100.0f * (float)( lineNum - 1);
		}

		return h;

	}

	/// <summary>
	/// Adds four image/text pairs for indexes 0 to 3, so MANUAL_DATA_STR and MANUAL_DATA_TEXTURE
	/// need at least four items each. It then sums every entry's height into manualTotalHeight_.
	/// </summary>
	public void init_manual(){

		manualList_ = new List<float[]>();

		for( int i = 0 ; i < 4 ; i++ ){
			manualList_.Add( new float[]{ MANUAL_ID_IMG, MANUAL_SPACE_IMG, i } );
			manualList_.Add( new float[]{ MANUAL_ID_TEXT, getStrHeight( MANUAL_DATA_STR[i] ), i } );
		}

		manualTotalHeight_ = 0;
		for( int i = 0 ; i < manualList_.Count ; i++ ){
			float[] dat = manualList_[i];
			manualTotalHeight_ += dat[1];
		}

	}

}
