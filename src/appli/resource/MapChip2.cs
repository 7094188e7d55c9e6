using System.Collections.Generic;
using mySystem.io;
using mySystem.lib.geom;
using mySystem.ui;

namespace appli.resource
{
	/// <summary>
	/// One tile of the park map (FieldMapManager.mapData[row][column]). chipType is the tile's
	/// image id in the map images (AppData.getMapImg) and also its panel kind: getEventType()
	/// indexes AppData.panelEventList with it. A tile keeps its own parameters (nature,
	/// sightseeing, popularity), the work under way, the fish set in a fishing area, the dishes
	/// of a hotel and the services of an info office.
	/// </summary>
	public class MapChip2
	{
		//---------------------------
		// 基本タイプ (getImgIDtoDefType)
		//---------------------------
		public const int DEF_TYPE_GROUND = 0;			// 土地 (パネル)
		public const int DEF_TYPE_ROAD = 1;			// 道路・線路・海 (パネルでない)
		public const int DEF_TYPE_FISHING_AREA = 2;	// 釣り場
		public const int DEF_TYPE_HOTEL = 3;			// 旅館
		public const int DEF_TYPE_INFO_OFFICE = 4;		// 案内所

		//---------------------------
		// 釣り場の種類. カードの fishingAreaType (0 で池 32, 4 で川 33) と
		// Fish.STATE_LIVING_AREA (getFishingAreaNameArray の添字) も同じ値.
		//---------------------------
		public const int FISHING_AREA_TYPE_POND = 0;
		public const int FISHING_AREA_TYPE_LAKE = 1;
		public const int FISHING_AREA_TYPE_LARGE_RIVER = 2;
		public const int FISHING_AREA_TYPE_VALLEY = 3;
		public const int FISHING_AREA_TYPE_RIVER = 4;
		public const int FISHING_AREA_TYPE_SEA = 5;
		private static readonly string[] fishingAreaNameArray_ = { "池", "湖", "大河", "渓流", "川", "海" };

		//---------------------------
		// 大きさ. 菱形のチップは STEP_X, STEP_Y ずつずらして並べる.
		// 絵は CHIP_SIZE_W x CHIP_SIZE_H で、中心 (CHIP_SIZE_W/2, CHIP_SIZE_H/2) がマスの中心.
		//---------------------------
		public const int CHIP_SIZE_W = 80;
		public const int CHIP_SIZE_H = 40;
		public const int STEP_X = 32;
		public const int STEP_Y = 16;

		// setFishInfo の1つ: {魚ID, 数}
		public const int SET_FISH_INFO_FISH_ID = 0;
		public const int SET_FISH_INFO_FISH_NUM = 1;
		/// <summary>Most fish of one kind in one fishing area.</summary>
		public const int FISH_MAX_NUM = 99;

		// 旅館 (18,19,20) に置ける料理の数
		public const int SET_HOTEL_LV_1_MAX = 3;
		public const int SET_HOTEL_LV_2_MAX = 4;
		public const int SET_HOTEL_LV_3_MAX = 5;

		// PanelData.HARVEST_TYPE_FOOD / HARVEST_TYPE_WORK と同じ値
		public const int HARVEST_TYPE_FOOD_POINT = 1;
		public const int HARVEST_TYPE_WORK_POINT = 2;

		/// <summary>One bob cycle of a balloon: balloon counts run 1 to BALLOON_COUNT while shown.</summary>
		public const int BALLOON_COUNT = 16;

		/// <summary>Most parade guests one tile takes.</summary>
		public const int TOUR_PARADE_MAX_NUM = 10;

		// unLockState: OFF で開放済み
		public const int UNLOCK_STATE_OFF = 0;

		// 停車場 (vehicleStopType)
		public const int VEHICLE_STOP_TYPE_NONE = 0;
		public const int VEHICLE_STOP_TYPE_CAR = 1;
		public const int VEHICLE_STOP_TYPE_TRAIN = 2;

		// 釣り場に入れられるカードと新しい魚の数
		private const int FISHING_AREA_CARD_MAX = 3;
		private const int NEW_FISH_MAX = 3;

		/// <summary>Frames of the opening effect; the tile opens at its end.</summary>
		private const int OPEN_EFFECT_TIME = 32;

		/// <summary>Chip types, one per map image 0..47.</summary>
		public const int CHIP_TYPE_NUM = 48;

		/// <summary>
		/// Image of each chip type: w x h, drawn with its bottom on the tile's bottom. Tiles higher
		/// than CHIP_SIZE_H (hotels, the info office, stations) go into the map's depth sort.
		/// </summary>
		public static readonly Rect[] drawInfo = createDrawInfo();

		/// <summary>
		/// Shapes that make a lake: connectPanel[0] is the 2x2 square of fishing tiles that
		/// becomes the lake tiles 44 (top left), 46 (top right), 45 (bottom left), 47 (bottom right).
		/// </summary>
		public static readonly int[][][] connectPanel = { new int[][] { new int[] { 1, 1 }, new int[] { 1, 1 } } };

		/// <summary>Map animation frame, counted by FieldMapManager.process.</summary>
		public static int animFrame_;

		//---------------------------
		// 状態
		//---------------------------
		public int chipType;
		public int defType;
		/// <summary>Panels with the same connectID that touch are one group; -1 is none.</summary>
		public int connectID = -1;
		public int unLockState = UNLOCK_STATE_OFF;
		/// <summary>Research bonus number that opens this tile (Research.BONUS_SCR_MAP_OK).</summary>
		public int unLockNum = -1;
		public int panelOpenEffectFlag = AppData.NO;
		private int openEffectCount_;

		/// <summary>Pixel position of the tile's image (top left) on the map.</summary>
		public Vector2D pos = new Vector2D();
		/// <summary>Column (x) and row (y) in FieldMapManager.mapData.</summary>
		public Vector2D Apos = new Vector2D();

		// パラメータ (0..999)
		public int defParamNature;
		public int defParamSightseeing;
		public int defPramaPopular;

		// 釣り場
		public int fishingAreaType = -1;
		public int fishingAreaParent = AppData.NO;
		public int fishingAreaLv;
		public List<object> setFishInfo = new List<object>();
		public int[] fishingAreaCardList;
		public int[] addNewFishID;

		// 旅館・案内所
		public List<object> setHotelInfo = new List<object>();
		public List<object> setInfoOffice = new List<object>();
		public int hotelComeGuest;
		public int infoOfficeGuest;

		// ツアー
		public int tourFlag = AppData.NO;
		public int tourFocus = AppData.ERR_NUM;
		public int tourStayNow = AppData.NO;
		public int tourParadeHumanList;
		public int presentFlag = AppData.NO;

		// 作業 (workFocus は ap_.workList の添字, ERR_NUM で作業なし)
		public int workFocus = AppData.ERR_NUM;
		public int workTime;
		public int workOldTime;
		public List<object> workers;

		/// <summary>Cards used on this tile, by card kind.</summary>
		public int[] cardAddInfo;

		// 表示
		public int newFishBalloonCount;
		public int cardBalloonCount;
		public bool connectDrawFlag;
		public bool searchFindFlag;
		public int connectCheckNum;

		/// <summary>Bus stop (24, 25) and station (26, 27) tiles stop their vehicles.</summary>
		public int vehicleStopType
		{
			get
			{
				if (chipType == 24 || chipType == 25)
				{
					return VEHICLE_STOP_TYPE_CAR;
				}
				if (chipType == 26 || chipType == 27)
				{
					return VEHICLE_STOP_TYPE_TRAIN;
				}
				return VEHICLE_STOP_TYPE_NONE;
			}
		}

		/// <summary>A tile of chipType at column x, row y.</summary>
		public MapChip2(int chipType, int x, int y)
		{
			Apos.setPos(x, y);
			// 菱形の並び: 列で右下へ、行で左下へ
			pos.setPos(x * STEP_X - y * STEP_X, y * STEP_Y + x * STEP_Y);
			fishingAreaCardList = new int[FISHING_AREA_CARD_MAX];
			addNewFishID = new int[NEW_FISH_MAX];
			for (int i = 0; i < fishingAreaCardList.Length; i++)
			{
				fishingAreaCardList[i] = AppData.ERR_NUM;
			}
			for (int i = 0; i < addNewFishID.Length; i++)
			{
				addNewFishID[i] = AppData.ERR_NUM;
			}
			setChipType(chipType);
		}

		private static Rect[] createDrawInfo()
		{
			Rect[] info = new Rect[CHIP_TYPE_NUM];
			for (int i = 0; i < info.Length; i++)
			{
				int h = CHIP_SIZE_H;
				// 旅館、案内所、駅は背が高い
				if ((18 <= i && i <= 21) || i == 26 || i == 27)
				{
					h = 64;
				}
				info[i] = new Rect(0, 0, CHIP_SIZE_W, h);
			}
			return info;
		}

		//---------------------------
		// 絵のIDからタイプを決める
		//---------------------------
		public static int getImgIDtoDefType(int imgID)
		{
			if (18 <= imgID && imgID <= 20)
			{
				return DEF_TYPE_HOTEL;
			}
			if (imgID == 21)
			{
				return DEF_TYPE_INFO_OFFICE;
			}
			// 道路 22,23 バス停 24,25 駅・線路 26..28 海 29..31
			if (22 <= imgID && imgID <= 31)
			{
				return DEF_TYPE_ROAD;
			}
			// 池 32 川 33..43 湖 44..47
			if (32 <= imgID && imgID <= 47)
			{
				return DEF_TYPE_FISHING_AREA;
			}
			return DEF_TYPE_GROUND;
		}

		// 絵のIDの釣り場の種類. 釣り場でなければ -1.
		private static int getImgIDtoFishingAreaType(int imgID)
		{
			if (imgID == 31)
			{
				return FISHING_AREA_TYPE_SEA;
			}
			if (imgID == 32)
			{
				return FISHING_AREA_TYPE_POND;
			}
			if (33 <= imgID && imgID <= 43)
			{
				return FISHING_AREA_TYPE_RIVER;
			}
			if (44 <= imgID && imgID <= 47)
			{
				return FISHING_AREA_TYPE_LAKE;
			}
			return -1;
		}

		/// <summary>
		/// Makes this tile the given chip type. Only what the type decides is reset (type, fishing
		/// area kind, the card counts); the tile's parameters, work, fish and guests stay.
		/// </summary>
		public void init(int chipType)
		{
			setChipType(chipType);
			if (cardAddInfo == null)
			{
				cardAddInfo = new int[AppData.getInstance().cardList.Length];
			}
			for (int i = 0; i < cardAddInfo.Length; i++)
			{
				cardAddInfo[i] = 0;
			}
			connectDrawFlag = false;
			connectCheckNum = 0;
		}

		// 作るときは AppData がまだできていないこともあるので、カードの数は init で決める
		private void setChipType(int chipType)
		{
			this.chipType = chipType;
			defType = getImgIDtoDefType(chipType);
			fishingAreaType = getImgIDtoFishingAreaType(chipType);
		}

		public int getEventType()
		{
			return chipType;
		}

		/// <summary>Level 0 .. PanelData.MAX_LV - 1, from the sum of the three parameters.</summary>
		public int getLv()
		{
			int lv = (defParamNature + defParamSightseeing + defPramaPopular) / 600;
			if (appli.script.PanelData.MAX_LV - 1 < lv)
			{
				lv = appli.script.PanelData.MAX_LV - 1;
			}
			return lv;
		}

		public int getChipHeight()
		{
			return drawInfo[chipType].h;
		}

		public static string[] getFishingAreaNameArray()
		{
			return fishingAreaNameArray_;
		}

		/// <summary>Name of this tile's fishing area; a tile of no kind counts as a pond.</summary>
		public string getFishingAreaName()
		{
			if (fishingAreaType < 0)
			{
				return fishingAreaNameArray_[FISHING_AREA_TYPE_POND];
			}
			return fishingAreaNameArray_[fishingAreaType];
		}

		//---------------------------
		// 毎時間の処理
		//---------------------------
		public void process(FieldMapManager mapMana)
		{
			// 作業中は作業時間をすすめる
			if (workFocus != AppData.ERR_NUM)
			{
				workOldTime = workTime;
				workTime++;
			}
			// 開放の演出がおわったら開放する
			if (panelOpenEffectFlag == AppData.YES)
			{
				openEffectCount_++;
				if (OPEN_EFFECT_TIME <= openEffectCount_)
				{
					openEffectCount_ = 0;
					panelOpenEffectFlag = AppData.NO;
					unLockState = UNLOCK_STATE_OFF;
					mapMana.updateOffscreenMapFlag = true;
				}
			}
		}

		//---------------------------
		// カードでの変化: このパネルに使われたカードが changeScript の数に達していれば changeAfter
		//---------------------------
		public int changeCheck(appli.script.ChangeList change)
		{
			if (change.changeType != appli.script.ChangeList.CHANGE_TYPE_CARD || change.changeTargetType != getEventType())
			{
				return AppData.ERR_NUM;
			}
			for (int i = 0; i < change.changeScript.Length; i++)
			{
				int[] scr = change.changeScript[i];
				if (cardAddInfo[scr[appli.script.ChangeList.EFFECT_TYPE]] < scr[appli.script.ChangeList.EFFECT_NUM])
				{
					return AppData.ERR_NUM;
				}
			}
			return change.changeAfter;
		}

		//---------------------------
		// 連結での変化: つながったパネル(自分以外)に changeScript の種類が数だけあれば changeAfter
		//---------------------------
		public static int connectCheck(List<object> connect, MapChip2 chip, appli.script.ChangeList change)
		{
			if (change.changeType != appli.script.ChangeList.CHANGE_TYPE_CONNECT || change.changeTargetType != chip.getEventType())
			{
				return AppData.ERR_NUM;
			}
			for (int i = 0; i < change.changeScript.Length; i++)
			{
				int[] scr = change.changeScript[i];
				int count = 0;
				for (int j = 0; j < connect.Count; j++)
				{
					MapChip2 other = (MapChip2)connect[j];
					if (other.connectCheckNum != chip.connectCheckNum && other.getEventType() == scr[appli.script.ChangeList.EFFECT_TYPE])
					{
						count++;
					}
				}
				if (count < scr[appli.script.ChangeList.EFFECT_NUM])
				{
					return AppData.ERR_NUM;
				}
			}
			return change.changeAfter;
		}

		//---------------------------
		// 描画 (マップ上, カメラ使用). angle: -1 は地面と一緒に, ANGLE_TOP は奥行き順で描く. 絵は同じ.
		//---------------------------
		public void draw(Graphics g, int angle)
		{
			if (0 < newFishBalloonCount)
			{
				newFishBalloonCount = newFishBalloonCount % BALLOON_COUNT + 1;
			}
			if (0 < cardBalloonCount)
			{
				cardBalloonCount = cardBalloonCount % BALLOON_COUNT + 1;
			}
			draw(g, pos.x, pos.y);
		}

		/// <summary>Draws the tile with its image's top left at x, y (tile top left).</summary>
		public void draw(Graphics g, int x, int y)
		{
			// まだ開放されていない土地は見えない (開放の演出からあらわれる)
			if (unLockState != UNLOCK_STATE_OFF && panelOpenEffectFlag != AppData.YES)
			{
				return;
			}
			Rect info = drawInfo[chipType];
			MyCanvas.getInstance().drawImage(g, AppData.getInstance().getMapImg(chipType), x + info.x, y + CHIP_SIZE_H - info.h + info.y, 0, 0, info.w, info.h);
		}

		/// <summary>Highlights the tile as part of the group under the cursor.</summary>
		public void connectDraw(Graphics g)
		{
			if (connectDrawFlag)
			{
				MyCanvas.getInstance().drawImage(g, AppData.getInstance().getCommonImg(AppData.COMMON_IMG_SELECT_PANEL), pos.x + 8, pos.y + 4, 128, 0, 64, 31);
			}
		}

		/// <summary>The opening effect: the tile blinks in while panelOpenEffectFlag is set.</summary>
		public void drawChangeEffect(Graphics g)
		{
			if (panelOpenEffectFlag == AppData.YES && (animFrame_ / 2) % 2 == 0)
			{
				MyCanvas.getInstance().drawImage(g, AppData.getInstance().getCommonImg(AppData.COMMON_IMG_SELECT_PANEL), pos.x + 8, pos.y + 4, 0, 0, 64, 31);
			}
		}

		//---------------------------
		// セーブ / ロード (FieldMapManager.save/load と同じ順)
		//---------------------------
		public void save(DataOutputStream output)
		{
			MyConnection.writeIntToSp(output, chipType);
			MyConnection.writeIntToSp(output, defType);
			MyConnection.writeIntToSp(output, connectID);
			MyConnection.writeIntToSp(output, unLockState);
			MyConnection.writeIntToSp(output, unLockNum);
			MyConnection.writeIntToSp(output, panelOpenEffectFlag);
			MyConnection.writeIntToSp(output, defParamNature);
			MyConnection.writeIntToSp(output, defParamSightseeing);
			MyConnection.writeIntToSp(output, defPramaPopular);
			MyConnection.writeIntToSp(output, fishingAreaType);
			MyConnection.writeIntToSp(output, fishingAreaParent);
			MyConnection.writeIntToSp(output, fishingAreaLv);
			writeList(output, setFishInfo);
			MyConnection.writeIntArrayToSp(output, fishingAreaCardList);
			MyConnection.writeIntArrayToSp(output, addNewFishID);
			writeList(output, setHotelInfo);
			writeList(output, setInfoOffice);
			MyConnection.writeIntToSp(output, hotelComeGuest);
			MyConnection.writeIntToSp(output, infoOfficeGuest);
			MyConnection.writeIntToSp(output, tourFlag);
			MyConnection.writeIntToSp(output, tourFocus);
			MyConnection.writeIntToSp(output, tourStayNow);
			MyConnection.writeIntToSp(output, tourParadeHumanList);
			MyConnection.writeIntToSp(output, presentFlag);
			MyConnection.writeIntToSp(output, workFocus);
			MyConnection.writeIntToSp(output, workTime);
			MyConnection.writeIntToSp(output, workOldTime);
			MyConnection.writeIntArrayToSp(output, cardAddInfo);
			MyConnection.writeIntToSp(output, newFishBalloonCount);
			MyConnection.writeIntToSp(output, cardBalloonCount);
		}

		/// <summary>Reads the tile at column x, row y written by save.</summary>
		public static MapChip2 load(DataInputStream input, int x, int y)
		{
			MapChip2 chip = new MapChip2(MyConnection.readIntFromSp(input), x, y);
			chip.defType = MyConnection.readIntFromSp(input);
			chip.connectID = MyConnection.readIntFromSp(input);
			chip.unLockState = MyConnection.readIntFromSp(input);
			chip.unLockNum = MyConnection.readIntFromSp(input);
			chip.panelOpenEffectFlag = MyConnection.readIntFromSp(input);
			chip.defParamNature = MyConnection.readIntFromSp(input);
			chip.defParamSightseeing = MyConnection.readIntFromSp(input);
			chip.defPramaPopular = MyConnection.readIntFromSp(input);
			chip.fishingAreaType = MyConnection.readIntFromSp(input);
			chip.fishingAreaParent = MyConnection.readIntFromSp(input);
			chip.fishingAreaLv = MyConnection.readIntFromSp(input);
			chip.setFishInfo = readList(input);
			chip.fishingAreaCardList = MyConnection.readIntArrayFromSp(input);
			chip.addNewFishID = MyConnection.readIntArrayFromSp(input);
			chip.setHotelInfo = readList(input);
			chip.setInfoOffice = readList(input);
			chip.hotelComeGuest = MyConnection.readIntFromSp(input);
			chip.infoOfficeGuest = MyConnection.readIntFromSp(input);
			chip.tourFlag = MyConnection.readIntFromSp(input);
			chip.tourFocus = MyConnection.readIntFromSp(input);
			chip.tourStayNow = MyConnection.readIntFromSp(input);
			chip.tourParadeHumanList = MyConnection.readIntFromSp(input);
			chip.presentFlag = MyConnection.readIntFromSp(input);
			chip.workFocus = MyConnection.readIntFromSp(input);
			chip.workTime = MyConnection.readIntFromSp(input);
			chip.workOldTime = MyConnection.readIntFromSp(input);
			chip.cardAddInfo = MyConnection.readIntArrayFromSp(input);
			chip.newFishBalloonCount = MyConnection.readIntFromSp(input);
			chip.cardBalloonCount = MyConnection.readIntFromSp(input);
			return chip;
		}

		// int[] のリスト: 数, 各配列
		private static void writeList(DataOutputStream output, List<object> list)
		{
			MyConnection.writeIntToSp(output, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				MyConnection.writeIntArrayToSp(output, (int[])list[i]);
			}
		}

		private static List<object> readList(DataInputStream input)
		{
			List<object> list = new List<object>();
			int n = MyConnection.readIntFromSp(input);
			for (int i = 0; i < n; i++)
			{
				list.Add(MyConnection.readIntArrayFromSp(input));
			}
			return list;
		}
	}
}
