namespace appli.resource
{
	using System;
	using appli.obj;
	using appli.objectBase;
	using appli.surface;
	using mySystem.lib.geom;
	using mySystem.ui;

	/// <summary>
	/// A fishing area seen from the side: the bank with the angler (fishPlayer_) on the left, the
	/// water to the right, its surface at y 0 (world pixels, drawn through a camera). It plays the
	/// fishing mini-game on the chip's stocked fish (process / draw), and FieldMapManager's feeding
	/// draws its scene (drawSideScrollMap, back and front of the water).
	/// The gear's skills come from Player.reflectionItemPow into player.itemLure_: the rod casts
	/// (rodThrowPow pixels past CAST_BASE), the lure sinks to lureDiveLimit pixels, the reel winds
	/// reelRisePow / 4 pixels a frame, and the line breaks above lineMaxTension (x 4096).
	/// </summary>
	public class FishAreaManager
	{
		public const int SIDE_SCROLL_DRAW_STATE_BACK = 0;
		public const int SIDE_SCROLL_DRAW_STATE_FRONT = 1;

		// 釣りの状態
		private const int FISHING_READY = 0;	// 投げる前
		private const int FISHING_CAST = 1;		// ルアーが飛んでいる
		private const int FISHING_WAIT = 2;		// 沈めて待つ / 巻く
		private const int FISHING_HIT = 3;		// 掛かった
		private const int FISHING_CATCH = 4;	// 釣れた
		private const int FISHING_LOST = 5;		// 逃げられた / 糸が切れた

		// 場面 (world pixels)
		private const int SHORE_X = -4;			// 岸の端, ここまで巻けば回収
		private const int AREA_END_X = 200;		// 水の右端, ここまで引かれると逃げられる
		private const int WATER_DEPTH = 80;
		private const int ROD_TIP_X = 2;
		private const int ROD_TIP_Y = -34;
		private const int CAST_BASE = 40;
		private const int CAST_FRAME = 20;
		// 1 フレームに食いつく確率 (1/1000 単位, 棲んでいる魚 1 匹あたり), 上限
		private const int BITE_RATE = 2;
		private const int BITE_RATE_MAX = 60;

		public ObjectBase fishPlayer_;

		private AppData ap_;
		private MyCanvas gc_;
		private string areaName_;
		private MapChip2 chip_;
		private ObjectBase lure_;
		private ObjectBase splash_;
		private Vector2D camera_ = new Vector2D();

		private int state_;
		private int frame_;
		// ルアーの位置 (x 4096), 投げた先
		private int lureX_;
		private int lureY_;
		private int castX_;
		private int tension_;
		// 掛かった魚: defFishData の添字, 大きさ(cm), 引く力
		private int hitFishId_;
		private int hitSize_;
		private int hitPow_;
		private string message_ = string.Empty;

		public FishAreaManager(string areaName)
		{
			ap_ = AppData.getInstance();
			gc_ = MyCanvas.getInstance();
			areaName_ = areaName;
		}

		public void init(MapChip2 chip)
		{
			chip_ = chip;
			fishPlayer_ = new ObjectBase(ObjectBase.OBJ_TYPE_PLAYER_CHAR);
			fishPlayer_.drawInfo.x = -26;
			fishPlayer_.drawInfo.y = -10;
			fishPlayer_.drawInfo.animeState = AppData.PLAYER_ANIME_ID_THROW_WAIT;
			ap_.player.reflectionItemPow();
			lure_ = ap_.player.itemLure_;
			state_ = FISHING_READY;
		}

		/// <summary>One frame of fishing; true when the player leaves (SOFT_2 while ready).</summary>
		public bool process()
		{
			frame_++;
			fishPlayer_.playAnime(AppData.fishManAnime, fishPlayer_.drawInfo.animeState, 5, true);
			if (splash_ != null && splash_.splashPro())
			{
				splash_ = null;
			}
			if (state_ == FISHING_READY)
			{
				gc_.setSoftLabel("", AppData.STRTBL[AppData.STR_MODORU]);
				if (gc_.checkKeyPulse(MyCanvas.KEY_SOFT_2))
				{
					gc_.setSoftLabel("", "");
					return true;
				}
				if (gc_.checkKeyPulse(MyCanvas.KEY_SELECT))
				{
					gc_.setSoftLabel("", "");
					castX_ = Math.Min(CAST_BASE + lure_.rodThrowPow, AREA_END_X - 10);
					frame_ = 0;
					state_ = FISHING_CAST;
				}
			}
			else if (state_ == FISHING_CAST)
			{
				// 竿先から投げた先へ山なりに飛ぶ
				int[] p = AppData.bezier(ROD_TIP_X * 4096, ROD_TIP_Y * 4096,
					(ROD_TIP_X + castX_) / 2 * 4096, -80 * 4096,
					castX_ * 4096, 0,
					frame_ * 4096 / CAST_FRAME, null);
				lureX_ = p[0];
				lureY_ = p[1];
				if (CAST_FRAME <= frame_)
				{
					lureX_ = castX_ * 4096;
					lureY_ = 0;
					splash_ = new ObjectBase(ObjectBase.OBJ_TYPE_SPLASH);
					splash_.initSplash(lureX_);
					state_ = FISHING_WAIT;
				}
			}
			else if (state_ == FISHING_WAIT)
			{
				// 沈む. 巻くと岸へ寄り, 浮いてくる
				if (gc_.checkKeyState(MyCanvas.KEY_SELECT))
				{
					lureX_ -= lure_.reelRisePow * 1024;
					lureY_ = Math.Max(lureY_ - 2048, 0);
				}
				else if (lureY_ < lure_.lureDiveLimit * 4096)
				{
					lureY_ = Math.Min(lureY_ + 2048, Math.Min(lure_.lureDiveLimit, WATER_DEPTH) * 4096);
				}
				if (lureX_ <= SHORE_X * 4096)
				{
					// 何も掛からずに回収
					state_ = FISHING_READY;
				}
				else if (0 < lureY_)
				{
					checkBite();
				}
			}
			else if (state_ == FISHING_HIT)
			{
				// 巻けば寄るが糸が張る. 緩めると糸は戻るが魚に引かれる
				if (gc_.checkKeyState(MyCanvas.KEY_SELECT))
				{
					lureX_ -= lure_.reelRisePow * 1024;
					lureY_ = Math.Max(lureY_ - 1024, 0);
					tension_ += hitPow_;
				}
				else
				{
					lureX_ += hitPow_ / 4;
					tension_ = Math.Max(tension_ - hitPow_ * 2, 0);
				}
				if (lure_.lineMaxTension < tension_)
				{
					message_ = "糸が切れた…";
					state_ = FISHING_LOST;
				}
				else if (AREA_END_X * 4096 <= lureX_)
				{
					message_ = "逃げられた…";
					state_ = FISHING_LOST;
				}
				else if (lureX_ <= SHORE_X * 4096)
				{
					catchFish();
					state_ = FISHING_CATCH;
				}
			}
			else if (state_ == FISHING_CATCH || state_ == FISHING_LOST)
			{
				if (gc_.checkKeyPulse(MyCanvas.KEY_SELECT))
				{
					state_ = FISHING_READY;
				}
			}
			return false;
		}

		/// <summary>
		/// A fish of the chip bites at random: each stocked fish, and each new fish waiting in
		/// addNewFishID, is as likely as another.
		/// </summary>
		private void checkBite()
		{
			int all = 0;
			for (int i = 0; i < chip_.setFishInfo.Count; i++)
			{
				all += ((int[])chip_.setFishInfo[i])[MapChip2.SET_FISH_INFO_FISH_NUM];
			}
			for (int i = 0; i < chip_.addNewFishID.Length; i++)
			{
				if (chip_.addNewFishID[i] != AppData.ERR_NUM)
				{
					all++;
				}
			}
			if (all <= 0 || Math.Min(all * BITE_RATE, BITE_RATE_MAX) <= gc_.getRandInt(1000))
			{
				return;
			}
			int pick = gc_.getRandInt(all);
			hitFishId_ = AppData.ERR_NUM;
			for (int i = 0; i < chip_.setFishInfo.Count && hitFishId_ == AppData.ERR_NUM; i++)
			{
				int[] info = (int[])chip_.setFishInfo[i];
				pick -= info[MapChip2.SET_FISH_INFO_FISH_NUM];
				if (pick < 0)
				{
					hitFishId_ = info[MapChip2.SET_FISH_INFO_FISH_ID];
				}
			}
			for (int i = 0; i < chip_.addNewFishID.Length && hitFishId_ == AppData.ERR_NUM; i++)
			{
				if (chip_.addNewFishID[i] != AppData.ERR_NUM && --pick < 0)
				{
					hitFishId_ = chip_.addNewFishID[i];
				}
			}
			// 大きさは最大の半分から最大まで. 大きいほど強く引く
			int max = ap_.defFishData[hitFishId_].fishState[Fish.STATE_SIZE];
			hitSize_ = max / 2 + gc_.getRandInt(max - max / 2 + 1);
			hitPow_ = hitSize_ * 4096 / 20 + 1024;
			tension_ = 0;
			splash_ = new ObjectBase(ObjectBase.OBJ_TYPE_SPLASH);
			splash_.initSplash(lureX_);
			state_ = FISHING_HIT;
		}

		/// <summary>Records the catch: fishing count, history (newest first) and picture book.</summary>
		private void catchFish()
		{
			Player player = ap_.player;
			Fish def = ap_.defFishData[hitFishId_];
			Fish fish = new Fish();
			fish.name = def.name;
			fish.sizeCategory = def.sizeCategory;
			fish.fishState[Fish.STATE_SIZE] = hitSize_;
			// 値段は大きさに比例
			fish.fishState[Fish.STATE_PRICE] = def.fishState[Fish.STATE_PRICE] * hitSize_ / Math.Max(def.fishState[Fish.STATE_SIZE], 1);
			fish.fishState[Fish.STATE_LIVING_AREA] = Math.Max(Array.IndexOf(MapChip2.getFishingAreaNameArray(), areaName_), 0);
			Array.Copy(player.fishHistory, 0, player.fishHistory, 1, player.fishHistory.Length - 1);
			player.fishHistory[0] = fish;

			int[] book = player.fishPictureBook[hitFishId_];
			if (book[Player.FISHING_NUM] == 0)
			{
				book[Player.FISHING_NEW_ICON] = AppData.YES;
			}
			book[Player.FISHING_NUM]++;
			book[Player.FISHING_MAX_SIZE] = Math.Max(book[Player.FISHING_MAX_SIZE], hitSize_);
			player.stateList[Player.STATE_FISHING_ALL_NUM]++;
			message_ = fish.name + " " + hitSize_ + "cm";
		}

		/// <summary>The whole fishing screen: the scene through its own camera, then the texts.</summary>
		public void draw(Graphics g)
		{
			GameView view = GameView.getInstance();
			camera_.setPos(-(40 * 4096), -((view.getGameHeight() / 2) * 4096));
			MyCanvas.setCamera(camera_);
			MyCanvas.useCamera();
			drawSideScrollMap(g, SIDE_SCROLL_DRAW_STATE_BACK);
			if (state_ != FISHING_READY && state_ != FISHING_LOST && state_ != FISHING_CATCH)
			{
				int x = lureX_ / 4096;
				int y = lureY_ / 4096;
				gc_.setColor(g, 255, 255, 255);
				gc_.drawLine(g, ROD_TIP_X, ROD_TIP_Y, x, y);
				if (state_ == FISHING_HIT)
				{
					gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_FISH_ICON), x - 8, y - 8, ap_.defFishData[hitFishId_].sizeCategory * 16, 0, 16, 16);
				}
				else
				{
					gc_.setColor(g, 230, 60, 40);
					gc_.fillRect(g, x - 1, y - 1, 3, 3);
				}
			}
			if (splash_ != null)
			{
				gc_.drawImage(g, ap_.getCommonImg(splash_.drawInfo.imageID), splash_.drawInfo, 0, 0);
			}
			drawSideScrollMap(g, SIDE_SCROLL_DRAW_STATE_FRONT);
			fishPlayer_.drawAnime(g, ap_.getCommonImg(), AppData.fishManAnime[fishPlayer_.drawInfo.animeState]);
			MyCanvas.unuseCamera();

			gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
			gc_.drawString(g, areaName_, view.getGameWidth() - 4, 16, MyCanvas.ANCHOR_RIGHT);
			if (state_ == FISHING_READY)
			{
				gc_.drawString(g, "決定で投げる", 4, 20);
			}
			else if (state_ == FISHING_WAIT)
			{
				gc_.drawString(g, "決定を押して巻く", 4, 20);
			}
			else if (state_ == FISHING_HIT)
			{
				// 糸の張り
				gc_.drawString(g, "掛かった!", 4, 20);
				gc_.drawRect(g, 4, 36, 102, 8);
				gc_.setColor(g, 230, 60, 40);
				gc_.fillRect(g, 5, 37, (int)((long)tension_ * 100 / Math.Max(lure_.lineMaxTension, 1)), 6);
			}
			else
			{
				gc_.drawString(g, message_, 4, 20);
			}
		}

		/// <summary>
		/// The scene in world pixels: BACK is the sky, the bank and the water behind what swims;
		/// FRONT the water's surface and the bank's edge over it.
		/// </summary>
		public void drawSideScrollMap(Graphics g, int drawState)
		{
			if (drawState == SIDE_SCROLL_DRAW_STATE_BACK)
			{
				gc_.setColor(g, 170, 215, 240);
				gc_.fillRect(g, -120, -160, 360, 160);
				gc_.setColor(g, 60, 120, 170);
				gc_.fillRect(g, SHORE_X, 0, 240 - SHORE_X, WATER_DEPTH);
				gc_.setColor(g, 120, 90, 50);
				gc_.fillRect(g, -120, -10, 120 + SHORE_X, WATER_DEPTH + 10);
			}
			else if (drawState == SIDE_SCROLL_DRAW_STATE_FRONT)
			{
				gc_.setColor(g, 200, 230, 250);
				gc_.drawLine(g, SHORE_X, 0, 240, 0);
				gc_.setColor(g, 80, 150, 60);
				gc_.fillRect(g, -120, -12, 120 + SHORE_X, 3);
			}
		}
	}
}
