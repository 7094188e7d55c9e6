using appli.resource;
using appli.surface;
using mySystem.lib.counter;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using mySystem.ui;

namespace appli.objectBase
{
	/// <summary>
	/// An animated object of the map and the fishing scene. objType picks what it is used for: a
	/// plain animation (card effect, happy workers, feed pellets), the angler, a water splash, a
	/// rising icon balloon, the steward's message window at the bottom of the map, the fishing
	/// gear's skills, a worker on a tile, or a fan icon flying to the fan list bar.
	/// </summary>
	public class ObjectBase
	{
		//オブジェクトの種類
		public const int OBJ_TYPE_NONE = 0;
		public const int OBJ_TYPE_PLAYER_CHAR = 1;
		public const int OBJ_TYPE_SPLASH = 2;
		public const int OBJ_TYPE_COL_ICON_ANIME = 3;
		public const int OBJ_TYPE_BOTTOM_INFO_WINDO_2 = 4;
		public const int OBJ_TYPE_FISHING_ITEM_LURE = 5;

		//羊(執事)の話の種類
		public const int HITUJI_TALK_TYPE_OTHERS = 0;
		public const int HITUJI_TALK_TYPE_SELECT_PLACE = 1;
		public const int HITUJI_TALK_TYPE_USE_CARD = 2;
		public const int HITUJI_TALK_TYPE_WORK = 3;
		public const int HITUJI_TALK_TYPE_CARD_BIRTH = 4;

		//作業者の仕事
		public const int WORKER_WORK_HAMMER = 0;

		// Frames an animation sprite is held when playAnime is given no speed.
		private const int ANIME_DEF_SPEED = 2;

		// Splash: frames of the COMMON_IMG_HARVEST_ICON cut (u, v), each 16 x 16, held 2 frames.
		private static readonly int[][] SPLASH_FRAME = new int[][] { new int[] { 0, 32 }, new int[] { 16, 32 }, new int[] { 32, 32 } };
		private const int SPLASH_W = 16;
		private const int SPLASH_H = 16;

		// Icon balloon: pixels it rises once its delay has run out.
		private const int MOVE_ICON_RISE = 20;

		// Steward window: height, pixels it slides per frame, frames a page stays after it is
		// typed out.
		private const int BOTTOM_WINDOW_H = 30;
		private const int BOTTOM_WINDOW_SLIDE = 5;
		private const int BOTTOM_WINDOW_PAGE_WAIT = 40;
		private const int BOTTOM_WINDOW_OPEN = 0;
		private const int BOTTOM_WINDOW_SHOW = 1;
		private const int BOTTOM_WINDOW_CLOSE = 2;

		// Fan icon: pixels above its bar it starts, 4096ths of a pixel it drops per frame.
		private const int FUN_ADD_START = 24;
		private const int FUN_ADD_SPEED = 2 * 4096;

		/// <summary>
		/// A drawing coordinate. It takes ints and doubles (a double is truncated) and reads as an
		/// int, so callers may both index and offset it by 15.0.
		/// </summary>
		public struct DrawPos
		{
			private int value_;

			public static implicit operator int(DrawPos p)
			{
				return p.value_;
			}

			public static implicit operator DrawPos(int v)
			{
				DrawPos p;
				p.value_ = v;
				return p;
			}

			public static implicit operator DrawPos(double v)
			{
				DrawPos p;
				p.value_ = (int)v;
				return p;
			}
		}

		/// <summary>
		/// Where and what is drawn: position x,y, the cut u,v,w,h of common image imageID, whether
		/// it is shown, and the animation number. Passes as a MySprite to MyCanvas.drawImage.
		/// </summary>
		public class DrawInfo
		{
			public DrawPos x;
			public DrawPos y;
			public int u;
			public int v;
			public int w;
			public int h;
			public int imageID;
			public bool drawFlag = true;
			public int animeState;

			public static implicit operator MySprite(DrawInfo d)
			{
				return new MySprite(d.imageID, d.x, d.y, d.u, d.v, d.w, d.h);
			}
		}

		public int objType;
		public DrawInfo drawInfo = new DrawInfo();
		public Counter animeCount = new Counter(ANIME_DEF_SPEED);
		// Animation the counter is running; another number restarts it.
		private int playingAnime_ = -1;

		//エサ投げ
		public int flyingCount;
		public bool splashFlag;

		//移動アイコン
		public int moveIconDelayFrame_;
		public int moveIconWaitTime;
		public int moveIconWaitCount;
		public int moveIconDivRate_ = 1;
		public bool moveIconDrawFlag;
		private int moveIconHeight_;

		//下のウィンドウ
		public MyString bottomWindowInfoMyStr;
		public int hitujiTalkType;
		private int bottomWindowState_ = BOTTOM_WINDOW_OPEN;
		private int bottomWindowOffset_ = BOTTOM_WINDOW_H;
		private int bottomWindowWait_;

		//ファン経験値
		public int funHumanType_;
		public int funHumanSex_;
		private bool funAddStart_;

		//作業者
		public Vector2D workerArrayPos = new Vector2D();
		public int workerWorkType;

		//釣り道具
		public int lureDiveLimit;
		public int rodThrowPow;
		public int reelRisePow;
		public int lineMaxTension;
		public int sonarRegistArea;

		public ObjectBase(int objType)
		{
			this.objType = objType;
		}

		////////////////////
		//アニメ
		////////////////////
		public bool playAnime(MySprite[][][] anime, int animeId)
		{
			return playAnime(anime, animeId, ANIME_DEF_SPEED, false);
		}

		/// <summary>
		/// One frame of animation animeId of anime, each sprite held speed frames. True on the frame
		/// the last sprite has been held out; a looping one then starts again, one that does not
		/// loop stays on its last sprite (the pass count keeps going up).
		/// </summary>
		public bool playAnime(MySprite[][][] anime, int animeId, int speed, bool loop)
		{
			if (playingAnime_ != animeId)
			{
				playingAnime_ = animeId;
				animeCount.reset();
			}
			drawInfo.animeState = animeId;
			animeCount.setInterval(speed);
			bool pass = animeCount.count();
			int frames = anime[animeId].Length;
			if (animeCount.getPassCount() < frames)
			{
				return false;
			}
			if (loop)
			{
				animeCount.resetPassCount();
				return true;
			}
			// Reports the end once, on the frame it is reached.
			return pass && animeCount.getPassCount() == frames;
		}

		public void drawAnime(Graphics g, Image[] img, MySprite[][] anime)
		{
			drawAnime(g, img, anime, drawInfo.x, drawInfo.y);
		}

		/// <summary>Draws the parts of the current sprite of anime at x,y.</summary>
		public void drawAnime(Graphics g, Image[] img, MySprite[][] anime, int x, int y)
		{
			int frame = animeCount.getPassCount();
			if (anime.Length <= frame)
			{
				frame = anime.Length - 1;
			}
			MyCanvas gc = MyCanvas.getInstance();
			for (int i = 0; i < anime[frame].Length; i++)
			{
				MySprite sp = anime[frame][i];
				gc.drawImage(g, img[sp.imageID], sp, x, y);
			}
		}

		////////////////////
		//水しぶき
		////////////////////
		/// <summary>A splash on the water surface (y 0) centred on x, given in 4096ths of a pixel.</summary>
		public void initSplash(int x)
		{
			objType = OBJ_TYPE_SPLASH;
			drawInfo.imageID = AppData.COMMON_IMG_HARVEST_ICON;
			drawInfo.w = SPLASH_W;
			drawInfo.h = SPLASH_H;
			drawInfo.x = x / 4096 - SPLASH_W / 2;
			drawInfo.y = -SPLASH_H;
			drawInfo.drawFlag = true;
			animeCount.reset();
			animeCount.setInterval(2);
			drawInfo.u = SPLASH_FRAME[0][0];
			drawInfo.v = SPLASH_FRAME[0][1];
		}

		/// <summary>One frame of the splash. True when its last frame has been shown.</summary>
		public bool splashPro()
		{
			animeCount.count();
			int frame = animeCount.getPassCount();
			if (SPLASH_FRAME.Length <= frame)
			{
				drawInfo.drawFlag = false;
				return true;
			}
			drawInfo.u = SPLASH_FRAME[frame][0];
			drawInfo.v = SPLASH_FRAME[frame][1];
			return false;
		}

		////////////////////
		//移動アイコン
		////////////////////
		/// <summary>
		/// One frame of an icon balloon: it waits moveIconDelayFrame_ frames, rises MOVE_ICON_RISE
		/// pixels (each frame 1/moveIconDivRate_ of the way left, at least 1), then bobs for
		/// moveIconWaitTime frames. True when that is over.
		/// </summary>
		public bool moveIconPro()
		{
			if (0 < moveIconDelayFrame_)
			{
				moveIconDelayFrame_--;
				return false;
			}
			if (moveIconHeight_ < MOVE_ICON_RISE)
			{
				int step = (MOVE_ICON_RISE - moveIconHeight_) / (moveIconDivRate_ <= 0 ? 1 : moveIconDivRate_);
				if (step < 1)
				{
					step = 1;
				}
				moveIconHeight_ += step;
				return false;
			}
			moveIconWaitCount++;
			return moveIconWaitTime <= moveIconWaitCount;
		}

		/// <summary>The icon's y now, plus add.</summary>
		public int getMoveIconHeight(int add)
		{
			return drawInfo.y - moveIconHeight_ + add;
		}

		/// <summary>Draws the icon's cut of its common image where it has risen to.</summary>
		public void drawIcon(Graphics g)
		{
			if (!moveIconDrawFlag)
			{
				return;
			}
			AppData ap = AppData.getInstance();
			MyCanvas.getInstance().drawImage(g, ap.getCommonImg(drawInfo.imageID), drawInfo.x, getMoveIconHeight(0), drawInfo.u, drawInfo.v, drawInfo.w, drawInfo.h);
		}

		////////////////////
		//下のウィンドウ(羊のお話)
		////////////////////
		/// <summary>
		/// One frame of the steward's window: it slides up, types its text a page at a time (each
		/// page stays BOTTOM_WINDOW_PAGE_WAIT frames once typed), then slides down. True when it has
		/// gone.
		/// </summary>
		public bool proBottomWindow()
		{
			if (bottomWindowState_ == BOTTOM_WINDOW_OPEN)
			{
				bottomWindowOffset_ -= BOTTOM_WINDOW_SLIDE;
				if (bottomWindowOffset_ <= 0)
				{
					bottomWindowOffset_ = 0;
					bottomWindowState_ = BOTTOM_WINDOW_SHOW;
				}
			}
			else if (bottomWindowState_ == BOTTOM_WINDOW_SHOW)
			{
				bool next = BOTTOM_WINDOW_PAGE_WAIT <= bottomWindowWait_;
				bool end = bottomWindowInfoMyStr == null || bottomWindowInfoMyStr.process(true, false, next);
				if (end && next)
				{
					bottomWindowState_ = BOTTOM_WINDOW_CLOSE;
				}
				bottomWindowWait_ = next ? 0 : bottomWindowWait_ + 1;
			}
			else
			{
				bottomWindowOffset_ += BOTTOM_WINDOW_SLIDE;
				if (BOTTOM_WINDOW_H <= bottomWindowOffset_)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Draws the window with its lower edge at bottomY, slid down by what is hidden.</summary>
		public void drawBottomWindow(Graphics g, int bottomY)
		{
			MyCanvas gc = MyCanvas.getInstance();
			int y = bottomY - BOTTOM_WINDOW_H + bottomWindowOffset_;
			gc.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
			gc.fillRect(g, 0, y, 240, BOTTOM_WINDOW_H);
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			gc.fillRect(g, 1, y + 1, 238, BOTTOM_WINDOW_H - 2);
			if (bottomWindowInfoMyStr != null)
			{
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				bottomWindowInfoMyStr.drawString(g, 8, y + 8);
			}
		}

		////////////////////
		//ファン経験値
		////////////////////
		/// <summary>
		/// One frame of a fan icon flying to its bar in the fan list (the man's or the woman's row
		/// of funHumanType_'s column). On arrival it adds one point to that fan experience and is
		/// done (true).
		/// </summary>
		public bool funAddProcess(FieldMapManager mapMana)
		{
			GameView view = GameView.getInstance();
			int tx = (18 + 59 * funHumanType_) * 4096;
			int ty = (view.getGameHeight() - view.getSideSoftHeight() - 33 + 4 + 6 * funHumanSex_) * 4096;
			if (!funAddStart_)
			{
				// Starts FUN_ADD_START pixels above its bar.
				funAddStart_ = true;
				drawInfo.x = tx;
				drawInfo.y = ty - FUN_ADD_START * 4096;
			}
			int dy = ty - drawInfo.y;
			if (dy <= FUN_ADD_SPEED)
			{
				mapMana.funExpList[funHumanType_][funHumanSex_]++;
				return true;
			}
			drawInfo.y = drawInfo.y + FUN_ADD_SPEED;
			return false;
		}

		/// <summary>Draws the fan icon (a man's or a woman's heart) where it has flown to.</summary>
		public void drawFunAddNum(Graphics g)
		{
			AppData ap = AppData.getInstance();
			MyCanvas.getInstance().drawImage(g, ap.getCommonImg(AppData.COMMON_IMG_FUN_LIST), drawInfo.x / 4096, drawInfo.y / 4096, 76 + 8 * funHumanSex_, 15, 8, 8);
		}

		////////////////////
		//作業者
		////////////////////
		/// <summary>
		/// One step of a worker on the tile at workerArrayPos: it plays its work animation. True
		/// when the tile has no work left for it (no job, or the job's time is used up).
		/// </summary>
		public bool workerProcess(FieldMapManager mapMana)
		{
			setWorkerPos();
			playAnime(AppData.workerAnime, workerWorkType, 3, true);
			MapChip2 chip = mapMana.getMapChip(workerArrayPos.x, workerArrayPos.y);
			if (chip == null || chip.workFocus == AppData.ERR_NUM)
			{
				return true;
			}
			return AppData.getInstance().workList[chip.workFocus].workTime / 10 <= chip.workTime / FieldMapManager.TimeDayWidth;
		}

		// The worker stands a little in from its tile's corner; drawInfo is in 4096ths of a pixel,
		// as the map sorts it.
		private void setWorkerPos()
		{
			int x = workerArrayPos.x * MapChip2.STEP_X - workerArrayPos.y * MapChip2.STEP_X + MapChip2.CHIP_SIZE_W / 2 - 8;
			int y = workerArrayPos.y * MapChip2.STEP_Y + workerArrayPos.x * MapChip2.STEP_Y;
			drawInfo.x = x * 4096;
			drawInfo.y = y * 4096;
		}

		/// <summary>Draws the worker's work animation on its tile.</summary>
		public void drawWoker(Graphics g)
		{
			setWorkerPos();
			drawAnime(g, AppData.getInstance().getCommonImg(), AppData.workerAnime[workerWorkType], drawInfo.x / 4096, drawInfo.y / 4096);
		}
	}
}
