/*
 * Draws an on-screen gamepad overlay and turns touches on it into key events on the shared canvas.
 * Each draw lays out the direction cross, the select button, two soft keys and a debug button row,
 * and for every control calls addTouch, which draws it from the sprite tables and registers a
 * touch rectangle through addTouchComponent. onTouchEvent later gets events for those components
 * and forwards key down, key up or click codes to canvas_. The static images_ array, which drawing
 * indexes, is filled by load, so load must run before the first draw. capture only raises a flag;
 * the next draw takes the screenshot, hides the debug buttons for that frame and then clears both
 * flags.
 */
using System;

using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.form;

using mySystem.common;
using mySystem.ui;
using mySystem.surface;

using appli.resource;
using form;
using FormManager = form.FormManager;

namespace appli.surface
{
	/// <summary>
	/// Single shared instance, reached through getInstance, since the constructor is private.
	/// </summary>
	public class GamePad : mySystem.surface.SurfaceBase
	{

		/** SOFT1 ID*/
		protected const int ID_SOFT1 = 0;
		/** SOFT2 ID*/
		protected const int ID_SOFT2 = 1;
		/** WEB ID*/
		protected const int ID_WEB = 2;
		/** UP ID*/
		protected const int ID_UP = 3;
		/** DOWN ID*/
		protected const int ID_DOWN = 4;
		/** LEFT ID*/
		protected const int ID_LEFT = 5;
		/** RIGHT ID*/
		protected const int ID_RIGHT = 6;
		/** SELECT ID*/
		protected const int ID_SELECT = 7;
		/** DEBUG ID*/
		protected const int ID_DEBUG = 8;
		/** SKIP ID*/
		protected const int ID_SKIP = 9;
		/** DIALOG ID*/
		protected const int ID_DIALOG = 10;
		/** HITTEST ID*/
		protected const int ID_HITTEST = 11;
		/** PAD ON ID*/
		protected const int ID_PAD_ON = 12;
		/** PAD OFF ID*/
		protected const int ID_PAD_OFF = 13;
		/** TOGGLE_DEBUG_SHOW ID*/
		protected const int ID_TOGGLE_DEBUG_SHOW = 14;
		/** MENU ID*/
		protected const int ID_MENU = 15;
		/** PAD UNDER ID*/
		protected const int ID_PAD_UNDER = 16;

		/** インスタンス */
		protected static GamePad instance_;

		/** アプリケーション */
		protected IApplication app_;
		/** キャンバス */
		protected MyCanvas canvas_;
		/** タッチエフェクトマネージャ */
		protected TouchEffectManager effMan_;
		/** フォームマネージャ */
		protected FormManager formMan_;
		/** イメージ配列 */
		protected static Image[] images_;
		/** フォント */
		protected Font font_;

		/** WEB ボタン長押し開始時間 */
		protected long webTouchBegin_;
		/** デバッグボタン非表示フラグ */
		protected bool hideDebugButton_;
		/** モード */
		protected int mode_;
		/** タッチ範囲表示フラグ */
		public bool visibleTouchRange_ = true;

		/**
		 * コンストラクタ。
		 */
		private GamePad ()
		{
			app_ = IApplication.getCurrentApp ();
			canvas_ = MyCanvas.getInstance ();
			effMan_ = TouchEffectManager.getInstance ();
			formMan_ = FormManager.getInstance ();
			// The surface ratio is the 240-unit pad width, scaled by the app ratio, divided by a
			// 320-unit height. With an app ratio of 100, w = 240 and setScaleRatio gets 240 * 100
			// / 320 = 75. With 150, w = 360 and it gets 112, since integer division truncates.
			int scaleRatio = app_.getScaleRatio ();
			int w = 240 * scaleRatio / 100;
			int h = 320;
			setScaleRatio (w * 100 / h);
			font_ = new Font ();
			font_.setSize (14);
			// Starts in overlap mode. mode_ only changes anything when it equals MODE_FULL, in the
			// touch option given to the skip button.
			mode_ = MODE_OVERLAP;
		}

		//*** Image

		/** ファイル名 */
		protected static readonly string[] FILENAMES = new string[]
		{
			"pad_cursor.png",
			"pad_select.png",
			"pad_toggle.png",
			"softkey.png",
			"debug_button.png",
			"keypad02.png",
		};
		/** 画像サイズ */
		protected static int[] IMAGE_WIDTH = new int[]
		{
			112,
			95,
			22,
			124,
			32,
			240,
		};

		/** 透明背景 表示 テクスチャ */
		protected static readonly int TEX_BG_SHOW = 0;
		/** 透明背景 表示用 隠しテクスチャ */
		protected static readonly int TEX_BG_HIDE1 = 1;
		/** 透明背景 表示用 隠しテクスチャ */
		protected static readonly int TEX_BG_HIDE2_TOP = 2;
		/** 透明背景 表示用 隠しテクスチャ */
		protected static readonly int TEX_BG_HIDE2_BOTTOM = 3;
		/** 通常ボタン */
		protected static readonly int TEX_BUTTON = 4;
		/** 通常ボタン 下 */
		protected static readonly int TEX_BUTTON_L = 5;
		/** 通常ボタン ホバー */
		protected static readonly int TEX_BUTTON_H = 6;
		/** SOFTボタン */
		protected static readonly int TEX_SBUTTON = 7;
		/** SOFTボタン 下 */
		protected static readonly int TEX_SBUTTON_L = 8;
		/** SOFTボタン ホバー */
		protected static readonly int TEX_SBUTTON_H = 9;
		/** 上 */
		protected static readonly int TEX_UP_L = 10;
		/** 下 */
		protected static readonly int TEX_DOWN_L = 11;
		/** 左 */
		protected static readonly int TEX_LEFT_L = 12;
		/** 右 */
		protected static readonly int TEX_RIGHT_L = 13;
		/** 決定ボタン 下 */
		protected static readonly int TEX_SELECT_L = 14;
		/** BRIRILIN1 */
		protected static readonly int TEX_BRIRILIN1 = 15;
		/** BRIRILIN2 */
		protected static readonly int TEX_BRIRILIN2 = 16;
		/** 著作権 */
		protected static readonly int TEX_COPYLIGHT = 17;
		/** 著作権_無し */
		protected static readonly int TEX_COPYLIGHT_EN = 18;
		/** PAD ON */
		protected static readonly int TEX_PAD_ON = 19;
		/** PAD OFF */
		protected static readonly int TEX_PAD_OFF = 20;
		/** SOFT DIALOG 左フレーム */
		protected static readonly int TEX_SOFT1_FRAME = 21;
		/** SOFT DIALOG 右フレーム */
		protected static readonly int TEX_SOFT2_FRAME = 22;
		/** AM */
		protected static readonly int TEX_AM = 23;
		/** PM */
		protected static readonly int TEX_PM = 24;
		/** 0 */
		protected static readonly int TEX_0 = 25;
		/** 1 */
		protected static readonly int TEX_1 = 26;
		/** 2 */
		protected static readonly int TEX_2 = 27;
		/** 3 */
		protected static readonly int TEX_3 = 28;
		/** 4 */
		protected static readonly int TEX_4 = 29;
		/** 5 */
		protected static readonly int TEX_5 = 30;
		/** 6 */
		protected static readonly int TEX_6 = 31;
		/** 7 */
		protected static readonly int TEX_7 = 32;
		/** 8 */
		protected static readonly int TEX_8 = 33;
		/** 9 */
		protected static readonly int TEX_9 = 34;
		/** コロン */
		protected static readonly int TEX_COLON = 35;
		/** BATTERY 0 */
		protected static readonly int TEX_BATTERY0 = 36;
		/** BATTERY 1 */
		protected static readonly int TEX_BATTERY1 = 37;
		/** BATTERY 2 */
		protected static readonly int TEX_BATTERY2 = 38;
		/** BATTERY 3 */
		protected static readonly int TEX_BATTERY3 = 39;
		/** BATTERY 4 */
		protected static readonly int TEX_BATTERY4 = 40;
		/** BATTERY 5 */
		protected static readonly int TEX_BATTERY5 = 41;
		/** BATTERY 6 */
		protected static readonly int TEX_BATTERY6 = 42;
		/** BATTERY 7 */
		protected static readonly int TEX_BATTERY7 = 43;
		/** BATTERY 8 */
		protected static readonly int TEX_BATTERY8 = 44;
		/** BATTERY 9 */
		protected static readonly int TEX_BATTERY9 = 45;
		/** BATTERY 10 */
		protected static readonly int TEX_BATTERY10 = 46;
		/** BATTERY 11 */
		protected static readonly int TEX_BATTERY11 = 47;
		/** BATTERY 12 */
		protected static readonly int TEX_BATTERY12 = 48;
		/** BATTERY 13 */
		protected static readonly int TEX_BATTERY13 = 49;
		/** BATTERY CHARGE */
		protected static readonly int TEX_BATTERY_CHARGE = 50;
		/** TOGGLE DEBUG SHOW */
		protected static readonly int TEX_TOGGLE_DEBUG_SHOW = 51;
		/** 方向 ON */
		protected static readonly int TEX_CURSOR = 52;
		/** SELECT ON */
		protected static readonly int TEX_SELECT = 53;
		/** SOFT DIALOG 左フレーム */
		protected static readonly int TEX_SOFT1_FRAME_L = 54;
		/** SOFT DIALOG 右フレーム */
		protected static readonly int TEX_SOFT2_FRAME_L = 55;
		/** SOFT DIALOG 左フレーム */
		protected static readonly int TEX_SOFT1_FRAME_D = 56;
		/** SOFT DIALOG 右フレーム */
		protected static readonly int TEX_SOFT2_FRAME_D = 57;
		/** DEBUG BUTTON */
		protected static readonly int TEX_DEBUG_BUTTON = 58;
		/** DEBUG BUTTON 下 */
		protected static readonly int TEX_DEBUG_BUTTON_L = 59;
		/** パッド背景 */
		protected static readonly int TEX_BG_PAD = 60;

		/** テクスチャ */
		protected static readonly int[][] TEXTURES = new int[][]
		{
			new int[ 7]{ 0,	0,  0,   0,  0,   0,  0},	// TEX_BG_SHOW
			new int[ 7]{ 1,	0,  0,   0,  0, 320, 65},	// TEX_BG_HIDE1
			new int[ 7]{ 1,	0,  0,   0, 67, 320, 50},	// TEX_BG_HIDE2_TOP
			new int[ 7]{ 1,	0,  0,   0,117, 320, 90},	// TEX_BG_HIDE2_BOTTOM
			new int[ 7]{ 0,	0,  0,   1,  1,  73, 37},	// TEX_BUTTON
			new int[ 7]{ 0,	-5, -7, 75,  1,  81, 47},	// TEX_BUTTON_L
			new int[ 7]{ 0,	-1,  1,237,  1,  73, 34},	// TEX_BUTTON_H
			new int[ 7]{ 0,	0,  0,   0, 38,  75, 20},	// TEX_SBUTTON
			new int[ 7]{ 0, -5, -2, 320, 70,  82, 22},	// TEX_SBUTTON_L
			new int[ 7]{ 0, -1,  0, 237, 36,  73, 17},	// TEX_SBUTTON_H
			new int[ 7]{ 0,	0,  2,  36,162,  39, 51},	// TEX_UP_L
			new int[ 7]{ 0,	0,  0,  36,265,  39, 51},	// TEX_DOWN_L
			new int[ 7]{ 0,	0,  0,   1,213,  39, 51},	// TEX_LEFT_L
			new int[ 7]{ 0,	0,  0,  72,213,  39, 51},	// TEX_RIGHT_L
			new int[ 7]{ 1,	0,  0,   0, 95,  95, 95},	// TEX_SELECT_L
			new int[ 7]{ 0,	0,  0, 432, 13,  21, 19},	// TEX_BRIRILIN1
			new int[ 7]{ 0,	0,  0, 454, 13,  20, 19},	// TEX_BRIRILIN2
			new int[ 7]{ 0,	0,  0, 432,  0,  52, 12},	// TEX_COPYLIGHT
			new int[ 7]{ 0,	0,  0, 432, 53,  52, 12},	// TEX_COPYLIGHT_EN
			new int[ 7]{ 0,	0,  0, 432, 65,  22, 12},	// TEX_PAD_ON
			new int[ 7]{ 0,	0,  0, 453, 65,  22, 12},	// TEX_PAD_OFF
			new int[ 7]{ 3, 0, 0, 0, 0 ,  62,  34},	// TEX_SOFT1_FRAME
			new int[ 7]{ 3, 0, 0, 0, 34 , 62,  34},	// TEX_SOFT2_FRAME
			new int[ 7]{ 2,	0,  0, 106,  1,  10,  5},	// TEX_AM
			new int[ 7]{ 2,	0,  0, 106,  7,  10,  5},	// TEX_PM
			new int[ 7]{ 2,	0,  0,   2,  1,   8, 10},	// TEX_0
			new int[ 7]{ 2,	0,  0,  12,  1,   8, 10},	// TEX_1
			new int[ 7]{ 2,	0,  0,  22,  1,   8, 10},	// TEX_2
			new int[ 7]{ 2,	0,  0,  32,  1,   8, 10},	// TEX_3
			new int[ 7]{ 2,	0,  0,  42,  1,   8, 10},	// TEX_4
			new int[ 7]{ 2,	0,  0,  52,  1,   8, 10},	// TEX_5
			new int[ 7]{ 2,	0,  0,  62,  1,   8, 10},	// TEX_6
			new int[ 7]{ 2,	0,  0,  72,  1,   8, 10},	// TEX_7
			new int[ 7]{ 2,	0,  0,  82,  1,   8, 10},	// TEX_8
			new int[ 7]{ 2,	0,  0,  92,  1,   8, 10},	// TEX_9
			new int[ 7]{ 2,	0,  0, 102,  1,   3, 10},	// TEX_COLON
			new int[ 7]{ 2,	0,  0,   0, 15,  21, 11},	// TEX_BATTERY0
			new int[ 7]{ 2,	0,  0,  21, 15,  21, 11},	// TEX_BATTERY1
			new int[ 7]{ 2,	0,  0,  42, 15,  21, 11},	// TEX_BATTERY2
			new int[ 7]{ 2,	0,  0,  63, 15,  21, 11},	// TEX_BATTERY3
			new int[ 7]{ 2,	0,  0,  84, 15,  21, 11},	// TEX_BATTERY4
			new int[ 7]{ 2,	0,  0,   0, 27,  21, 11},	// TEX_BATTERY5
			new int[ 7]{ 2,	0,  0,  21, 27,  21, 11},	// TEX_BATTERY6
			new int[ 7]{ 2,	0,  0,  42, 27,  21, 11},	// TEX_BATTERY7
			new int[ 7]{ 2,	0,  0,  63, 27,  21, 11},	// TEX_BATTERY8
			new int[ 7]{ 2,	0,  0,  84, 27,  21, 11},	// TEX_BATTERY9
			new int[ 7]{ 2,	0,  0,   0, 39,  21, 11},	// TEX_BATTERY10
			new int[ 7]{ 2,	0,  0,  21, 39,  21, 11},	// TEX_BATTERY11
			new int[ 7]{ 2,	0,  0,  42, 39,  21, 11},	// TEX_BATTERY12
			new int[ 7]{ 2,	0,  0,  63, 39,  21, 11},	// TEX_BATTERY13
			new int[ 7]{ 2,	0,  0,  84, 39,  21, 11},	// TEX_BATTERY_CHARGE
			new int[ 7]{ 0,	0,  0,   0,  0,   0,  0},	// TEX_TOGGLE_DEBUG_SHOW
			new int[ 7]{ 0, 0, 0, 0, 0 , 112,160},	// TEX_CURSOR
			new int[ 7]{ 1,	0,  0,   0,  0,  95, 95},	// TEX_SELECT
			new int[ 7]{ 3,	0,  0,  62,  0,  62, 34},	// TEX_SOFT1_FRAME_L
			new int[ 7]{ 3,	0,  0,  62, 34,  62, 34},	// TEX_SOFT2_FRAME_L
			new int[ 7]{ 3,	0,  0,  0, 0,  0,  0},	// TEX_SOFT1_FRAME_D
			new int[ 7]{ 3,	0,  0,  0, 0,  0,  0},	// TEX_SOFT2_FRAME_D
			new int[ 7]{ 4,	0,  0,   0,  0,  32, 14},	// TEX_DEBUG_BUTTON
			new int[ 7]{ 4,	0,  0,   0, 14,  32, 14},	// TEX_DEBUG_BUTTON_L
			new int[ 7]{ 5,	0,  0,  0, 0,  240, 34},	// TEX_BG_PAD
		};
		/** テクスチャ番号配置 */
		protected static readonly int T_IMG = 0;
		/** テクスチャ番号配置 */
		protected static readonly int T_X = 1;
		/** テクスチャ番号配置 */
		protected static readonly int T_Y = 2;
		/** テクスチャ番号配置 */
		protected static readonly int T_U = 3;
		/** テクスチャ番号配置 */
		protected static readonly int T_V = 4;
		/** テクスチャ番号配置 */
		protected static readonly int T_W = 5;
		/** テクスチャ番号配置 */
		protected static readonly int T_H = 6;

		/** ゲームパッドコンポーネント */
		protected static readonly int[][] COMPONENTS =
		new int[][]{
			new int[]{ 0, 0, 0, 0, TEX_SOFT1_FRAME, TEX_SOFT1_FRAME_L, -1},	// ID_SOFT1
			new int[]{ -2, 2, 0, 0, TEX_SOFT2_FRAME, TEX_SOFT2_FRAME_L, -1},	// ID_SOFT2
			new int[]{ 0, 0, 0, 0, TEX_SOFT1_FRAME, TEX_SOFT1_FRAME_L, -1},	// ID_WEB
			new int[]{ 50, 50, 10, 0, TEX_UP_L, TEX_UP_L, -1},	// ID_UP
			new int[]{ 50, 50, 0, 10, TEX_DOWN_L, TEX_DOWN_L, -1},	// ID_DOWN
			new int[]{ 10, 0, 60, 60, TEX_LEFT_L, TEX_LEFT_L, -1},	// ID_LEFT
			new int[]{ 0, 10, 60, 60, TEX_RIGHT_L, TEX_RIGHT_L, -1},	// ID_RIGHT
			new int[]{ 0, 0, 0, 0, TEX_SELECT_L, TEX_SELECT_L, -1},	// ID_SELECT
			new int[]{ 5, 5, 2, 2, TEX_DEBUG_BUTTON, TEX_DEBUG_BUTTON_L, TEX_DEBUG_BUTTON},	// ID_DEBUG
			new int[]{ 5, 5, 2, 2, TEX_DEBUG_BUTTON, TEX_DEBUG_BUTTON_L, TEX_DEBUG_BUTTON},	// ID_SKIP
			new int[]{ 5, 5, 2, 2, TEX_DEBUG_BUTTON, TEX_DEBUG_BUTTON_L, TEX_DEBUG_BUTTON},	// ID_DIALOG
			new int[]{ 5, 5, 2, 2, TEX_DEBUG_BUTTON, TEX_DEBUG_BUTTON_L, TEX_DEBUG_BUTTON},	// ID_HITTEST
			new int[]{ 10, 10, 10, 10, TEX_DEBUG_BUTTON, TEX_DEBUG_BUTTON_L, TEX_DEBUG_BUTTON},	// ID_PAD_ON
			new int[]{ 10, -7, 10, 10, TEX_DEBUG_BUTTON, TEX_DEBUG_BUTTON_L, TEX_DEBUG_BUTTON},	// ID_PAD_OFF
			new int[]{ 5, 5, 2, 2, TEX_DEBUG_BUTTON, TEX_DEBUG_BUTTON_L, TEX_DEBUG_BUTTON},	// ID_TOGGLE_DEBUG_SHOW
			new int[]{ 5, 5, 2, 2, TEX_DEBUG_BUTTON, TEX_DEBUG_BUTTON_L, TEX_DEBUG_BUTTON},	// ID_MENU
			new int[]{ 0, 0, 0, 0, TEX_DEBUG_BUTTON, TEX_DEBUG_BUTTON_L, -1},	// ID_PAD_UNDER
		};
		/** コンポーネント配置 */
		protected static readonly int C_L = 0;
		/** コンポーネント配置 */
		protected static readonly int C_R = 1;
		/** コンポーネント配置 */
		protected static readonly int C_T = 2;
		/** コンポーネント配置 */
		protected static readonly int C_B = 3;
		/** コンポーネント配置 */
		protected static readonly int C_TEX = 4;
		/** コンポーネント配置 */
		protected static readonly int C_TEX_ON = 5;
		/** コンポーネント配置 */
		protected static readonly int C_TEX_HIDE = 6;

		//*** 3Dボタン座標

		/** 左 */
		public static readonly int SIZE_FULL = Config.ADMOB_ENABLE ? 65 : 90;
		/** 左 */
		public static int SIZE_PLAIN = Config.ADMOB_ENABLE ? 65 : 90;
		/** 左 */
		public static readonly int SIZE_PLAIN_MIN = 40;

		//*** タッチ有効文字列

		/** WEBキー文字列 */
		protected static string[] WEB_NAMES = new string[]{"ｻｲﾄ", "site", "web"};

		//***
		/** standard mode */
		public static readonly int MODE_FULL	= 0;
		/** over mode */
		public static readonly int MODE_PLAIN	= 1;
		/** hide mode */
		public static readonly int MODE_OVERLAP	= 2;

		/** 画像テーブル */
		public static void load(mySystem.util.JarInflater jar)
		{
			// Any exception during loading is swallowed, so every entry from the failing one
			// onward stays null.
			try
			{
				// Index i here is the same index used by the T_IMG column of TEXTURES and by
				// IMAGE_WIDTH.
				images_ = new mySystem.ui.Image[FILENAMES.Length];
				for(int i = 0; i < images_.Length; i++)
				{
					// A file whose size is reported as -1 is skipped and its slot stays null.
					if(jar.getSize(FILENAMES[i]) != -1)
		    			images_[i] = mySystem.ui.Image.load(jar.getData(FILENAMES[i]));
				}
			}
			catch(Exception e)
			{
			}
		}
		public static GamePad getInstance()
		{
			// Created lazily on the first call; every later call returns the same object.
			if(instance_ == null)
				instance_ = new GamePad();
			return instance_;
		}
		/** モード取得 */
		public int getMode()
		{
			return mode_;
		}
		/** モード設定 */
		public void setMode(int mode)
		{
			mode_ = mode;
		}
		/** ゲームサーフェイスか調べる */
		public override bool isGameSurface()
		{
			return false;
		}
		//*** ゲームパッド
		/** タッチ対象を追加 */
		private void addTouch(Graphics g, int x, int y, int id)
		{
			// Shorthand for a control with key value 0 that is enabled.
			addTouch(g, x , y, id, 0, true);
		}
		private void addTouch(Graphics g, int x, int y, int id, int value)
		{
			addTouch(g, x , y, id, value, true);
		}
		private void addTouch(Graphics g, int x, int y, int id, int value, bool enable)
		{
			// Row layout: touch margins left, right, top and bottom, then the idle texture, the
			// pressed texture (also used for the touch area) and the hide texture. For example
			// ID_UP is {50,50,10,0,TEX_UP_L,TEX_UP_L,-1}.
			int[] cmp = COMPONENTS[id];
			int[] tex = TEXTURES[cmp[C_TEX]];
			int texId = cmp[C_TEX];
			int ox = 0;
			int oy = 0;
			// Folds the current origin into x and y and resets it to zero, so drawing and the
			// touch rectangle share absolute coordinates. The finally block puts the origin back,
			// even on an exception.
			if(g != null)
			{
				ox = g.getOriginX();
				oy = g.getOriginY();
				x += ox;
				y += oy;
				g.setOrigin(0, 0);
			}
			try
			{
				if(g != null)
				{
					switch(id)
					{
					// The cross and select base images are drawn by draw, so here they only get
					// their pressed overlay, and only while checkFirstTouch reports this id as
					// touched.
					case ID_UP:
					case ID_DOWN:
					case ID_LEFT:
					case ID_RIGHT:
					case ID_SELECT:
						if(enable && checkFirstTouch(id) && cmp[C_TEX_ON] != -1)
							drawImage(g, x, y, cmp[C_TEX_ON]);
						break;
					default:
						bool visible = true;
						// During a capture frame hideDebugButton_ hides these buttons. Their touch
						// areas are still registered below, because that step does not look at
						// visible.
						if(id == ID_DEBUG ||
							id == ID_SKIP ||
							id == ID_DIALOG ||
							id == ID_HITTEST ||
							id == ID_TOGGLE_DEBUG_SHOW ||
						 	id == ID_MENU )
						{
							if(hideDebugButton_)
							{
								visible = false;
							}
						}
						if(enable && visible)
						{
							// Soft keys skip their idle texture because draw has already drawn the
							// frames at the bottom corners.
							if(id != ID_SOFT1 && id != ID_SOFT2)
								drawImage(g, x, y, texId);
							if(checkFirstTouch(id) && cmp[C_TEX_ON] != -1)
								drawImage(g, x, y, cmp[C_TEX_ON]);
							String label = null;
							if(id == ID_SOFT1 || id == ID_WEB)
							{
								label = canvas_.getSoftLabelL();
							}
							else if(id == ID_SOFT2)
							{
								label = canvas_.getSoftLabelR();
							}
							else if(id == ID_DEBUG)
							{
								label = "debug";
							}
							else if(id == ID_SKIP)
							{
								label = "skip";
							}
							else if(id == ID_DIALOG)
							{
								label = "dialog";
							}
							else if(id == ID_HITTEST)
							{
								label = "hit";
							}
							else if(id == ID_TOGGLE_DEBUG_SHOW)
							{
								label = "hide";
							}
							else if(id == ID_MENU)
							{
								label = "menu";
							}
							if(label != null)
							{
								// Centres the label on the idle texture. For TEX_DEBUG_BUTTON (W
								// 32, H 14, offsets 0) this gives lx = x + 15 and ly = y + 6.
								int lx = x + (tex[T_W] + tex[T_X]) / 2 - 1;
								int ly = y + (tex[T_H] + tex[T_Y]) / 2 - 1;
								if(id == ID_SOFT1)
								{
									lx -= 1;
									ly += 1;
								}
								else if(id == ID_SOFT2)
								{
									lx += 2;
									ly += 1;
								}
								if(id == ID_WEB)
								{
									// Alternates two icons on the system clock: BRIRILIN1 for the
									// first 400 ms of every 800 ms, BRIRILIN2 for the rest. The
									// label is then shifted 12 units right to make room.
									drawImage(g, lx - 27, ly - 10,
									          ((java.lang.System.currentTimeMillis() % 800L < 400L) ? TEX_BRIRILIN1 : TEX_BRIRILIN2));
						          	lx += 12;
								}
								if(id != ID_SOFT1 &&
								   id != ID_SOFT2 &&
								   id != ID_WEB)
								{
									Font font = new Font();
									font.setSize(8);
									g.setFont(font);
								}
								g.setColor(255, 255 , 255);
								g.drawString(label, lx, ly,
								             Graphics.ANCHOR_CENTER | Graphics.ANCHOR_MIDDLE);
								if(id != ID_SOFT1 && id != ID_SOFT2) g.setFont(font_);
							}
						}
						else if((id == ID_WEB || id == ID_DEBUG || id == ID_SKIP || id == ID_DIALOG || id == ID_HITTEST) && mode_ == MODE_FULL)
						{
							// フルモードにしているの？
							// なら虚無
						}
						break;
					}
				}
				// The touch area comes from the pressed texture plus the margins. For ID_UP
				// (TEX_UP_L X 0, Y 2, W 39, H 51): tw = 39+50+50-0 = 139, th = 51+10+0-2 = 59, tx
				// = x-50, ty = y-8. A disabled control registers no area at all.
				if(enable && cmp[C_TEX_ON] != -1)
				{
					tex = TEXTURES[cmp[C_TEX_ON]];
					int tw = tex[T_W] + cmp[C_L] + cmp[C_R] - tex[T_X];
					int th = tex[T_H] + cmp[C_T] + cmp[C_B] - tex[T_Y];
					int tx = (x - cmp[C_L] + tex[T_X]);
					int ty = (y - cmp[C_T] + tex[T_Y]);
					TouchOption option = null;
					// The cross and dialog buttons, and skip in full mode, are created with
					// TouchOption.FLAG_THROUGH; all other controls pass a null option.
					if(id == ID_UP || id == ID_DOWN || id == ID_LEFT || id == ID_RIGHT || id == ID_DIALOG)
					{
						option = TouchOption.create(TouchOption.FLAG_THROUGH);
					}
					if(id == ID_SKIP && mode_ == MODE_FULL)
					{
						// フルモードにしているの？
						option = TouchOption.create(TouchOption.FLAG_THROUGH);
					}
					String label = canvas_.getSoftLabelR();
					// addTouchComponent may return null. setPaint stores the draw position, which
					// onTouchEvent later reads as paintX/paintY to place the click effect.
					TouchComponent touchCmp = addTouchComponent(id, tx, ty, tw, th, value, option);
					if(touchCmp != null)
						touchCmp.setPaint(x, y);
				}
			}
			finally
			{
				// Runs even when drawing throws, so callers always get their origin back.
				if(g != null)
				{g.setOrigin(ox, oy);}
			}
		}
		protected override void onTouchEvent(mySystem.surface.TouchEvent ev)
		{
			TouchComponent cmp = ev.component;
			// cmp.value is the key code that draw passed to addTouch, for example MyCanvas.KEY_UP
			// for ID_UP.
			int id				= ev.component.id;
			int type			= ev.type;
	  		switch(id)
			{
			case ID_UP:			// 上
			case ID_DOWN:		// 下
			case ID_LEFT:		// 左
			case ID_RIGHT:		// 右
				// Press sends keyDown; drag-out or release sends keyUp. The canvas key therefore
				// stays down exactly while the finger is on the button.
				if(type == TouchEvent.TYPE_PRESSED)
				{
					canvas_.keyDown(cmp.value);
				}
				if(type == TouchEvent.TYPE_DRAGGED_OUT || type == TouchEvent.TYPE_RELEASED)
				{
					canvas_.keyUp(cmp.value);
				}
				break;
			case ID_SKIP:		// スキップ
				// Besides a normal press, event type 13 also sends keyDown when
				// canvas_.getKeyA(value) is false and checkFirstTouch holds for this id.
				if(type == TouchEvent.TYPE_PRESSED || (type == 13 && !canvas_.getKeyA(cmp.value) && checkFirstTouch(id)))
				{
					canvas_.keyDown(cmp.value);
				}
				if(type == TouchEvent.TYPE_DRAGGED_OUT || type == TouchEvent.TYPE_RELEASED)
				{
					canvas_.keyUp(cmp.value);
				}
				break;
			case ID_DIALOG:		// ダイアログ
				if(type == TouchEvent.TYPE_PRESSED || (type == 13 && !canvas_.getKeyA(cmp.value) && checkFirstTouch(id)))
				{
					canvas_.keyDown(cmp.value);
				}
				if(type == TouchEvent.TYPE_DRAGGED_OUT || type == TouchEvent.TYPE_RELEASED)
				{
					canvas_.keyUp(cmp.value);
				}
				break;
			case ID_HITTEST:
				// A click flips visibleTouchRange_; no key is sent.
				if(type == TouchEvent.TYPE_CLICKED)
				{
					this.visibleTouchRange_ = ! this.visibleTouchRange_;
				}
				break;
			case ID_WEB:		// ウェブ
				// In website mode this button carries KEY_SOFT_1, so a click acts like soft key 1.
				if(type == TouchEvent.TYPE_CLICKED)
				{
					canvas_.keyClick(cmp.value);
				}
				FormManager formMgr = FormManager.getInstance();
				FormBase topForm = formMgr.getTopForm();
				if(type == TouchEvent.TYPE_PRESSED)
				{
					// webTouchBegin_ holds the press time; 0 means no long press is being tracked.
					webTouchBegin_ = java.lang.System.currentTimeMillis();
				}
				if((type == 13) && (webTouchBegin_ > 0L) &&
					checkFirstTouch(id))
				{
					// Only on the title form and only after more than 5000 ms: the start time is
					// zeroed first, so SpForm is pushed once per press.
					if(topForm.getId() == AppData.FORMID_TITLE &&
					   java.lang.System.currentTimeMillis() - webTouchBegin_ > 5000L)
					{
						webTouchBegin_ = 0L;
						formMgr.push(new SpForm());
					}
				}
				// Release or drag-out cancels the long press, so the 5000 ms must be one unbroken
				// hold.
				if(type == TouchEvent.TYPE_DRAGGED_OUT || type == TouchEvent.TYPE_RELEASED)
				{
					webTouchBegin_ = 0L;
				}
				break;
			case ID_SOFT1:		// ソフト1
				if(type == TouchEvent.TYPE_CLICKED)
				{
					canvas_.keyClick(cmp.value);
				}
				break;
			case ID_MENU:		//MENUキー
				// Debug builds only: pressing while paused requests a capture, and the release
				// then toggles pause. One tap while paused therefore captures and resumes.
				if(type == TouchEvent.TYPE_PRESSED)
				{
					if(Config.DEBUG && formMan_ != null && formMan_.isPause())
						capture();
				}
				if(type == TouchEvent.TYPE_DRAGGED_OUT || type == TouchEvent.TYPE_RELEASED)
				{
					if(Config.DEBUG && formMan_ != null)
						formMan_.setPause(! formMan_.isPause());
				}
				break;
			// Covers select, soft key 2, debug, toggle-debug-show and the pad buttons. Each sends
			// one keyClick on click; toggle-debug-show was registered without a key, so it sends
			// 0.
			default:
				if(type == TouchEvent.TYPE_CLICKED)
				{
					canvas_.keyClick(cmp.value);
				}
				break;
			}
			// After a click, a button effect is spawned for controls that have a stored paint
			// position, other than the pad on/off buttons.
			if(type == TouchEvent.TYPE_CLICKED &&
				cmp.paintX != int.MaxValue &&
				COMPONENTS[id][C_TEX_ON] != -1 &&
				id != ID_PAD_ON && id != ID_PAD_OFF)
			{
				int[] tex = TEXTURES[COMPONENTS[id][C_TEX_ON]];
				Image img = images_[tex[T_IMG]];
				// mag rescales source coordinates from the layout width in IMAGE_WIDTH to the
				// loaded image width. A 224-pixel pad_cursor.png against 112 gives mag 2, which
				// doubles U, V, W and H.
				float mag = (float) img.getWidth() / (float) IMAGE_WIDTH[tex[T_IMG]];
				object[] param = new object[]{
					images_[tex[T_IMG]],
					new float[]{
						tex[T_W], tex[T_H], tex[T_U] * mag, tex[T_V] * mag, tex[T_W] * mag, tex[T_H] * mag,
					}
				};
				// Placed at the recorded paint position plus the texture's draw offset, matching
				// where drawImage drew it.
				effMan_.addEffect(this, TouchEffect.ID_BUTTON, cmp.paintX + tex[T_X], cmp.paintY + tex[T_Y], cmp, param);
			}
		}
		/** 描画 */
		public override void draw(Graphics g)
		{
			// The previous font is saved so the finally block can restore it whatever happens.
			Font preFont = g.getFont();
			try
			{
				// Clips to this surface and scales by its ratio, so all layout below is in
				// unscaled units.
				g.setRenderRect(getX(), getY(), getWidth(), getHeight());
				g.scale(getScaleRatio());
				g.setFont(font_);
				{
					// Website mode is on when the left soft label exactly equals one of WEB_NAMES
					// (case-sensitive Equals).
					bool website = false;
					String l = canvas_.getSoftLabelL();
					for(int i = 0; i < WEB_NAMES.Length; i++)
					{
						if(WEB_NAMES[i].Equals(l))
						{
							website = true;
							break;
						}
					}
					//********************** 表示面積に命を賭ける **********************
					int width = ((getWidth()) * 100) / getScaleRatio();
					int height = ((getHeight()) * 100) / getScaleRatio();
					// On the boot and title forms the background, cross, select and soft keys are
					// all skipped, leaving only the debug row.
					FormBase currentForm = formMan_.getTopForm();
					//********************** 背景を描く **********************
					if((currentForm.getId() != AppData.FORMID_BOOT) &&
					   (currentForm.getId() != AppData.FORMID_TITLE))
					{
						// Stretches the 34-unit pad strip across the full width along the bottom
						// edge.
						drawScaledImage(g, 0, height - TEXTURES[TEX_BG_PAD][T_H], width, TEXTURES[TEX_BG_PAD][T_H], TEX_BG_PAD);
					}
					//********************** Other Button **********************
					if((currentForm.getId() != AppData.FORMID_BOOT) &&
					   (currentForm.getId() != AppData.FORMID_TITLE))
					{
						// L/R
						int x = 3;
						// The cross sits 244 units above the bottom. With height 480, y = 236, so
						// up is at (39, 236) and down at (39, 343).
						int y = height - 34 - 160 - 50;
						drawImage(g, x, y, TEX_CURSOR);
						addTouch(g, x + 36, y, ID_UP, MyCanvas.KEY_UP);						// 上
						addTouch(g, x + 36, y + 107, ID_DOWN, MyCanvas.KEY_DOWN);			// 下
						addTouch(g, x + 2, y + 55, ID_LEFT, MyCanvas.KEY_LEFT);				// 左
						addTouch(g, x + 72, y + 55, ID_RIGHT, MyCanvas.KEY_RIGHT);			// 右

						// SELECT
						x = width - 100 ;
						y = height - 34 - 125 - 50;
						drawImage(g, x, y, TEX_SELECT);
						addTouch(g, x, y, ID_SELECT, MyCanvas.KEY_SELECT);
					}
					//*************
					//*** 2段ボタンバー
					//*************
					if((currentForm.getId() != AppData.FORMID_BOOT) &&
					   (currentForm.getId() != AppData.FORMID_TITLE))
					{
						// The two 62x34 soft-key frames sit in the bottom corners, so the right
						// one starts at width - 62.
						int left	= 0;
						int right	= width - (62 - 0);
						int y_		= height - (34 - 0);
						drawImage(g, left, y_, TEX_SOFT1_FRAME);
						drawImage(g, right, y_, TEX_SOFT2_FRAME);
						left	= 0;
						right	= width - (62 - 0);
						y_		= height - (34 - 0);
						if(website)
						{
							// ソフトキー
							addTouch(g, left,	y_, ID_WEB,				MyCanvas.KEY_SOFT_1);
							addTouch(g, right,	y_, ID_SOFT2,			MyCanvas.KEY_SOFT_2, canvas_.getSoftLabelR().Length > 0);
							if(mySystem.util.Language.japanese())
							{
								drawImage(g, left + 10, y_ - 20, TEX_COPYLIGHT);
							}
							else
							{
								drawImage(g, left + 10, y_ - 20, TEX_COPYLIGHT_EN);
							}
						}
						else
						{
							// ソフトキー
							addTouch(g, left,	y_, ID_SOFT1,			MyCanvas.KEY_SOFT_1, 	canvas_.getSoftLabelL().Length > 0);
							addTouch(g, right,	y_, ID_SOFT2,			MyCanvas.KEY_SOFT_2,	canvas_.getSoftLabelR().Length > 0);
						}
					}
					//*************
					//*** Debug
					//*************
					if(Config.DEBUG)
					{
						// Each row is id, condition and key. Condition 0 shows whenever debug is
						// on; condition 1 shows only when Config.PTW is false. Key -1 means the
						// control is added with value 0.
						int[][] args = new int[][]{
							new int[]{ID_MENU, 0, MyCanvas.KEY_MENU},
							new int[]{ID_HITTEST, 1, -1},
							new int[]{ID_DIALOG, 1, MyCanvas.KEY_6},
							new int[]{ID_TOGGLE_DEBUG_SHOW, 0, -1},
							new int[]{ID_DEBUG, 0, MyCanvas.KEY_0},
							new int[]{ID_SKIP, 0, MyCanvas.KEY_4},
						};
						for(int i = 0; i < args.Length; i++)
						{
							int[] arg = args[i];
							int id		= arg[0];
							int c		= arg[1];
							int key		= arg[2];
				            if((c == 0 && Config.DEBUG) ||
				               (c == 1 && ! Config.PTW))
							{
								// A grid of three per row, 34 units apart from x 110, with rows 17
								// units apart from height - 31. For i = 4, tx = 144 and ty =
								// height - 14. Skipped rows still use up their index, so each
								// button keeps its slot.
								int tx = 110 + ((i % 3) * 34);
								int ty = height - 31 + ((i / 3) * 17);
								if(key == -1)
								{
									addTouch(g, tx, ty, id);
								}
								else
								{
									addTouch(g, tx, ty, id, key);
								}
							}
						}
					}
				}
				//画面キャプチャ
				if(capture_ == true)
				{
					//タイムスタンプからファイル名取得
					String fileName = System.DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".png";
					// The file name comes from the local time. On Android it gets a relative
					// folder prefix before Unity's CaptureScreenshot writes it.
					UnityEngine.RuntimePlatform platId = UnityEngine.Application.platform;
					if(platId == UnityEngine.RuntimePlatform.Android)
						fileName = "../../../../welmelia/" + fileName;
					UnityEngine.Application.CaptureScreenshot(fileName);
					//保存先
					string saveDir;
					// The toast shows the save directory. Only on iPhone is it persistentDataPath;
					// on every other platform it is empty, so the message starts with "/".
					switch(platId)
					{
					case UnityEngine.RuntimePlatform.Android:
						saveDir = string.Empty;
						break;
					case UnityEngine.RuntimePlatform.IPhonePlayer:
						saveDir = UnityEngine.Application.persistentDataPath;
						break;
					case UnityEngine.RuntimePlatform.WindowsPlayer:
						saveDir = string.Empty;
						break;
					default:
						saveDir = string.Empty;
						break;
					}
					String msg = (saveDir) + "/\n" + fileName;
					android.widget.Toast.makeText(msg).show();
				}
				// Returning from inside try still runs the finally block below.
				return;
			}
			catch(Exception e)
			{
				// Errors are logged and not rethrown, so one bad frame does not stop later draws.
				mySystem.util.Log.println(e);
			}
			finally
			{
				// Undoes the scale, clip and font, and clears both capture flags, so a capture
				// request and the hidden debug buttons last for exactly one draw.
				g.scale(100);
				g.clearRenderRect();
				g.setFont(preFont);
				capture_ = false;
				hideDebugButton_ = false;
			}
		}
		/** 描画 */
		private void drawImage(Graphics g, float x, float y, int imgId)
		{
			// Draws a texture at its own W and H from the table.
			int[] t = TEXTURES[imgId];
			drawScaledImage(g, x, y, t[T_W], t[T_H], imgId);
		}
		private void drawScaledImage(Graphics g, float x, float y, float w, float h, int imgId)
		{
			int[] t = TEXTURES[imgId];
			Image img = images_[t[T_IMG]];
			// Source coordinates are scaled by mag and rounded with +0.5. For example, U 75 at mag
			// 1.5 becomes (int)(112.5 + 0.5) = 113. The destination is offset by T_X and T_Y.
			float mag = (float) img.getWidth() / (float) IMAGE_WIDTH[t[T_IMG]];
			g.drawScaledImage(img,
				x + t[T_X], y + t[T_Y], w, h,
				(int) (t[T_U] * mag + 0.5f), (int) (t[T_V] * mag + 0.5f),
				(int) (t[T_W] * mag + 0.5f), (int) (t[T_H] * mag + 0.5f));
		}

		/** キャプチャ要求 */
	    private bool capture_ = false;
		/** キャプチャ */
		public void capture()
		{
			// Forwards with no file name and scale 100.
			capture(null, 100);
		}
		/** キャプチャ */
		public void capture(int scale)
		{
			// Forwards with no file name.
			capture(null, scale);
		}
		/** キャプチャ */
		public void capture(String file, int scale)
		{
			// A request made while one is already pending is ignored until the next draw clears
			// capture_.
			if(capture_) return;
			capture_ = true;
			//キャプチャ画面では、デバッグボタンを表示しない
			hideDebugButton_ = true;
		}
	}
}
