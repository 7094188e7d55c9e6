/*
 * SubForm is a popup form that sits on the FormManager stack and acts as a dialog or menu, with
 * its kind set by type_. type_ selects a row of configData_, which init uses to set the soft-key
 * labels and draw uses to shift the window down. The makeDialog factories split a tab-separated
 * button string into selectButtons_. Each update moves select_ with the left and right keys and,
 * on select, stores result_ and pops the form. draw works out an origin for screens larger than
 * 240 px and then calls _draw, which checks the stack before drawing the window and its tagged
 * touch areas. Nothing is drawn until the first update clears untilActiveHide_.
 */
using bririlin.unity.form;

using appli.resource;
using appli.surface;

using mySystem.common;
using mySystem.ui;
using mySystem.util;

namespace form
{
	/* サブフォーム */
	public class SubForm : MyFormBase
	{
		////////////////////////////////////////////////////
		// 初期化
		public static readonly int TYPE_TALK = 0;
		/// <summary>
		/// The TYPE_ values double as row indices into configData_, so they must stay 0 to 15 in
		/// the same order as its rows.
		/// </summary>
		public static readonly int TYPE_DIALOG = 1;
		public static readonly int TYPE_MAIN_MENU = 2;
		public static readonly int TYPE_INFO_MENU = 3;
		public static readonly int TYPE_SYSTEM_MENU = 4;
		public static readonly int TYPE_EVENT = 5;
		public static readonly int TYPE_CONFIG = 6;
		public static readonly int TYPE_MANUAL = 7;
		public static readonly int TYPE_SAVE = 8;
		public static readonly int TYPE_NEWS = 9;
		public static readonly int TYPE_WAIT = 10;
		public static readonly int TYPE_CLEARPOINT = 11;
		public static readonly int TYPE_ENDING = 12;
		public static readonly int TYPE_NO_MYMENU = 13;
		public static readonly int TYPE_SAVE_MENU = 14;			// 商店街セーブ選択肢
		public static readonly int TYPE_SORT_MENU = 15;			// 風俗街並べ替えメニュー

		/// <summary>
		/// Each row is {left soft-label index, right soft-label index, y offset}. init reads the
		/// first two as indices into AppData.softLabels_. draw adds the third to y only when the
		/// bottom form is frmGame_, so a TYPE_CONFIG form over the game moves down 12 px.
		/// </summary>
		private static readonly int[][] configData_ = new int[][] {
			//    デフォルト 位置
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_NONE, 13 },	// TYPE_TALK
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_MODORU, 13 },	// TYPE_DIALOG
			new int[3] { appli.resource.AppData.SOFT_SAVE, appli.resource.AppData.SOFT_MODORU, 3 },	// TYPE_MAIN_MENU
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_MODORU, 3 },	// TYPE_INFO_MENU
			new int[3] { appli.resource.AppData.SOFT_SITE, appli.resource.AppData.SOFT_MODORU, 3 },	// TYPE_SYSTEM_MENU
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_NONE, 13 },	// TYPE_EVENT
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_MODORU, 12 },// TYPE_CONFIG
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_MODORU, 13 },// TYPE_MANUAL
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_MODORU, 13 },// TYPE_SAVE
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_MODORU, 13 },// TYPE_NEWS
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_NONE, 13 },	// TYPE_WAIT
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_MODORU, 0 },	// TYPE_CLEARPOINT
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_NONE, 0 },		// TYPE_ENDING
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_NONE, 13 },	// TYPE_NO_MYMENU
			new int[3] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_MODORU, 0 },	// TYPE_SAVE_MENU
			new int[3] { appli.resource.AppData.SOFT_MODORU, appli.resource.AppData.SOFT_MODORU, 0 },	// TYPE_SORT_MENU
		};

		////////////////////////////////////////////////////
		// フィールド
		public int dialogId_ = -1;
		/// <summary>
		/// type_ indexes configData_ with no range check, so a value outside 0 to 15 makes init or
		/// draw throw.
		/// </summary>
		public int type_;
		private int scrollMaximum_;
		private int scrollValue_;
		/// <summary>
		/// Every constructor sets this to true and each update clears it, so a newly pushed form
		/// stays invisible until its first update has run.
		/// </summary>
		public bool untilActiveHide_;
		/// <summary>
		/// select_ is the index of the highlighted button. Key handling changes it modulo the
		/// button count, and touches write it through setTouchValue.
		/// </summary>
		private int select_;
		private int[] selectPosition_;
		private int x_;
		private int y_;
		private int loopCounter_;
		private int frame_;
		private int frame2_;
		private string name_;
		/// <summary>
		/// Only initDialog fills this. Dialog drawing and key handling read its Length, so a
		/// dialog-type form needs initDialog before it is drawn or updated.
		/// </summary>
		private string[] selectButtons_;

		/// <summary>
		/// The MENU_ ids index MENU_STR, so both lists must keep the same order.
		/// </summary>
		private static readonly int MENU_SYSTEM = 0;
		private static readonly int MENU_SAVE = 1;
		private static readonly int MENU_CONFIG = 2;
		private static readonly int MENU_TUTORIAL = 3;
		private static readonly int MENU_RANKING = 4;
		private static readonly int MENU_EXIT = 5;
		private static readonly int MENU_CONTINUE = 6;
		private static readonly int MENU_NEWGAME = 7;
		private static readonly int MENU_DELETE = 8;
		private static readonly int MENU_BUILD = 9;
		private static readonly int MENU_INFO = 10;
		private static readonly int MENU_HOTEL_INFO = 11;
		private static readonly int MENU_REPORT = 12;
		private static readonly int MENU_CUSTOMER = 13;
		private static readonly int MENU_PURCHASE = 14;
		private static readonly int MENU_INVEST = 15;
		private static readonly int MENU_ITEM = 16;
		private static readonly int MENU_TITLE = 17;
		private static readonly int MENU_GUIDEBOOK = 18;
		private static readonly int MENU_FACILITY_LIST = 19;
		private static readonly int MENU_CUSTOMER_LIST = 20;
		private static readonly int MENU_DICTIONARY = 21;
		private static readonly int MENU_SORT_POPULARITY = 22;
		private static readonly int MENU_SORT_MOOD = 23;
		private static readonly int MENU_SORT_CHARGE = 24;
		private static readonly int MENU_SORT_VISITOR = 25;
		private static readonly int MENU_SORT_PROFIT = 26;
		private static readonly int MENU_FRIEND = 27;	// フレンド情報
		private static readonly int MENU_MATCHING = 28;	// 他の旅館

		/// <summary>
		/// Labels for menu entries, one for each MENU_ id from MENU_SYSTEM to MENU_MATCHING.
		/// </summary>
		private static readonly string[] MENU_STR = new string[] {
		    "ｼｽﾃﾑ",				// MENU_SYSTEM
		    "セーブ",				// MENU_SAVE
			"設定変更",				// MENU_CONFIG
			"遊び方",				// MENU_TUTORIAL
			"Netﾗﾝｷﾝｸﾞ",			// MENU_RANKING
			"ｹﾞｰﾑ終了",			// MENU_EXIT
			"続きから",			// MENU_CONTINUE
			"最初から",			// MENU_NEWGAME
			"削除する",			// MENU_DELETE
			"建築",				// MENU_BUILD
			"情報",				// MENU_INFO
			"旅館情報",			// MENU_HOTEL_INFO
			"収支報告",			// MENU_REPORT
			"客層",				// MENU_CUSTOMER
			"購入",				// MENU_PURCHASE
			"投資",				// MENU_INVEST
			"ｱｲﾃﾑ",				// MENU_ITEM
			"ﾀｲﾄﾙへ",				// MENU_TITLE
			"ｶﾞｲﾄﾞﾌﾞｯｸ",			// MENU_GUIDEBOOK
			"施設一覧",			// MENU_FACILITY_LIST
			"宿泊一覧",			// MENU_CUSTOMER_LIST
			"相性辞典",			// MENU_DICTIONARY
			"人気",				// MENU_SORT_POPULARITY
			"景色",				// MENU_SORT_MOOD
			"料金",				// MENU_SORT_CHARGE
			"利用",				// MENU_SORT_VISITOR
			"利益",				// MENU_SORT_PROFIT
			"フレンド",			// MENU_FRIEND
			"他の旅館",			// MENU_MATCHING
		};

		private static readonly int MENUSTATE_DISABLE		= 0;
		private static readonly int MENUSTATE_ENABLE		= 1;

		public string toString()
		{
			return "SubForm:" + this.type_;
		}

		public SubForm() : base(appli.resource.AppData.FORMID_SUB)
		{
			// Without a type argument, type_ keeps its default 0, which is TYPE_TALK.
			untilActiveHide_ = true;
		}

		public SubForm(int type) : base(appli.resource.AppData.FORMID_SUB)
		{
			type_ = type;
			select_ = 0;
			untilActiveHide_ = true;
		}

		public SubForm(int type, int x, int y) : base(appli.resource.AppData.FORMID_SUB)
		{
			type_ = type;
			x_ = x;
			y_ = y;
			select_ = 0;
			untilActiveHide_ = true;
		}

		public void initDialog(string text, string buttons)
		{
			// initDialog resets the origin and puts the highlight back on the first button,
			// whatever the constructor set.
			x_ = 0;
			y_ = 0;
			select_ = 0;
			text_ = text;
			// An empty string gives a single default button. With one button, _draw registers the
			// touch through addTouch(2) instead of a rectangle. A null string throws here.
			if(buttons.Length == 0) {
				buttons = "了解";
			}
			// Tabs separate the labels, so BUTTONSTR_HAI_IIE gives two buttons, indices 0 and 1.
			// The chosen index is what ends up in result_.
			selectButtons_ = mySystem.util.StringUtil.split(buttons, "\t");
		}

		public static readonly string BUTTONSTR_HAI_IIE = "はい\tいいえ";
		public static SubForm makeDialog(string text, string buttons)
		{
			// type_ is set before initDialog so that init and draw read the dialog row of
			// configData_.
			var ret = new SubForm();
			ret.type_ = TYPE_DIALOG;
			ret.initDialog(text, buttons);
			return ret;
		}

		public static SubForm makeDialog(string text)
		{
			return makeDialog(text, string.Empty);
		}

		public static SubForm makeDialog(string text, string buttons, int defaultSelect)
		{
			var ret = SubForm.makeDialog(text, buttons);
			// defaultSelect is stored as given, with no check against the button count.
			ret.select_ = defaultSelect;
			return ret;
		}

		public static SubForm makeNoMymenu(string text)
		{
			// makeNoMymenu builds a two-button yes/no dialog with its own type. In update,
			// choosing index 0 there also opens a browser page.
			var ret = SubForm.makeDialog(text, SubForm.BUTTONSTR_HAI_IIE);
			ret.type_ = SubForm.TYPE_NO_MYMENU;
			return ret;
		}

		public override bool init()
		{
			base.init();

			frame_ = 0;

			// The soft-key labels come from the type's row of configData_.
			int soft_left = configData_[type_][0];
			int soft_right = configData_[type_][1];
			// In a trial build, every menu type shows SOFT_SITE on the left key instead of its
			// configured label.
			if (Config.TRIAL_VERSION && this.isMenu()) {
				soft_left = appli.resource.AppData.SOFT_SITE;
			}
			setSoftLabel(appli.resource.AppData.softLabels_[soft_left], appli.resource.AppData.softLabels_[soft_right]);

			return true;
		}

		private static readonly int NEWS_LINES = 6;

		public int[] list1_;
		public int[] list2_;
		public int[] list3_;
		public int[][] qlist1_;

		public override void draw(Graphics g)
		{
			base.draw(g);

			int x = x_;
			int y = y_;

			// Only the form at stack index 0 is compared, so the per-type offset applies only when
			// the game form is at the bottom of the stack.
			if(formMan_.getForm(0) == apdat_.frmGame_) {
				y += configData_[type_][2];
			}
			// The layout is designed for 240x240. On a larger screen it is usually centred: a
			// width of 480 gives x += (480 - 240) / 2 = 120.
			if(view_.getGameWidth() > 240 || view_.getGameHeight() > 240) {
				var top = formMan_.getForm(0);
				int id = top.getId();
				// Game-screen menus, except the sort menu, keep their original position.
				if(id == appli.resource.AppData.FORMID_GAME && isMenu() && type_ != TYPE_SORT_MENU) {
					// ゲーム画面のメニュー
				} else if(id == appli.resource.AppData.FORMID_TITLE && type_ == TYPE_SAVE_MENU) {
					x += (view_.getGameWidth() - 240) / 2;
						// セーブ 画面が大きい端末はゲーム画面で下部に表示する。
					if (view_.getGameHeight() > 240) {
						// If clamp limits its first argument to 0..40, a height of 300 gives 40 -
						// 10 = 30 extra pixels, and any height of 310 or more gives the full 40.
						y += 40 - appli.resource.AppData.clamp(310 - view_.getGameHeight(), 0, 40);
					}
				} else if(id == appli.resource.AppData.FORMID_TITLE && view_.getGameHeight() > 240
						&& (formMan_.getFormsNum() <= 1 || formMan_.getForm(1).getId() != appli.resource.AppData.FORMID_RANK)) {
					// On the title screen with a tall display, forms move down 40 px unless the
					// second form on the stack is the ranking form.
					y += 40;
				} else if(type_ == TYPE_CONFIG) {
					// 設定変更は大きな端末だとタッチ位置がズレる
					x += (view_.getGameWidth() - 240) / 2;
					y += (view_.getGameHeight() - 240) / 2;
					// If the 213 px config window would reach the bottom edge, y is recomputed
					// from a 216 px height alone, which drops x_ and the per-type offset from y.
					if(y + 213 >= view_.getGameHeight()) {
						y = (view_.getGameHeight() - 216) / 2;
					}
				} else {
					x += (view_.getGameWidth() - 240) / 2;
					y += (view_.getGameHeight() - 240) / 2;
				}
			}

			// The origin is reset in finally, so later forms draw from 0,0 even if _draw throws.
			g.setOrigin(x, y);
			try {
				this._draw(g);
			} finally {
				g.setOrigin(0, 0);
				// For 500 ms after touchInvalidTime_ is set, the touch components registered in
				// this frame are cleared, so taps in that window have no effect. A value of 0
				// turns this off.
				if(this.touchInvalidTime_ != 0L && java.lang.System.currentTimeMillis() - this.touchInvalidTime_ < 500L) {
					appli.surface.GameView.getInstance().clearTouchComponent();
				}
			}
		}

		private void _draw(Graphics g)
		{
			// Nothing is drawn before the first update or while the wait_ countdown is running.
			if(this.untilActiveHide_ || wait_ > 0) {
				return;
			}
			// A non-menu form that is not on top is drawn only if the top form is a SubForm that
			// is a menu or has this form's type. The loop then walks down from the second-highest
			// form and stops drawing if any form between the top and this one is not a SubForm
			// menu.
			if(!isMenu() && apdat_.isTopForm(this) == false) {
				var top = formMan_.getTopForm();
				if(top.getId() != appli.resource.AppData.FORMID_SUB) {
					return;
				}
				if(!((SubForm)top).isMenu() && ((SubForm)top).type_ != type_) {
					return;
				}
				for(int i = formMan_.getFormsNum() - 2; i >= 0; --i) {
					top = formMan_.getForm(i);
					if(top == this) {
						break;
					}
					if(top.getId() != appli.resource.AppData.FORMID_SUB || !((SubForm)top).isMenu()) {
						return;
					}
				}
			}
			// Menus other than the main menu are drawn only while active.
			if(isMenu() && type_ != TYPE_MAIN_MENU && active() == false) {
				return;
			}

			Font font = g.getFont();
			// Only the dialog, save and no-mymenu types draw anything here.
			if(type_ == TYPE_DIALOG || type_ == TYPE_SAVE || type_ == TYPE_NO_MYMENU) {
				apdat_.DrawWindow(g, 210, 110, 0, "メッセージ");
				apdat_.DrawBox(g, 26, 90, 213, 148);
				TextLayout.draw(g, text_, 26, 105, 187, 32, Graphics.getColorOfRGB(37, 35, 54), 6, Graphics.ANCHOR_CENTER | Graphics.ANCHOR_MIDDLE);
				// A save-type form draws its buttons only once saveState_ is 2.
				if(type_ != TYPE_SAVE || saveState_ == 2) {
					// The widest label, plus 2, sets one shared width so every highlight box is
					// the same size.
					float maxWidth = 0;
					for(int i = 0; i < selectButtons_.Length; ++i) {
						float w = font.stringWidthF(selectButtons_[i]);
						if (maxWidth < w) {
							maxWidth = w;
						}
					}
					maxWidth += 2;

					for(int i = 0; i < selectButtons_.Length; ++i) {
						// Buttons are 65 px apart and centred on x = 120. Two buttons give 120 -
						// 32 = 88 and 153, and three give 55, 120 and 185.
						int tx = 120 - (selectButtons_.Length - 1) * 65 / 2 + i * 65;
						if(i == select_) {
							g.setColor(Graphics.getColorOfRGB(255, 157, 187));
							g.fillRect(tx - maxWidth/2 - 5 - appli.resource.AppData.FILL_MARGIN_W, 154 - appli.resource.AppData.FILL_MARGIN_H, maxWidth + 10 + appli.resource.AppData.FILL_MARGIN_W*2, 14 + appli.resource.AppData.FILL_MARGIN_H*2);
						}
						g.setColor(Graphics.getColorOfRGB(37, 35, 54));
						g.drawString(selectButtons_[i], tx, 155, Graphics.ANCHOR_CENTER);

						// Each rectangle is tagged 0x20000 | i. getTouchValue and setTouchValue
						// strip the low 16 bits, so a touch lands on select_.
						if(selectButtons_.Length==1)
							GameView.addTouch(2);
						else
							GameView.addTouch(g, 2, (int)(tx - maxWidth/2 - 5), 154, (int)(maxWidth + 10), 14, 0x20000 | i);
					}
				}
			}
		}

		public override bool finish()
		{
			base.finish();
			return true;
		}

		public override bool resume()
		{
			base.resume();
			return true;
		}
		
		public static readonly int BUILDUPMODE_SELECT = 0;
		public static readonly int BUILDUPMODE_POWERUP = 1;

		public static readonly int HOTELINFOPAGE_MAIN = 0;
		public static readonly int HOTELINFOPAGE_REPORT = 1;
		public static readonly int HOTELINFOPAGE_LOG = 2;
		public static readonly int HOTELINFOPAGE_END = 3;

		private int saveState_;
		public int arg1_ = 0;
		public int arg2_ = 0;
		public int wait_;

		public override bool update()
		{
			base.update();

			FormManager formMan = FormManager.getInstance();

			// The first update makes the form visible to _draw.
			untilActiveHide_ = false;

			// While wait_ is positive, each update redraws every form and skips input. On the
			// frame wait_ reaches 0, processing carries on normally.
			if(wait_ > 0) {
				formMan_.drawAllForms();
				--wait_;
				if(wait_ > 0) {
					return true;
				}
			}

			// 左右同時押しをキャンセルする
			int lr = 0;
			// If more than one direction key is held, the key buffer is cleared so the combined
			// press does nothing.
			if(canvas_.checkKeyState(mySystem.ui.MyCanvas.KEY_UP)) lr++;
			if(canvas_.checkKeyState(mySystem.ui.MyCanvas.KEY_DOWN)) lr++;
			if(canvas_.checkKeyState(mySystem.ui.MyCanvas.KEY_LEFT)) lr++;
			if(canvas_.checkKeyState(mySystem.ui.MyCanvas.KEY_RIGHT)) lr++;
			if(lr > 1) {
				canvas_.clearKeyBuffer();
			}

			// The counter wraps to 0 instead of overflowing past int.MaxValue.
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;

			if(type_ == TYPE_DIALOG || type_ == TYPE_NO_MYMENU) {
				if(canvas_.checkKeyRepeat(mySystem.ui.MyCanvas.KEY_RIGHT)) {
					// Selection wraps around. With two buttons, right from 1 gives 0, and left
					// from 0 gives (0 - 1 + 2) % 2 = 1.
					select_ = (select_ + 1) % selectButtons_.Length;
				}
				else if(canvas_.checkKeyRepeat(mySystem.ui.MyCanvas.KEY_LEFT)) {
					select_ = (select_ - 1 + selectButtons_.Length) % selectButtons_.Length;
				}
				else if(canvas_.checkKeyPulse(mySystem.ui.MyCanvas.KEY_SELECT) || (Config.DEBUG_CMD && canvas_.checkKeyState(mySystem.ui.MyCanvas.KEY_6))) {
					// result_ is set before the pop. Dismissing with the back soft key pops
					// without setting it, so it stays at -1.
					result_ = select_;
					formMan.pop();

					// Choosing the first button of the no-mymenu dialog opens a web page, and jp()
					// picks the language variant.
					if (TYPE_NO_MYMENU == type_ && 0 == result_) {
						if (jp()) {
							mySystem.ui.MyCanvas.openBrowser("http://publisher.example/android/faq.html#licence");
						}
						else {
							mySystem.ui.MyCanvas.openBrowser("http://publisher.example/android/en/faq.html#licence");
						}
					}
				}
				else if(apdat_.isPushSoftLabel(appli.resource.AppData.SOFT_MODORU)) {
					formMan.pop();
				}
			}
			return true;
		}
		
		protected static readonly int CONFIG_QUALITY		= 0;
		protected static readonly int CONFIG_SPEED		= 1;
		protected static readonly int CONFIG_BGM			= 2;
		protected static readonly int CONFIG_SE			= 3;
		protected static readonly int CONFIG_CURRENCY		= 4;
		protected static readonly int CONFIG_ORIENTATION	= 5;
		
		protected static readonly string[] CONFIG_NAMES = new string[] { 
			"画面",		// CONFIG_QUALITY
			"ｽﾋﾟｰﾄﾞ",	// CONFIG_SPEED
			"BGM",		// CONFIG_BGM
			"効果音",	// CONFIG_SE
			"通貨単位",	// CONFIG_CURRENCY
			"画面回転",	// CONFIG_ORIENTATION
		};
		
		protected static readonly string[][] CONFIG_VALUE_NAMES = new string[][]{
			new string[] { "描画優先", "速度優先", },	// CONFIG_QUALITY
			new string[] { "高速", "普通" },	        // CONFIG_SPEED
			new string[0],	                            // CONFIG_BGM
			new string[0],	                            // CONFIG_SE
			new string[] { "円", "ドル" },               // CONFIG_CURRENCY
			new string[] { "自動", "固定" },               // CONFIG_ORIENTATION

		};
		/// <summary>
		/// One value for each CONFIG_ id, in the same order as CONFIG_NAMES.
		/// </summary>
		protected static readonly int[] CONFIG_VALUES = new int[] {393216, 458752, 524288, 589824, 655360, 720896};
		
		protected static readonly bool[] CONFIG_VALUE_REVERSE = new bool[] { true, true, false, false, false, false };
		/// <summary>
		/// The two-choice settings have a maximum of 2. BGM and SE have a maximum of 6 and an empty
		/// name list in CONFIG_VALUE_NAMES.
		/// </summary>
		protected static readonly int[] CONFIG_VALUE_MAX = new int[] { 2, 2, 6, 6, 2, 2 };

		public int value1_ = 0;
		public int value2_ = 0;
		public int value3_ = 0;
		private string text_;
		
		private string[] textAry_;
		private int textIdx_;
		
		private int pagesNum_;
		public int page_;
		
		public int humanCharaIndex_;
		
		private SubForm dialog_;
		private string talkArg_;
		private int nextIndex_;

		public int humanIndex_;

		private bool guideBookExplain_;
		private int guideBookExplainFrame_;

		public int buildFrame_;
		public int workerFrame_;

		public int buildupMode_;
		public int buildupValue_;

		private bool inputMode_;
		private int inputFig_;

		private int[][] menus_;

		/// <summary>
		/// A time in milliseconds from currentTimeMillis, read by draw. 0 means not set.
		/// </summary>
		public long touchInvalidTime_ = 0L;

		/// <summary>
		/// Stays at -1 until a button is chosen in update.
		/// </summary>
		public int result_ = -1;

		public override int getTouchValue(int type, int index)
		{
			// The low 16 bits carry the button index and are masked off, so 0x20003 becomes
			// 0x20000 and returns select_. Unknown tags go to the base class.
			type &= ~0xffff;
			switch(type) {
				case 0x20000: return select_;
				case 0x40000: return scrollValue_;
				default: return base.getTouchValue(type, index);
			}
		}

		public override void setTouchValue(int type, int value)
		{
			// Uses the same masking as getTouchValue, so a touch on any button tag writes select_.
			type &= ~0xffff;
			switch(type)
			{
				case 0x20000: select_ = value; break;
				case 0x40000: scrollValue_ = value; break;
				default: base.setTouchValue(type, value); break;
			}
		}

		public bool isMenu()
		{
			// Exactly five types count as menus. init, draw and _draw all branch on this test.
			return(type_ == TYPE_MAIN_MENU ||
					type_ == TYPE_SYSTEM_MENU ||
					type_ == TYPE_SAVE_MENU ||
					type_ == TYPE_INFO_MENU ||
					type_ == TYPE_SORT_MENU)
				;
		}

		public object notes_;
	}
}
