/*
 * Runs the title screen: an 80-frame intro that slides the background into place and fades out a
 * white overlay, then a logo, a start button and two soft-key buttons, plus a menu state machine
 * that starts a new game or loads a save. Each update advances the frame counters and sprite
 * animations, eases the button brightness toward its pressed or released level, and calls main,
 * whose returned form id makes update switch forms. Touch events on the drawn buttons set the
 * pressed state that update reads, and they add a press effect. A held key followed by the 0 key
 * enters a send mode that pauses all input and drawing until the send finishes.
 */
using System;

using appli.obj;
using appli.panel;
using appli.resource;
using appli.surface;
using bririlin.unity.form;
using mySystem.common;
using mySystem.graph;
using mySystem.resource;
using mySystem.surface;
using mySystem.ui;
using mySystem.util;

namespace form
{
	
	public class TitleForm : MyFormBase
	{
		private AppData ap_;
		
		/// <summary>
		/// Counts consecutive main calls with KEY_SHA held; it resets to 0 on any call without the
		/// key, and more than 40 in a row sets SEND_OK.
		/// </summary>
		private int POUND_PRESS_CNT;
		private bool SEND_OK;

		/// <summary>
		/// Free-running counter that wraps before int.MaxValue; drawStartButton uses it to wiggle
		/// the fish icons.
		/// </summary>
		private int frame_;
		/// <summary>
		/// Intro timer capped at 80: input is ignored below 75, the logo and buttons appear from
		/// 75, and the easing in draw finishes at 80.
		/// </summary>
		private int frame2_;
		
		/// <summary>
		/// Time in milliseconds when the right soft button was touched down; 0 means no long press
		/// is being timed.
		/// </summary>
		private long webTouchBegin_;
		private string ver_;
		/// <summary>
		/// Advanced once per draw call after the intro and used as the phase of the logo's vertical
		/// bob.
		/// </summary>
		private int logoCount_;
		
		/// <summary>
		/// Indexes into buttonStates_ and buttonBrightnesses_; BUTTON_END is their length.
		/// </summary>
		static readonly int BUTTON_START = 0;
		static readonly int BUTTON_L = 1;
		static readonly int BUTTON_R = 2;
		static readonly int BUTTON_END = 3;
		
		static readonly int BUTTON_STATE_NONE = 0;
		static readonly int BUTTON_STATE_PRESS = 1;
		/// <summary>
		/// Per-button press state, set by onTouchEvent and read by update to move the matching
		/// brightness.
		/// </summary>
		private int[] buttonStates_;
		private int[] buttonBrightnesses_;
		
		/// <summary>
		/// Touch component ids passed to GameView.addTouch; both soft buttons share TOUCHID_SOFT
		/// and are told apart by the value's low 16 bits.
		/// </summary>
		static readonly int TOUCHID_START = 0;
		static readonly int TOUCHID_SOFT  = 4;
		
		/// <summary>
		/// Keeps the upper 16 bits of a touch type (0xFFFF0000), which hold the category; the low
		/// 16 bits are dropped before the switch.
		/// </summary>
		private const int TOUCH_CATEGORY_MASK     = -65536;
		private const int TOUCH_CATEGORY_MENU_KEY = 0x30000;
		
		/// <summary>
		/// Row indexes into TEXTURES.
		/// </summary>
		static readonly int TEX_BACK          = 0;
		static readonly int TEX_START_BUTTON  = 1;
		static readonly int TEX_ICON_KAIROKUN = 2;
		static readonly int TEX_ICON_TREE     = 3;
		static readonly int TEX_ICON_FISH_RED = 4;
		static readonly int TEX_ICON_FISH_BLUE= 5;
		static readonly int TEX_BUTTON_R      = 6;
		static readonly int TEX_BUTTON_L      = 7;
		static readonly int TEX_LOGO          = 8;

		/// <summary>
		/// Each row is { image id, x offset, y offset, u, v, w, h }, read through the T_ constants;
		/// all offsets here are 0 and u/v/w/h cut the source rectangle from the title image.
		/// </summary>
		static readonly int[][] TEXTURES = new int[][]
		{
			new int[]{ AppData.TITLE_IMA_TITLE,  0,  0,  0,  0, 240, 480 },
			new int[]{ AppData.TITLE_IMA_SET,    0,  0,  0,  0, 152,  74 },
			new int[]{ AppData.TITLE_IMA_SET,    0,  0,155,  0,  19,  15 },
			new int[]{ AppData.TITLE_IMA_SET,    0,  0,175,  0,  19,  15 },
			new int[]{ AppData.TITLE_IMA_SET,    0,  0,194,  0,  19,  15 },
			new int[]{ AppData.TITLE_IMA_SET,    0,  0,213,  0,  19,  15 },
			new int[]{ AppData.TITLE_IMA_SET,    0,  0,155, 16,  78,  29 },
			new int[]{ AppData.TITLE_IMA_SET,    0,  0,155, 45,  78,  29 },
			new int[]{ AppData.TITLE_IMA_LOGO,   0,  0,  0,  0, 232, 135 },
		};
		
		/// <summary>
		/// Column indexes shared by TEXTURES rows and animation frames.
		/// </summary>
		protected static readonly int
			T_IMG = 0,
			T_X   = 1,
			T_Y   = 2,
			T_U   = 3,
			T_V   = 4,
			T_W   = 5,
			T_H   = 6;
		
		private static readonly int
			ANIM_ANGLER  = 0,
			ANIM_CHICKEN = 1,
			ANIM_KUMAX   = 2,
			ANIM_FISH    = 3,
			ANIM_END     = 4;
		
		/// <summary>
		/// One array of frames per ANIM_ id; each frame is a TEXTURES-style row plus a wait in
		/// ticks at A_WAIT. The fish's last frame has image -1, so drawAnim draws nothing for its
		/// 100-tick wait: four 4-tick frames, then 100 hidden ticks.
		/// </summary>
		static readonly int[][][] ANIMES = new int[][][]
		{
			new int[][]
			{
				new int[] { AppData.TITLE_IMA_CHARA,  -8, -25,  0,  0, 91, 43, 10 },          
				new int[] { AppData.TITLE_IMA_CHARA,  -8, -25,  0, 43, 91, 43, 10 },
			},
			new int[][]
			{
				new int[] { AppData.TITLE_IMA_CHARA,  -9, -18, 91, 0, 17, 19, 10 },
				new int[] { AppData.TITLE_IMA_CHARA,  -9, -18, 91, 19, 17, 19, 10 },
			},
			new int[][]
			{
				new int[] { AppData.TITLE_IMA_CHARA,  -9, -25, 91, 38, 17, 25, 10 },
				new int[] { AppData.TITLE_IMA_CHARA,  -9, -25, 91, 63, 17, 25, 10 },
			},
			new int[][]
			{
				new int[] { AppData.TITLE_IMA_CHARA, -21, -14,  0, 88, 27, 16, 4 },
				new int[] { AppData.TITLE_IMA_CHARA, -21, -14, 27, 88, 27, 16, 4 },
				new int[] { AppData.TITLE_IMA_CHARA, -21, -14, 54, 88, 27, 16, 4 },
				new int[] { AppData.TITLE_IMA_CHARA, -21, -14, 81, 88, 27, 16, 4 },
				new int[] { -1, 0, 0, 0, 0, 0, 0, 100 },
			},
		};
		protected static readonly int
			A_WAIT = 7;

		/// <summary>
		/// Current frame and remaining wait per animation, advanced by animFrame and read by
		/// drawAnim.
		/// </summary>
		private int[] animFrames_ = new int[ANIM_END];
		private int[] animWaits_ = new int[ANIM_END];

		/// <summary>
		/// States of the title menu machine held in titleExeNum_; main adds 1 to the focused menu
		/// index to pick a state, so focus 0 leads to NEW_GAME and focus 1 to LOAD_GAME.
		/// </summary>
		private static readonly int
			TITLE_PRO_SELECT = 0,
			TITLE_PRO_NEW_GAME = 1,
			TITLE_PRO_LOAD_GAME = 2,
			TITLE_PRO_NETRANK = 3,
			TITLE_PRO_GO_SITE = 4,
			TITEL_PRO_ERR = 5;
		
		private static string[] titleSelectStr;
		private NameInputPanel titlePanel;
		
		/// <summary>
		/// Current menu state; main dispatches on it once per frame.
		/// </summary>
		private int titleExeNum_ = TITLE_PRO_SELECT;
		/// <summary>
		/// State to return to when the error message is dismissed; main sets it before entering
		/// TITEL_PRO_ERR.
		/// </summary>
		private int titleOldExeNum_ = -99;
		/// <summary>
		/// Focused menu item, exposed through selMenu_ to the touch value accessors.
		/// </summary>
		private int titleSelectFocus_;
		/// <summary>
		/// True while save data is being sent; main then only polls the send and draw skips all
		/// drawing.
		/// </summary>
		private bool isSpMode_;
		
		public TitleForm()
			:base( AppData.FORMID_TITLE )
		{
		}
		
		
		/// <summary>
		/// Resets per-entry state: the default focus, the send-key counters, the menu strings and
		/// soft labels, the animation waits and the button states.
		/// </summary>
		public override bool init()
		{
			base.init();
			ap_ = AppData.getInstance();
			gc_ = MyCanvas.getInstance();
			
			titleSelectFocus_ = 0;
			// Focus starts on item 1 (load) when the saved settings mark save data as present,
			// otherwise on item 0.
			if( ap_.systemSettingInfo_[ AppData.SYSTEM_SAVE_LOAD_CHECK ] == AppData.YES )
			{
				titleSelectFocus_ = 1;
			}
			
			NetRank.init();
			POUND_PRESS_CNT = 0;
			SEND_OK = false;
			
			titleSelectStr = MyCanvas.split( AppData.STRTBL[AppData.STR_TITLE_MENUS], ",", false, false, false );
			setSoftLabel(AppData.softLabels_[AppData.SOFT_SITE], AppData.softLabels_[AppData.SOFT_NONE] );
			
			// Each animation starts on frame 0 (animFrames_ is zero by default), so its first wait
			// is frame 0's wait.
			for (int c = 0; c < animWaits_.Length; ++c)
			{
				animWaits_[c] = ANIMES[c][0][A_WAIT];
			}
			// All buttons start released at full brightness 255.
			buttonStates_ = new int[BUTTON_END];
			buttonBrightnesses_ = new int[BUTTON_END];
			for (int c = 0; c < buttonStates_.Length; ++c)
			{
				buttonStates_[c] = BUTTON_STATE_NONE;
				buttonBrightnesses_[c] = 255;
			}
			return true;
		}
		
		
		
		/// <summary>
		/// Alias for titleSelectFocus_ used by getTouchValue and setTouchValue.
		/// </summary>
		private int selMenu_
		{
			get { return titleSelectFocus_; }
			set { titleSelectFocus_ = value; }
		}
		
		
		/// <summary>
		/// Per-frame step: advances the timers and animations, eases button brightness, then runs
		/// main and switches forms when main returns an id other than this form's.
		/// </summary>
		public override bool update()
		{
			base.update();
			frame_ = (frame_ + 1) % int.MaxValue;
			frame2_++;
			// Capping at 80 keeps frame2_ from overflowing and leaves the intro easing at its end
			// value.
			if (frame2_ > 80)
			{
				frame2_ = 80;
			}
			for (int c = 0; c < ANIM_END; ++c)
			{
				animFrame(c);
			}
			// Pressed buttons dim by 20 per frame down to 128 and released ones brighten by 40 up
			// to 255; from 255 a press reaches 128 on the 7th frame (135 then 115, clamped), and a
			// release from 128 returns in 4 frames (168, 208, 248, 288 clamped to 255).
			for (int c = 0; c < BUTTON_END; ++c)
			{
				if (buttonStates_[c] == BUTTON_STATE_NONE)
				{
					buttonBrightnesses_[c] += 40;
					if (buttonBrightnesses_[c] > 255)
					{
						buttonBrightnesses_[c] = 255;
					}
				}
				else if (buttonStates_[c] == BUTTON_STATE_PRESS)
				{
					buttonBrightnesses_[c] -= 20;
					if (buttonBrightnesses_[c] < 128)
					{
						buttonBrightnesses_[c] = 128;
					}
				}
			}
			// main returns this form's own number unless it moves to another scene; the returned
			// id indexes gc_.forms_.
			int id = main(0);
			if (id != this.id_)
			{
				formMan_.changeCurrentForm(gc_.forms_[id]);
			}
			return true;
		}
		
		
		/// <summary>
		/// Runs one frame of title input and returns the id of the form that should be current; the
		/// count argument is not read.
		/// </summary>
		public int main(int count)
		{
			// While a send is in progress nothing else runs; the mode ends once
			// processSendSaveData reports true.
			if (isSpMode_)
			{
				if (ap_.processSendSaveData())
				{
					isSpMode_ = false;
				}
				return getMyNum();
			}
			
			// Holding the key for more than 40 consecutive frames arms the send shortcut checked
			// at the end of this method.
			if (gc_.getKeyA(MyCanvas.KEY_SHA))
			{
				POUND_PRESS_CNT++;
				if (POUND_PRESS_CNT > 40)
				{
					SEND_OK = true;
				}
			}
			else
			{
				POUND_PRESS_CNT = 0;
			}
			
			// Called every frame with the title BGM id; the loop argument is true.
			ap_.sndManager.playBgm(AppData.BGM_TITLE, true);
			
			if (titleExeNum_ == TITLE_PRO_SELECT)
			{
				// During the intro no menu input is taken; pressing select skips ahead by moving
				// frame2_ to 75, which also makes draw show the logo and buttons.
				if (frame2_ < 75)
				{
					if (canvas_.checkKeyPulse(MyCanvas.KEY_SELECT))
					{
						frame2_ = 75;
					}
					else
					{
						return getMyNum();
					}
				}
				gc_.setSoftLabel(AppData.STRTBL[AppData.STR_SOFT_SITE], "");
				// Select commits the focused item; SOFT_1 opens the ranking form and SOFT_2 opens
				// the site in a browser, each clearing the soft labels first.
				if (gc_.getKeyD(MyCanvas.KEY_SELECT))
				{
					gc_.setSoftLabel("", "");
					// Focus 0 gives NEW_GAME, 1 LOAD_GAME, 2 NETRANK and 3 GO_SITE; the site state
					// also needs the system menu set to its site entry.
					titleExeNum_ = titleSelectFocus_ + 1;
					if (titleExeNum_ == TITLE_PRO_GO_SITE)
					{
						ap_.setSystemMenuExeNum(AppData.SYSTEM_MENU_GO_SITE);
					}
				}
				else if (gc_.getKeyD(MyCanvas.KEY_SOFT_1))
				{
					gc_.setSoftLabel("", "");
					titleExeNum_ = TITLE_PRO_SELECT;
					// titleExeNum_ stays at SELECT so the menu is usable again when the ranking
					// form returns.
					push(new RankForm());
				}
				else if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
				{
					gc_.setSoftLabel("", "");
					MyCanvas.openBrowser(Config.URL_SITE);
				}
			}
			else if (titleExeNum_ == TITLE_PRO_NEW_GAME)
			{
				// If the settings say save data exists, the new-game path is turned into the load
				// path.
				if (ap_.systemSettingInfo_[AppData.SYSTEM_SAVE_LOAD_CHECK] == AppData.YES)
				{
					titleExeNum_ = TITLE_PRO_LOAD_GAME;
				}
				else if (titlePanel == null && gc_.getReleasedKey(MyCanvas.KEY_SELECT))
				{
					// Key updates are stopped while the name input panel runs and restarted before
					// entering the game.
					gc_.stopUpDataKey();
					titlePanel = new NameInputPanel(NameInputPanel.PANEL_MODE_DECIDE_PEN_NAME);
					titlePanel.panelStart(ap_.player.playerName);
				}
				else if (titlePanel != null)
				{
					// Reached on the first frame after the panel is created; it sets up a fresh
					// player and enters the game scene.
					gc_.reStartUpDataKey();
					newGameInit();
					return MyCanvas.SCENE_GAME;
				}
			}
			else if (titleExeNum_ == TITLE_PRO_LOAD_GAME)
			{
				// Loads only when the settings mark save data as present; otherwise it shows the
				// error message and returns to SELECT when it is dismissed.
				if (ap_.systemSettingInfo_[AppData.SYSTEM_SAVE_LOAD_CHECK] == AppData.YES)
				{
					ap_.loadSaveData();
					ap_.sndManager.stopBgm();
					return MyCanvas.SCENE_GAME;
				}
				titleExeNum_ = TITEL_PRO_ERR;
				titleOldExeNum_ = TITLE_PRO_SELECT;
			}
			else if (titleExeNum_ == TITLE_PRO_NETRANK)
			{
				// The rank state leaves immediately; draw still shows the system menu for it.
				titleExeNum_ = TITLE_PRO_SELECT;
			}
			else if (titleExeNum_ == TITLE_PRO_GO_SITE)
			{
				// Stays in this state until systemMenuPro reports it is done.
				if (ap_.systemMenuPro())
				{
					titleExeNum_ = TITLE_PRO_SELECT;
				}
			}
			else if (titleExeNum_ == TITEL_PRO_ERR && gc_.getKeyD(MyCanvas.KEY_SELECT))
			{
				// Dismissing the error message returns to the state saved in titleOldExeNum_.
				titleExeNum_ = titleOldExeNum_;
			}
			
			// Debug builds arm the send shortcut without the long key hold.
			if (Config.DEBUG)
			{
				SEND_OK = true;
			}
			if (SEND_OK && gc_.getKeyD(MyCanvas.KEY_0))
			{
				AppData appData = AppData.getInstance();
				// A null log string is sent as empty.
				string log = appData.systemSettingString_[AppData.SYSTEMSTR_LOG];
				if (log == null)
				{
					log = "";
				}
				appData.sendSaveData(log);
				// From the next frame main only polls the send and draw draws nothing.
				isSpMode_ = true;
			}
			return getMyNum();
		}
		
		
		/// <summary>
		/// Draws the base form and then this form's screen with a frame count of 0, which the
		/// overload does not read.
		/// </summary>
		public override void draw(Graphics g)
		{
			base.draw(g);
			draw(g, 0);
		}
		
		
		/// <summary>
		/// Draws the background, sprites and intro fade, then the logo and buttons once frame2_
		/// reaches 75, then any system menu or error window, then debug text.
		/// </summary>
		public void draw(Graphics g, int frameCount)
		{
			if (isSpMode_)
			{
				return;
			}
			int canvasW = view_.getGameWidth();
			int canvasH = view_.getGameHeight();
			
			Image img = ap_.getTitleImg(AppData.TITLE_IMA_TITLE);
			// The background offset goes from (image height minus screen height) down to 0 as
			// frame2_ advances, so the image slides down into place during the intro.
			int dy = Graph.easing(img.getHeight() - canvasH, 0, 60, frame2_, 80);
			
			// Subtracting the texture height (480) bottom-aligns the background on the screen
			// before the slide offset is applied.
			drawImage(g, 0, dy + canvasH - TEXTURES[TEX_BACK][T_H], TEX_BACK);
			
			// Sprite positions are measured from the screen bottom plus dy, so the sprites move
			// with the background.
			drawAnim(g, 16, dy + canvasH - 93, ANIM_ANGLER);
			drawAnim(g, 123, dy + canvasH - 47, ANIM_CHICKEN);
			drawAnim(g, 206, dy + canvasH - 94, ANIM_KUMAX);
			drawAnim(g, 158, dy + canvasH - 79, ANIM_FISH);
			// The white overlay fades from 255 to 0 over the intro; it is skipped once fully
			// transparent.
			int brightness = Graph.easing(255, 0, 50, frame2_, 80);
			if (brightness > 0)
			{
				g.setColor(255, 255, 255, brightness);
				g.fillRect(0, 0, canvasW, canvasH);
			}
			
			if (frame2_ >= 75)
			{
				logoCount_++;
				// The logo bobs vertically by a small sine-driven offset.
				int dy2 = 4 * MyCanvas.sin(logoCount_ * 4) / 10000;
				drawImage(g, 4, canvasH - 344 + dy2, TEX_LOGO);
				
				// The buttons and their touch areas exist only after the intro; before that just
				// the count is registered through GameView.addTouch.
				drawStartButton(g);
				drawButtonL(g, "ﾊｲｽｺｱ", TEX_ICON_TREE);
				drawButtonR(g, "ｻｲﾄ", TEX_ICON_KAIROKUN);
			}
			else
			{
				GameView.addTouch(2);
			}
			
			if (titleExeNum_ == TITLE_PRO_NETRANK || titleExeNum_ == TITLE_PRO_GO_SITE)
			{
				ap_.drawSystemMenu(g);
			}
			else if (titleExeNum_ == TITEL_PRO_ERR)
			{
				// Error window saying no loadable data exists, with an OK button below it.
				AppData.drawWindow(g, AppData.WINDOW_TYPE_NORMAL, AppData.STRTBL[AppData.STR_MESSAGE_L], 200, 110, 1, null);
				gc_.drawString(g, AppData.STRTBL[AppData.STR_LOAD_DEKIRU_DATA], 120, 117, -1);
				gc_.drawString(g, AppData.STRTBL[AppData.STR_GA_ARIMASEN], 120, 133, -1);
				
				gc_.setColor(g, 175, 175, 255);
				gc_.fillRect(g, 107, 155, 26, 14);
				gc_.setColor(g, 0, 0, 0);
				gc_.drawString(g, AppData.STRTBL[AppData.STR_RYOUKAI], 120, 168, -1);
				
				GameView.addTouch(2);
			}
			
			if (Config.DEBUG && Config.SHOW_DEBUG && !Config.PTW && !formMan_.isPause())
			{
				if (ver_ == null)
				{
					// Built once and cached; for example a version value of 105 gives "ver
					// [1.05]", because the remainder is padded to two digits with '0'.
					ver_ = "ver [" + (AppData.APPLI_VERSION / 100) + "." + StringUtil.formatString((AppData.APPLI_VERSION % 100).ToString(), 2, '0') + "]";
				}
				g.setColor(Graphics.getColorOfRGB(255, 0, 0));
				g.drawString(ver_, 2, 2);
				g.drawString("DEBUG MODE", view_.getGameWidth() - 2, 2, Graphics.ANCHOR_RIGHT);
			}
			// Clears any clip left by the drawing calls above.
			g.clearClip();
		}
		
		
		/// <summary>
		/// Draws the start button centred horizontally at its brightness, with its label and two
		/// wiggling fish icons, and registers its touch area; on a 240-wide screen the 152-wide
		/// button sits at x = 44.
		/// </summary>
		private void drawStartButton(Graphics g)
		{
			int canvasW = view_.getGameWidth();
			int canvasH = view_.getGameHeight();

			int TEX_BTN_W    = TEXTURES[TEX_START_BUTTON][T_W];
			int TEX_BTN_H    = TEXTURES[TEX_START_BUTTON][T_H];
			int x = (canvasW - TEX_BTN_W) / 2;
			int y = canvasH - 211;
			
			// The button's brightness is passed to setRenderMode so the texture and icons are
			// drawn dimmed while pressed; the render mode is reset afterwards.
			g.setRenderMode(Graphics.OP_REPL, buttonBrightnesses_[BUTTON_START], 0);
			drawImage(g, x, y, TEX_START_BUTTON);
			
			// The font size is changed to 20 for the label and then restored so later text uses
			// the previous size.
			Font font = g.getFont();
			int oldFontSize = font.getSize();
			font.setSize(20);
			g.setFont(font);
			g.setColor(Graphics.WHITE);
			g.drawStringBold("スタート", x + TEX_BTN_W / 2, y + TEX_BTN_H / 2 - 3, Graphics.getColorOfRGB(255, 145, 16), Graphics.ANCHOR_CENTER | Graphics.ANCHOR_MIDDLE);
			font.setSize(oldFontSize);
			g.setFont(font);
			
			// frame_ / 10 % 2 switches between 0 and 1 every 10 frames, so the two fish shift 1
			// pixel in opposite directions.
			drawImage(g, x + 18 + frame_ / 10 % 2, y + 26, TEX_ICON_FISH_BLUE);
			drawImage(g, x + 118 - frame_ / 10 % 2, y + 26, TEX_ICON_FISH_RED);
			
			g.setRenderMode();
			
			// Touch value 0 on TOUCHID_START is what onTouchEvent uses to recognise the start
			// button.
			GameView.addTouch(g, TOUCHID_START, x, y, TEX_BTN_W, TEX_BTN_H, 0);
		}

		
		/// <summary>
		/// Draws the left soft button at the bottom-left corner with its label and icon, and
		/// registers it as a touch area for soft key 1.
		/// </summary>
		private void drawButtonL(Graphics g, string str, int iconImgId)
		{
			int canvasW = view_.getGameWidth();
			int canvasH = view_.getGameHeight();

			int x = 4;
			int y = canvasH - 43;
			
			g.setRenderMode(Graphics.OP_REPL, buttonBrightnesses_[BUTTON_L], 0);
			drawImage(g, x, y, TEX_BUTTON_L);
			g.setColor(Graphics.WHITE);
			g.drawString(str, x + 29, y + 8, Graphics.ANCHOR_CENTER);
			drawImage(g, x + 55, y + 6, iconImgId);
			g.setRenderMode();
			
			// The value holds the category 0x10000 in its upper bits and the key id in its low 16
			// bits; onTouchEvent masks with 0xFFFF to get the key id back.
			GameView.addTouch(g, TOUCHID_SOFT, x, y, TEXTURES[TEX_BUTTON_L][T_W], TEXTURES[TEX_BUTTON_L][T_H], 0x10000 | GameView.KEYID_SOFT1);
		}
		

		/// <summary>
		/// Mirror of drawButtonL for the right button and soft key 2; x = canvas width - 82 places
		/// the 78-wide texture 4 pixels from the right edge.
		/// </summary>
		private void drawButtonR(Graphics g, string str, int iconImgId)
		{
			int canvasW = view_.getGameWidth();
			int canvasH = view_.getGameHeight();
			
			int x = canvasW - 82;
			int y = canvasH - 43;
			
			g.setRenderMode(Graphics.OP_REPL, buttonBrightnesses_[BUTTON_R], 0);
			drawImage(g, x, y, TEX_BUTTON_R);
			g.setColor(Graphics.WHITE);
			g.drawString(str, x + 49, y + 8, Graphics.ANCHOR_CENTER);
			drawImage(g, x + 6, y + 6, iconImgId);
			g.setRenderMode();
			
			GameView.addTouch(g, TOUCHID_SOFT, x, y, TEXTURES[TEX_BUTTON_R][T_W], TEXTURES[TEX_BUTTON_R][T_H], 0x10000 | GameView.KEYID_SOFT2);
		}
		
		
		/// <summary>
		/// Releases the title images when the form finishes.
		/// </summary>
		public override bool finish()
		{
			AppData.disposeImg(ap_.getTitleImg());
			
			return true;
		}		
		
		
		/// <summary>
		/// Restarts the BGM on resume when a sound manager exists.
		/// </summary>
		public override bool resume()
		{
			if (ap_.sndManager != null)
			{
				ap_.sndManager.replay(SoundManager.SOUND_BGM);
			}
			return true;
		}
		
		
		
		/// <summary>
		/// Builds a fresh player state from the master data: item ownership, the fish book,
		/// unlocked work, vehicles, titles, cards, dishes, sightseeing, tours, services, panels,
		/// research and rankings. Later sections read earlier ones, so the order matters.
		/// </summary>
		private void newGameInit()
		{
			// Each item type gets one {EXP, HAVE} pair per item in fishingItemList; the loop at
			// the end zeroes every pair and marks it not owned.
			ap_.player.itemList = new int[Item.TYPE_ALL_NUM][][];
			
			// ルアー
			ap_.player.itemList[Item.TYPE_LURE] = new int[ap_.player.fishingItemList[Item.TYPE_LURE].Length][];
			
			for (int i = 0; i < ap_.player.itemList[Item.TYPE_LURE].Length; i++)
			{
				ap_.player.itemList[Item.TYPE_LURE][i] = new int[2];
			}
			// ロッド
			ap_.player.itemList[Item.TYPE_ROD] = new int[ap_.player.fishingItemList[Item.TYPE_ROD].Length][];
			
			for (int i = 0; i < ap_.player.itemList[Item.TYPE_ROD].Length; i++)
			{
				ap_.player.itemList[Item.TYPE_ROD][i] = new int[2];
				
			}
			// リール
			ap_.player.itemList[Item.TYPE_REEL] = new int[ap_.player.fishingItemList[Item.TYPE_REEL].Length][];

			for (int i = 0; i < ap_.player.itemList[Item.TYPE_REEL].Length; i++)
			{
				ap_.player.itemList[Item.TYPE_REEL][i] = new int[2];
			}
			// ライン
			ap_.player.itemList[Item.TYPE_LINE] = new int[ap_.player.fishingItemList[Item.TYPE_LINE].Length][];

			for (int i = 0; i < ap_.player.itemList[Item.TYPE_LINE].Length; i++)
			{
				ap_.player.itemList[Item.TYPE_LINE][i] = new int[2];
			}

			for (int i = 0; i < ap_.player.itemList.Length; i++)
			{
				for (int j = 0; j <ap_.player.itemList[i].Length;j++)
				{
					ap_.player.itemList[i][j][Item.EXP] = 0;
					ap_.player.itemList[i][j][Item.HAVE] = AppData.NO;
				}
			}
			// The first lure, rod, reel and line are owned from the start.
			ap_.player.itemList[Item.TYPE_LURE][0][Item.EXP] = 0;
			ap_.player.itemList[Item.TYPE_LURE][0][Item.HAVE] = AppData.YES;
			ap_.player.itemList[Item.TYPE_ROD][0][Item.EXP] = 0;
			ap_.player.itemList[Item.TYPE_ROD][0][Item.HAVE] = AppData.YES;
			ap_.player.itemList[Item.TYPE_REEL][0][Item.EXP] = 0;
			ap_.player.itemList[Item.TYPE_REEL][0][Item.HAVE] = AppData.YES;
			ap_.player.itemList[Item.TYPE_LINE][0][Item.EXP] = 0;
			ap_.player.itemList[Item.TYPE_LINE][0][Item.HAVE] = AppData.YES;
			
			//////////////////////
			// 図鑑
			//////////////////////
			
			ap_.player.stateList[Player.STATE_FISH_TYPE_ALL_NUM] = ap_.defFishData.Length;
			// 図鑑の内容
			ap_.player.fishPictureBook = new int[ap_.defFishData.Length][];

			// Each entry is {count, max, display flag}, all starting at zero or NO; only fish 0
			// starts with a count of 1 and is marked new below.
			for (int i = 0; i < ap_.player.fishPictureBook.Length; i++)
			{
				// 数、最大値、表示フラグ
				ap_.player.fishPictureBook[i] = new int[3];
				ap_.player.fishPictureBook[i][0] = 0;
				ap_.player.fishPictureBook[i][1] = 0;
				ap_.player.fishPictureBook[i][2] = AppData.NO;
			}
			ap_.player.fishPictureBook[0][0] = 1;

			// 新着魚
			ap_.player.addFishInfo = new int[ap_.defFishData.Length];
			for (int i = 0; i < ap_.player.addFishInfo.Length; i++)
			{
				ap_.player.addFishInfo[i] = AppData.NO;
			}
			ap_.player.addFishInfo[0] = AppData.YES;

			
			///////////////////
			// 職業初期化
			///////////////////
			// フィールドマップ初期化とセーブ用マップ作成
			ap_.fieldMapMana.init();

			// A work type is unlocked (its own index stored) when any map chip has its required
			// event type and a level of at least term[1] - 1; otherwise it stays ERR_NUM. This
			// reads mapData, so fieldMapMana.init() must run first.
			ap_.player.openWorkType = new int[ap_.workList.Length];
			for (int i = 0; i < ap_.player.openWorkType.Length; i++)
			{
				ap_.player.openWorkType[i] = AppData.ERR_NUM;
			}

			for (int i = 0; i < ap_.workList.Length; i++)
			{
				bool flag = false;
				for (int k = 0; k < ap_.fieldMapMana.mapData.Length; k++)
				{
					for (int l = 0; l < ap_.fieldMapMana.mapData[k].Length; l++)
					{
						if (ap_.workList[i].term[0] == ap_.fieldMapMana.mapData[k][l].getEventType() && ap_.workList[i].term[1] - 1 <= ap_.fieldMapMana.mapData[k][l].getLv())
						{
							flag = true;
						}
					}
				}
				if (flag)
				{
					ap_.player.openWorkType[i] = i;
				}
			}


			// 乗り物解禁状態をリセット
			ap_.fieldMapMana.vehicleMana_ = new int[ap_.carList.Length];

			for (int i = 0; i < ap_.fieldMapMana.vehicleMana_.Length; i++)
			{
				ap_.fieldMapMana.vehicleMana_[i] = 0;
			}

			///////////////////
			// 称号初期化
			///////////////////
			ap_.player.getTitleList = new int[ap_.titleList.Length];
			// Titles start unowned (ERR_NUM) and closed.
			ap_.player.openTitle = new int[ap_.titleList.Length];

			for (int i = 0; i < ap_.player.getTitleList.Length; i++)
			{
				ap_.player.getTitleList[i] = AppData.ERR_NUM;
				ap_.player.openTitle[i] = AppData.NO;
			}


			///////////////////
			// カード初期化
			///////////////////
			ap_.player.cardList = new int[ap_.cardList.Length][];

			// Each card has {found flag, count}; a card with a positive firstHaveNum starts found
			// with that many copies.
			for (int i = 0; i < ap_.player.cardList.Length; i++)
			{
				ap_.player.cardList[i] = new int[2];
			}

			for (int i = 0; i < ap_.player.cardList.Length; i++)
			{
				// ゲットフラグ
				if (0 < ap_.cardList[i].firstHaveNum)
				{
					ap_.player.cardList[i][Player.CARD_STATE_FIND] = AppData.YES;
					// 所持数
					ap_.player.cardList[i][Player.CARD_STATE_HAVE_NUM] = ap_.cardList[i].firstHaveNum; // ゲット
				}
				else
				{
					ap_.player.cardList[i][Player.CARD_STATE_FIND] = AppData.NO;
					// 所持数
					ap_.player.cardList[i][Player.CARD_STATE_HAVE_NUM] = 0; // 未ゲット
				}
			}
			

			//////////////////
			// メニュー解禁
			//////////////////
			ap_.player.openDish = new int[ap_.hotelList.Length];

			// A dish opens only when its checkLv is negative and at least one script entry has
			// type SCR_TYPE_NONE.
			for (int i = 0; i < ap_.player.openDish.Length; i++)
			{
				ap_.player.openDish[i] = AppData.NO;
			}

			for (int i = 0; i < ap_.hotelList.Length; i++)
			{
				// 無条件
				if (ap_.hotelList[i].checkLv < 0)
				{
					for (int j = 0; j < ap_.hotelList[i].script.Length; j++)
					{
						int scriptType = ap_.hotelList[i].script[j][appli.script.HotelList.CHECK_SCR_TYPE];
						if (scriptType == appli.script.HotelList.SCR_TYPE_NONE)
						{
							ap_.player.openDish[i] = AppData.YES;
						}
					}
				}
			}
			
			
			///////////////////
			// 探検に行く初期化
			///////////////////
			int sightseeingLength = 0;
			// One harvest entry is made per sightseeing type in harvestTypeList, each {get flag,
			// display flag, points} starting at 0/NO/0.
			for (int i = 0; i < appli.script.PanelData.harvestTypeList.Length; i++)
			{				
				if (appli.script.PanelData.harvestTypeList[i] == appli.script.PanelData.HARVEST_TYPE_SIGHTSEEING)
				{
					sightseeingLength++;
				}
			}
			
			ap_.player.harvestList = new int[sightseeingLength][];
			for (int i = 0; i < ap_.player.harvestList.Length; i++)
			{
				ap_.player.harvestList[i] = new int[3];
			}

			for (int i = 0; i < ap_.player.harvestList.Length; i++)
			{
				// ゲットフラグ
				ap_.player.harvestList[i][0] = 0;
				// 表示フラグ
				ap_.player.harvestList[i][1] = AppData.NO;
				// 獲得ポイント
				ap_.player.harvestList[i][2] = 0;
			}
			
			
			///////////////////
			// オプションツアー初期化
			///////////////////
			ap_.player.openTourList = new int[ap_.tourList.Length];
			// A tour opens only when every findScript condition holds: command 0 needs a map chip
			// with the event type and a level of at least param - 1, and command 1 needs at least
			// param points in the named harvest entry. A tour with no conditions opens, since 0 of
			// 0 is counted as all.
			for (int i = 0; i < ap_.player.openTourList.Length; i++)
			{
				ap_.player.openTourList[ i ] = AppData.NO;

				bool[] sFlag = new bool[ap_.tourList[i].findScript.Length];

				for (int j = 0; j < ap_.tourList[i].findScript.Length; j++)
				{
					// マップ
					if (ap_.tourList[i].findScript[j][appli.script.TourList.FIND_SCRIPT_COMMAND] == 0)
					{
						for (int k = 0; k < ap_.fieldMapMana.mapData.Length; k++)
						{
							for (int l = 0; l < ap_.fieldMapMana.mapData[k].Length; l++)
							{
								MapChip2 mc = ap_.fieldMapMana.getMapChip(l, k);

								if (mc != null)
								{
									if (mc.getEventType() == ap_.tourList[i].findScript[j][appli.script.TourList.FIND_SCRIPT_NAME] && ap_.tourList[i].findScript[j][appli.script.TourList.FIND_SCRIPT_PARAM] - 1 <= mc.getLv())
									{
										sFlag[j] = true;;
									}
								}
							}
						}
					}
					if (ap_.tourList[i].findScript[j][appli.script.TourList.FIND_SCRIPT_COMMAND] == 1)	// カード
					{
						// This reads harvestList, so the sightseeing setup above must come first.
						if (ap_.tourList[i].findScript[j][appli.script.TourList.FIND_SCRIPT_PARAM] <= ap_.player.harvestList[ap_.tourList[i].findScript[j][appli.script.TourList.FIND_SCRIPT_NAME]][2])
						{
							sFlag[j] = true;
						}
					}
				}

				int cnt = 0;
				for (int j = 0; j < sFlag.Length; j++)
				{
					if (sFlag[j])
					{
						cnt++;
					}
				}
				if (cnt == sFlag.Length)
				{
					ap_.player.openTourList[i] = AppData.YES;
				}
			}
			
			
			///////////////////
			// 受付嬢初期化
			///////////////////
			ap_.player.openService = new int[ap_.officeList.Length];

			// A service opens when its first script command is SCR_TYPE_NONE.
			for (int i = 0; i < ap_.player.openService.Length; i++)
			{
				ap_.player.openService[i] = AppData.NO;
			}

			for (int i = 0; i < ap_.officeList.Length; i++)
			{
				if (ap_.officeList[i].script[0][appli.script.InfoOffice.COMMAND_TYPE] == appli.script.InfoOffice.SCR_TYPE_NONE)
				{
					ap_.player.openService[i] = AppData.YES;
				}
			}
			
			
			///////////////////
			// パネル図鑑初期化
			///////////////////
			ap_.player.openPanel = new int[ap_.panelEventList.Length];

			for (int i = 0; i < ap_.player.openPanel.Length; i++)
			{
				ap_.player.openPanel[i] = AppData.NO;
			}
			// Every non-road map chip marks its event type as seen in the panel book; the event
			// type is used directly as the index.
			for (int i = 0; i < ap_.fieldMapMana.mapData.Length; i++)
			{
				for (int j = 0; j < ap_.fieldMapMana.mapData[i].Length; j++)
				{
					MapChip2 mc = ap_.fieldMapMana.mapData[i][j];
					if (mc.defType != MapChip2.DEF_TYPE_ROAD)
					{
						ap_.player.openPanel[mc.getEventType()] = AppData.YES;
					}
				}
			}
			
			
			///////////////////
			// 研究初期化
			///////////////////
			ap_.player.openResearch = new int[ap_.researchList.Length][];

			// Each research entry has six slots; only the first four are set here, and the rest
			// keep their zero from allocation. An entry whose first find value is negative opens
			// at once.
			for (int i = 0; i < ap_.player.openResearch.Length; i++)
			{
				ap_.player.openResearch[i] = new int[6];
			}

			for (int i = 0; i < ap_.player.openResearch.Length; i++)
			{
				ap_.player.openResearch[i][0] = AppData.NO;
				ap_.player.openResearch[i][1] = 0;
				ap_.player.openResearch[i][2] = 0;
				ap_.player.openResearch[i][3] = 0;
			}

			for (int i = 0; i < ap_.researchList.Length; i++)
			{
				if (ap_.researchList[i].findScript[0][0] < 0)
				{
					ap_.player.openResearch[i][0] = AppData.YES;
				}
			}

			/////////////////////////
			// ランキング関連初期化
			/////////////////////////
			ap_.player.getRankList = new int[3][];
			// Three ranking lists, one per ranking type, each sized from its master list and
			// starting at NO; rankingShuffle then gets three ERR_NUM values.
			ap_.player.getRankList[Player.RANKING_TYPE_FISH] = new int[ap_.fishRankList.Length];
			for (int i = 0; i < ap_.player.getRankList[Player.RANKING_TYPE_FISH].Length; i++)
			{
				ap_.player.getRankList[Player.RANKING_TYPE_FISH][i] = AppData.NO;
			}
			ap_.player.getRankList[Player.RANKING_TYPE_POPULAR] = new int[ap_.popularRankList.Length];
			for (int i = 0; i < ap_.player.getRankList[Player.RANKING_TYPE_POPULAR].Length; i++)
			{
				ap_.player.getRankList[Player.RANKING_TYPE_POPULAR][i] = AppData.NO;
			}
			ap_.player.getRankList[Player.RANKING_TYPE_NATURE] = new int[ap_.natureRankList.Length];
			for (int i = 0; i < ap_.player.getRankList[Player.RANKING_TYPE_NATURE].Length; i++)
			{
				ap_.player.getRankList[Player.RANKING_TYPE_NATURE][i] = AppData.NO;
			}

			int[] putData = {AppData.ERR_NUM, AppData.ERR_NUM, AppData.ERR_NUM};
			ap_.player.rankingShuffle(putData);
			
			// After the ending has been reached, card state is restored from the saved
			// comma-separated counts, where -1 means not found; the first three research entries
			// open with their bonus scripts, and the camera is reset.
			if (ap_.systemSettingInfo_ [ AppData.SYSTEM_ENDING_ALREADY ] == 1)
			{
				String[] vs = MyCanvas.split( ap_.systemSettingString_ [ AppData.SYSTEMSTR_ED_CARDS ], "," );
				for( int i = 0; i < vs.Length; ++i )
				{	
					// int.Parse throws if an entry is not a number.
					int n = int.Parse( vs[ i ] );
					if( n == -1 )
					{
						ap_.player.cardList[i][Player.CARD_STATE_FIND] = AppData.NO;
					}
					else
					{
						ap_.player.cardList[i][Player.CARD_STATE_FIND] = AppData.YES;
						ap_.player.cardList[i][Player.CARD_STATE_HAVE_NUM] = n;
					}
				}
				for(int i=0; i<3; i++)
				{
					ap_.player.openResearch[i][0] = AppData.YES;
					ap_.player.openResearch[i][1] = 1;
					ap_.fieldMapMana.readBonusScript(i, true);
				}
				ap_.fieldMapMana.initCamera();
			}
				
		}
		
		/// <summary>
		/// Draws the TEXTURES row imgId at (x, y) plus the row's offsets, cutting the u/v/w/h
		/// rectangle from the title image.
		/// </summary>
		private void drawImage(Graphics g, int x, int y, int imgId)
		{
			int[] TEX = TEXTURES[imgId];
			Image img = apdat_.titleImgMana_[TEX[T_IMG]];
			g.drawImage(img, x + TEX[T_X], y + TEX[T_Y], TEX[T_U], TEX[T_V], TEX[T_W], TEX[T_H]);
		}
		
		
		/// <summary>
		/// Counts the animation's wait down once per update; at zero it moves to the next frame,
		/// wrapping to 0 after the last, and loads that frame's wait.
		/// </summary>
		private void animFrame(int animId)
		{
			animWaits_[ animId ]--;
			if (animWaits_[ animId ] <= 0)
			{
				animFrames_[ animId ]++;
				int[][] anim = ANIMES[animId];
				if (animFrames_[ animId ] >= anim.Length)
				{
					animFrames_[ animId ] = 0;
				}
				// A frame with wait 10 stays for 10 updates; the fish's hidden frame holds 100.
				animWaits_[ animId ] = anim[animFrames_[animId]][A_WAIT];
			}
		}
		
		
		/// <summary>
		/// Draws the current frame of one animation at (x, y) plus the frame offsets; a frame whose
		/// image is -1 draws nothing.
		/// </summary>
		private void drawAnim(Graphics g, int x, int y, int animId)
		{
			int[][] anim = ANIMES[animId];
			int[] frame = anim[animFrames_[ animId ]];
			if (frame[T_IMG] == -1)
			{
				return;
			}
			Image img = apdat_.titleImgMana_[frame[T_IMG]];
			g.drawImage(img, x + frame[T_X], y + frame[T_Y], frame[T_U], frame[T_V], frame[T_W], frame[T_H]);
		}
		
		/// <summary>
		/// For the menu key category, returns the focused menu item; other categories are handled
		/// by the base form.
		/// </summary>
		public override int getTouchValue(int type, int index)
		{
			type &= TOUCH_CATEGORY_MASK;
			switch (type)
			{
				case TOUCH_CATEGORY_MENU_KEY:
					return selMenu_;
			}
			return base.getTouchValue(type, index);
		}

		/// <summary>
		/// For the menu key category, sets the focused menu item; other categories go to the base
		/// form.
		/// </summary>
		public override void setTouchValue(int type, int value)
		{
			type &= TOUCH_CATEGORY_MASK;
			switch (type)
			{
				case TOUCH_CATEGORY_MENU_KEY:
					selMenu_ = value;
					break;

				default:
					base.setTouchValue(type, value);
					break;
			}
		}
		
		/// <summary>
		/// Tracks press state for the three buttons, times a long press on the right soft button,
		/// and adds a touch effect on press. Always returns true.
		/// </summary>
		public override bool onTouchEvent(TouchEvent e)
		{
			TouchComponent tc = e.component;
			int compId = tc.id;
			int eventType = e.type;

			// Only the low 16 bits carry the key id; the category bits set in drawButtonL and
			// drawButtonR are dropped.
			int compValue = tc.value & 0xFFFF; 
			if (compId == TOUCHID_SOFT)
			{
				if (compValue == GameView.KEYID_SOFT2)
				{
					if (eventType == TouchEvent.TYPE_TOUCH_CLICK)
					{
						canvas_.keyClick(compValue);
					}
					// Holding the right soft button for more than 5000 ms while the title is the
					// top form opens SpForm; the timer is zeroed so it fires once per press.
					FormManager fm = FormManager.getInstance();
					FormBase fb = fm.getTopForm();
					if (eventType == TouchEvent.TYPE_TOUCH_DOWN)
					{
						webTouchBegin_ = java.lang.System.currentTimeMillis();
					}
					else if (eventType == TouchEvent.TYPE_TOUCH_KEEP && webTouchBegin_ > 0 && view_.checkFirstTouch(compId) && fb.getId() == AppData.FORMID_TITLE)
					{
						if (java.lang.System.currentTimeMillis() - webTouchBegin_ > 5000)
						{
							webTouchBegin_ = 0;
							fm.push(new SpForm());
						}
					}
					// Leaving or cancelling the touch stops the long-press timer.
					if (eventType == TouchEvent.TYPE_TOUCH_LEAVE || eventType == TouchEvent.TYPE_TOUCH_CANCEL)
					{
						webTouchBegin_ = 0;
					}
				}
				
			}
			
			// Press and release update the button state that update turns into brightness; a long
			// tap also counts as a release.
			if (eventType == TouchEvent.TYPE_TOUCH_DOWN)
			{
				if (compValue == GameView.KEYID_SOFT1)
				{
					buttonStates_[BUTTON_L] = BUTTON_STATE_PRESS;
				}
				else if (compValue == GameView.KEYID_SOFT2)
				{
					buttonStates_[BUTTON_R] = BUTTON_STATE_PRESS;
				}
				else if (compId == TOUCHID_START && compValue == 0)
				{
					buttonStates_[BUTTON_START] = BUTTON_STATE_PRESS;
				}
			}
			if (eventType == TouchEvent.TYPE_TOUCH_UP || eventType == TouchEvent.TYPE_TOUCH_CANCEL || eventType == TouchEvent.TYPE_TOUCH_LEAVE || eventType == TouchEvent.TYPE_TOUCH_LONG_TAP)
			{
				if (compValue == GameView.KEYID_SOFT1)
				{
					buttonStates_[BUTTON_L] = BUTTON_STATE_NONE;
				}
				else if (compValue == GameView.KEYID_SOFT2)
				{
					buttonStates_[BUTTON_R] = BUTTON_STATE_NONE;
				}
				else if (compId == TOUCHID_START && compValue == 0)
				{
					buttonStates_[BUTTON_START] = BUTTON_STATE_NONE;
				}
			}
			// On touch down, an effect is added at the component's paint position using the
			// touched button's texture; a paintX of int.MaxValue skips it.
			if (eventType == TouchEvent.TYPE_TOUCH_DOWN && tc.paintX != int.MaxValue)
			{
				int texId;
				if (compValue == GameView.KEYID_SOFT1)
				{
					texId = TEX_BUTTON_L;
				}
				else if (compValue == GameView.KEYID_SOFT2)
				{
					texId = TEX_BUTTON_R;
				}
				else if (compId == TOUCHID_START && compValue == 0)
				{
					texId = TEX_START_BUTTON;
				}
				else
				{
					texId = -1;
				}
				if (texId != -1)
				{
					int[] TEX = TEXTURES[texId];
					Image img2 = apdat_.titleImgMana_[TEX[T_IMG]];
					float scale = 1f;
					// The effect gets the image and a float array of its width, height and its u,
					// v, w and h source rectangle, with scale 1 leaving the values unchanged.
					object[] values3 = {
						img2, new float[] {
							TEX[T_W],
							TEX[T_H],
							TEX[T_U] * scale,
							TEX[T_V] * scale,
							TEX[T_W] * scale,
							TEX[T_H] * scale
						}
					};
					TouchEffectManager tem = TouchEffectManager.getInstance();
					tem.addEffect(view_, TouchEffect.ID_BUTTON, tc.paintX + TEX[T_X], tc.paintY + TEX[T_Y], tc, values3);
				}
			}
			return true;
		}
	}
	
}
