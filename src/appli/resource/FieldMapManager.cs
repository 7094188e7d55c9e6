/*
 * Holds the state of a field map built on a grid of MapChip2 cells: the people, vehicle and worker
 * lists, spawn timers, camera and touch state, and a set of integer step counters for the menu
 * modes that run over the map (work, card use, chip selection, fish change, hotel, office, food
 * and tour). The public constructor takes the chip grid and allocates the fixed-size tables. init
 * must then be called before use: it resets every chip, sets up the camera through initCamera,
 * clears the counters and records the current year, month and week. The select_ property sends
 * menu focus reads and writes to the field of whichever mode is active.
 */
using appli.obj;
using appli.script;
using appli.surface;
using appli.objectBase;
using System.Collections.Generic;
using mySystem.lib.geom;
using mySystem.lib.counter;
using mySystem.ui;

namespace appli.resource
{
    public partial class FieldMapManager
    {
        /// <summary>
        /// Object kind codes 0 to 3, one for each kind of drawable map object.
        /// </summary>
        private const int OBJ_TYPE_HUMAN = 0;
        private const int OBJ_TYPE_MAPCHIP = 1;
        private const int OBJ_TYPE_VEHICLE = 2;
        private const int OBJ_TYPE_WORKER = 3;

        /// <summary>
        /// Base time width used to set the first bus and train spawn delays in init.
        /// </summary>
        public static readonly int TimeDayWidth = 210;

        /// <summary>
        /// Chip grid indexed as mapData[row][column]; init and initCamera walk it with j as the row
        /// and i as the column.
        /// </summary>
        public MapChip2[][] mapData;

        public List<object> trains_;

        public List<object> humans_;

        //次の観光バスを出現させる時間
        public int carNowCount_;
        /// <summary>
        /// init sets this to 250 and sets carNowCount_ to 0.
        /// </summary>
        public int carNextCount_;

        //次の観光列車を出現させる時間
        public int trainNowCount_;
        /// <summary>
        /// init sets this to three times carNextCount_, which is 750.
        /// </summary>
        public int trainNextCount_;

        /// <summary>
        /// Row indices 0 to 3 into funList_ and funExpList; HUMAN_TYPE_ALL_NUM gives the row count
        /// of both arrays.
        /// </summary>
        public static readonly int HUMAN_TYPE_NEAR = 0;
        public static readonly int HUMAN_TYPE_CAR = 1;
        public static readonly int HUMAN_TYPE_CITY = 2;
        public static readonly int HUMAN_TYPE_FOREIGN = 3;
        public static readonly int HUMAN_TYPE_ALL_NUM = 4;

        /// <summary>
        /// Four index values, 0 to 3, which match the four slots of each funExpList row.
        /// </summary>
        public static readonly int MAN_EXP = 0;
        public static readonly int WOMAN_EXP = 1;
        public static readonly int MAN_LV = 2;
        public static readonly int WOMAN_LV = 3;

        //全体の平均ポイント計算
        private static readonly int PARAM_NATURE = 0;
        /// <summary>
        /// Indices into mapNowParam_ and mapMaxParam_, which both have three slots.
        /// </summary>
        private static readonly int PARAM_SIGHTSEEING = 1;
        private static readonly int PARAM_POPULAR = 2;
        /// <summary>
        /// Points added to each of the three maxima for every chip that is not a road.
        /// </summary>
        public static readonly int MAX_PARAM = 200;


        public int[] vehicleMana_;

        public ParadeList paradeList;


        /// <summary>
        /// Slot indices 0 to 6 for a tour entry; TOUR_INFO_ALL_NUM is the slot count.
        /// </summary>
        public static readonly int TOUR_INFO_ID = 0;
        public static readonly int TOUR_INFO_POS_X = 1;
        public static readonly int TOUR_INFO_POS_Y = 2;
        public static readonly int TOUR_INFO_PRICE = 3;
        public static readonly int TOUR_PANEL_ID = 4;
        public static readonly int TOUR_OPEN_TIME = 5;
        public static readonly int TOUR_INFO_GUEST = 6;

        public static readonly int TOUR_INFO_ALL_NUM = 7;

        /// <summary>
        /// Large negative sentinels for the tour details step, chosen far from any ordinary step
        /// value; the step starts at IN_PROCESS_INIT.
        /// </summary>
        private static readonly int IN_PROCESS_INIT = -999999999;
        private static readonly int IN_PROCESS_RUN = -888888888;
        private static readonly int IN_PROCESS_END = -777777777;
        private int proTourDetailsExeNum_ = IN_PROCESS_INIT;

        public FishAreaManager fishArea_;

        public static readonly int VIEW_X = 0;
        /// <summary>
        /// Top offset of the map view; VIEW_H is worked out from it as 240 - 21 = 219.
        /// </summary>
        public static readonly int VIEW_Y = 21;
        /// <summary>
        /// Static and writable, but MAP_VIEW_AREA_W copies its value once when the type is
        /// initialized, so a later write here does not reach that copy.
        /// </summary>
        public static int VIEW_W = 240;
        public static int VIEW_H = 240 - VIEW_Y;

        private static readonly int CURSOR_HIDE_WAIT = 40;

        private int cursorHideWait_;


        //ピンチ時のズーム
        public static readonly int PINCH_SACLE_PADDING = 40;
        /// <summary>
        /// Both are percentages; init sets scale_ to 100 and pinchScaleValue_ to 100 + 40 / 2 =
        /// 120.
        /// </summary>
        public int scale_;
        public int pinchScaleValue_;

        public bool isBuildTrack_;
        public int buildDownX_;
        public int buildDownY_;
        public bool buildLock_;
        public int touchBuildDragFrame_;
        public bool touchSkip_;
        public bool touchCursorRevision_;

        /// <summary>
        /// One row per human type. funList_ rows are two-slot pairs and funExpList rows are
        /// four-slot; the constructor allocates the rows and init refills funList_.
        /// </summary>
        public int[][] funList_ = new int[HUMAN_TYPE_ALL_NUM][];
        public int[][] funExpList = new int[HUMAN_TYPE_ALL_NUM][];

        public List<object> funAddList_ = new List<object>();
        public List<object> funExpAddNum = new List<object>();

        private GameView view_;

        /// <summary>
        /// Both singletons are fetched when the instance fields are initialized, so they must exist
        /// before this class is constructed.
        /// </summary>
        private MyCanvas gc_ = MyCanvas.getInstance();
        private AppData ap_ = AppData.getInstance();

        public Vector2D arrayPos_ = new Vector2D();

        public List<object> moveIcon = new List<object>();

        private Vector2D panleCamera_ = new Vector2D();
        private Vector2D panelCameraPos_ = new Vector2D();
        private Vector2D curCamera_ = new Vector2D();
        private Vector2D curCameraPos_ = new Vector2D();

        private List<object> smokeEffect_ = new List<object>();
        private List<object> moveBalloon_ = new List<object>();
        private Vector2D curDrawPos_ = new Vector2D();

        public List<object> workers_ = new List<object>();

        /// <summary>
        /// Three-slot totals indexed by the PARAM_ constants.
        /// </summary>
        private int[] mapNowParam_ = new int[3];
        private int[] mapMaxParam_ = new int[3];

        public List<object> tourList = new List<object>();
        public int[] eventParadeList = new int[10];
        /// <summary>
        /// 10 by 10 by 7 table of Human references; the constructor allocates every level, so the
        /// slots start null.
        /// </summary>
        public Human[][][] stayTable_ = new Human[10][][];
        /// <summary>
        /// These start at AppData.ERR_NUM until a real value is recorded; init overwrites the year,
        /// month and week values.
        /// </summary>
        private int oldYear_ = AppData.ERR_NUM;
        private int oldMonth_ = AppData.ERR_NUM;
        private int oldWeek_ = AppData.ERR_NUM;
        private int old2Week_;
        private int oldExeNum_ = AppData.ERR_NUM;

        public bool updataFishingArea;
        private int getTitlefocus_;
        private bool paradeBGMFlag_;
        private int angle_;
        private int cursorInvisibleCount_;
        private int ZsortCount_;
        private int maxSortNum_;

        public int proExeNum_ = 0;
        public static readonly int PRO_MAP_SELECT = 0;
        public static readonly int PRO_MENU_MODE = 1;
        public static readonly int PRO_RIVER_WITH_FISH = 2;
        public static readonly int PRO_SELECT_MAP_CHIP = 3;
        public static readonly int PRO_SAVE = 4;
        public static readonly int PRO_USE_CARD_MODE = 5;
        public static readonly int PRO_TOUR_DELETE_CHECK = 6;
        public static readonly int PRO_WORK_END = 7;
        public static readonly int PRO_FUN_ADD = 8;
        public static readonly int PRO_GET_TITLE = 9;
        public static readonly int PRO_GET_SERVICE = 10;
        public static readonly int PRO_FIND_NEW_FISH = 11;
        public static readonly int PRO_FINE_NEW_TITLE = 12;
        public static readonly int PRO_WORK_SELECT = 13;
        public static readonly int PRO_SHOW_INFO_OFFICE = 14;
        public static readonly int PRO_CREATE_TOUR = 15;
        public static readonly int PRO_FIND_NEW_TOUR = 16;
        public static readonly int PRO_FISHING = 17;
        public static readonly int PRO_RESEARCH_END = 18;
        public static readonly int GO_TO_THIS = 0;



        /// <summary>
        /// Column indices for each ZSrotList row; GOBJP_END, which is 4, is the row width.
        /// </summary>
        private static readonly int GOBJP_TYPE = 0;
        private static readonly int GOBJP_ID = 1;
        private static readonly int GOBJP_POS_Y = 2;
        private static readonly int GOBJP_ANGLE = 3;
        private static readonly int GOBJP_END = 4;

        /// <summary>
        /// 200 rows, each allocated by the constructor with GOBJP_END ints, so the table can hold
        /// at most 200 entries.
        /// </summary>
        private int[][] ZSrotList = new int[200][];

        private static readonly int WORK_END_PRO_INIT = 0;
        private static readonly int WORK_END_PRO_ANIME = 1;
        private static readonly int WORK_END_PRO_SELECT = 2;
        private static readonly int WORK_END_PRO_LV_UP_PAGE_1 = 3;
        private static readonly int WORK_END_PRO_LV_UP_PAGE_2 = 4;
        private static readonly int WORK_END_PRO_END = 5;

        /// <summary>
        /// Step counter for the work-end sequence, from WORK_END_PRO_INIT through WORK_END_PRO_END.
        /// </summary>
        private int workEndExeNum_ = WORK_END_PRO_INIT;
        private Vector2D workEndArrayPos_ = new Vector2D();
        private int[] workEndAnimeCount_;
        //レベルアップの点滅用
        private int workLvAnimeCount_;
        private Counter workLvAnimeBlinkCount_ = new Counter(6);
        private Counter workLvAnimeBlink_ = new Counter(12);
        private bool workEndLvUpCheck;
        //ブロックがレベルアップしない時の各ブロックの位置
        private int workEndChipFocus_;
        //声をかける職人
        private ObjectBase workerHappy_;

        private int[] workEndAddPoint_;
        private int[] workEndOrgPoint_;
        private int workEndNewOpenWork_;
        private int workEndNewHarvest_;
        private int workEndConnectAddFlag_;
        private int workEndNotUpFlag_;
        private int workEndConnectAddRatio_;
        private int workEndBigBonusType;
        private int workEndLvUpWorkPoint_;
        private int workEndLvUpFoodPoint_;

        private int proTourDetailsFocus_ = AppData.NO;
        private bool tourDrawFlash_;

        /// <summary>
        /// USE_CARD_INIT is declared lower down, but static readonly fields are set before any
        /// instance initializer runs, so this reads 0.
        /// </summary>
        private int useCardExeNum_ = USE_CARD_INIT;
        private int useCardOldExeNum_ = AppData.ERR_NUM;
        private Counter useCardBlinkCount_ = new Counter(5);

        private static readonly int USE_CARD_INIT = 0;
        private static readonly int USE_CARD_SELECT = 1;
        private static readonly int USE_CARD_CONNECT_PANEL = 2;
        private static readonly int USE_CARD_NEAR_PANEL = 3;
        private static readonly int USE_CARD_CARD_DROP = 4;
        private static readonly int USE_CARD_EFFECT_BALLOON = 5;
        private static readonly int USE_CARD_DIALOG = 6;
        private static readonly int USE_CARD_END = 7;

        private static readonly int USE_CARD_DROP_WAIT = 50;

        private int useCardAnimeCount_;
        private int useCardDropCount_;
        private Vector2D useCardNearPos_;
        private Vector2D useCardArrayPos_;
        private Vector2D useCardConnectPos_;
        private ObjectBase cardEffect_;
        private bool cardChangeCheck_;
        private List<object> cardEffectList_;
        private List<object> cardEffectBalloon_;

        //スイッチ用
        public static readonly int CARD_CHANGE_TYPE_NONE = 0;
        /// <summary>
        /// Each value is one more than the last, which gives 0 to 3.
        /// </summary>
        public static readonly int CARD_CHANGE_TYPE_ADD = CARD_CHANGE_TYPE_NONE + 1;
        public static readonly int CARD_CHANGE_TYPE_CONNECT = CARD_CHANGE_TYPE_ADD + 1;
        public static readonly int CARD_CHANGE_TYPE_CONNECT_WATER = CARD_CHANGE_TYPE_CONNECT + 1;

        public int cardChangeType_ = CARD_CHANGE_TYPE_NONE;
        /// <summary>
        /// Holds AppData.ERR_NUM until a card change records a value.
        /// </summary>
        public int cardChangeScrNum_ = AppData.ERR_NUM;

        private static readonly int WATER_CONNECT_TYPE_RIVER = 0;
        private static readonly int WATER_CONNECT_TYPE_BIG_RIVER = WATER_CONNECT_TYPE_RIVER + 1;
        private static readonly int WATER_CONNECT_TYPE_LAKE = WATER_CONNECT_TYPE_BIG_RIVER + 1;

        private static readonly int USE_CARD_RETURN_STATE_THIS = 0;
        private static readonly int USE_CARD_RETURN_STATE_RETURN = USE_CARD_RETURN_STATE_THIS + 1;
        private int useCardInfoOfficeNum_;

        private EventWindow useCardDialog;
        private int[] cardChangeList_;
        private int waterConnectNum_;
        private int waterConnectType_ = AppData.ERR_NUM;

        private int selectMapChipFocus_;
        public int selectMapChipExeNum_ = SELECT_MAP_CHIP_INIT;
        private int selectMapChipExeFocus_;
        public int[][] selectMapCommand_;
        /// <summary>
        /// Starts at -99, which differs from every SELECT_MAP_CHIP_ value, so the first comparison
        /// with the current step cannot match.
        /// </summary>
        private int selectMapChipOldExeNum_ = -99;
        private static readonly int SELECT_MAP_CHIP_INIT = 0;
        public static readonly int SELECT_MAP_CHIP_SELECT = 1;
        private static readonly int SELECT_MAP_CHIP_EXE = 2;
        private static readonly int SELECT_MAP_CHIP_ERR_DIALOG = 3;
        private static readonly int SELECT_MAP_CHIP_END = 8;
        private static readonly int SELECT_MAP_CHIP_RETURN_STATE_THIS = 0;
        private static readonly int SELECT_MAP_CHIP_RETURN_STATE_MAP = 1;
        private static readonly int SELECT_MAP_CHIP_RETURN_STATE_FISH_AREA = 3;

        private int fishChangeFocus_;
        private int fishChangeWorkFocus_;
        private int fishChangeExeNum_ = FISH_CHANGE_INIT;
        /// <summary>
        /// Six entries, one for each command value from COMMAND_GO_FISHING_AREA (0) to COMMAND_NONE
        /// (5); the COMMAND_NONE entry is empty.
        /// </summary>
        private static string[] selectMapCommandList_ = new string[] { "釣りに行く", "魚を変更", "料理変更", "エサをまく", "ｻｰﾋﾞｽ変更", string.Empty };
        private EventWindow selectMapChipDialog;
        private Vector2D selectPanelPos_;
        private MapChip2 selectPanel_;
        private int selectPanelConnectAddRatio_;
        /// <summary>
        /// Command codes 0 to 5 are kept in column 0 of each selectMapCommand_ row, and select_
        /// tests that column.
        /// </summary>
        private static readonly int COMMAND_GO_FISHING_AREA = 0;
        private static readonly int COMMAND_CHANGE_FISH = COMMAND_GO_FISHING_AREA + 1;
        private static readonly int COMMAND_CHANGE_SERVICE = COMMAND_CHANGE_FISH + 1;
        private static readonly int COMMAND_ADD_FOOD = COMMAND_CHANGE_SERVICE + 1;
        private static readonly int COMMAND_INFO_CHANGE_SERVICE = COMMAND_ADD_FOOD + 1;
        private static readonly int COMMAND_NONE = COMMAND_INFO_CHANGE_SERVICE + 1;
        private static readonly int FISH_CHANGE_INIT = 0;
        private static readonly int FISH_CHANGE_SELECT = 1;
        private static readonly int FISH_CHANGE_LIST_SELECT = 2;
        private static readonly int FISH_CHANGE_DIALOG = 3;
        private static readonly int FISH_CHANGE_END = 4;

        private List<object> fishPictureBook_;
        private int pictureBookFocus_;
        private int pictureBookPageFocus_;

        private int fishChangeSetMaxNum_;

        private int harvestChangeExeNum_ = HARVEST_CHANGE_INIT;
        private static readonly int HARVEST_CHANGE_INIT = 0;
        private static readonly int HARVEST_CHANGE_SELECT = 1;
        private static readonly int HARVEST_CHANGE_END = 2;

        private int hotelProExeNum_ = HOTEL_INIT;
        private static readonly int HOTEL_INIT = 0;
        private static readonly int HOTEL_SELECT = 1;
        private static readonly int HOTEL_LIST_SELECT = 2;
        private static readonly int HOTEL_DELETE_CHECK = 3;
        private static readonly int HOTEL_END = 4;

        private List<object> hotelSelectList_;
        private int hotelSelectFocus_ = 0;
        private int hotelFocus_;
        private int hotelPageFocus_;
        private static readonly string[] notDishStr = new string[] { "「料理」が1つもセットされていません。\\@「料理」が1つもセットされていないと、観光客がやってこなくなってしまいます。\\@ご注意ください。" };

        private int riverWithFishProExeNum_ = RIVER_WITH_FISH_INIT;
        private static readonly int RIVER_WITH_FISH_INIT = 0;
        private static readonly int RIVER_WITH_FISH_RUN = 1;
        private static readonly int RIVER_WITH_FISH_ERR = 2;
        private static readonly int RIVER_WITH_FISH_END = 3;

        private int addFoodExeNum_ = ADD_FOOD_INIT;
        private int addFoodFocus_ = 5;
        private int addFoodDicedeFocus_;
        private int addFoodEndCount_;
        private List<object> addFoods_;
        private List<object> addFoodSplash_;
        private int[] addFoodAddFish_;
        private int[] addFoodAddFishAnime_;
        private int addFoodWordFocus_;
        private int addFoodPollution_;
        private int addFoodEndFontAnime_;
        private bool addFoodSECheck_;
        private int addFoodNewFishBalloonCount_;

        //釣り人の集合予測の調整用
        private int[] addFoodAddOrgFishNum_;
        private bool addFoodAddFishCheck_;

        private static readonly int ADD_FOOD_INIT = 0;
        private static readonly int ADD_FOOD_SELECT = 1;
        private static readonly int ADD_FOOD_THROW_FOOD = 2;
        private static readonly int ADD_FOOD_THROW_END = 3;
        private static readonly int ADD_FOOD_RESULT = 4;
        private static readonly int ADD_FOOD_RESULT_END = 5;
        private static readonly int ADD_FOOD_ERR = 6;
        private static readonly int ADD_FOOD_END = 7;


        public int officeExeNum_ = OFFICE_INIT;
        private static readonly int OFFICE_INIT = 0;
        public static readonly int OFFICE_SELECT = 1;
        private static readonly int OFFICE_LIST_SELECT = 2;
        private static readonly int OFFICE_DELETE_CHECK = 3;
        private static readonly int OFFICE_END = 4;

        private int officeFocus_;
        private int officeChangeFocus_;
        private int officePageFocus_;

        private List<object> officeList_;
        private static readonly string[] notServiceStr = new string[] { "「サービス」が1つもセットされていません。\\@「サービス」が1つもセットされていないと、観光客がやってこなくなってしまいます。\\@ご注意ください。" };

        private Counter blink_ = new Counter(6);

        private Counter throwCount_ = new Counter(2);
        private readonly int flyingStartPos_x_ = -11;
        private readonly int flyingStartPos_y_ = -15;

        private bool flashDrawFlag_;

        private int cursorPressCnt_;
        private Vector2D miniWindowCamera_ = new Vector2D();
        private Vector2D defCamera_ = new Vector2D(122880, -307200);
        private int cursorType_ = -1;
        /// <summary>
        /// Starts with int.MaxValue in its first two arguments and int.MinValue in its last two;
        /// initCamera calls colMapBBox before it reads x, y, w and h.
        /// </summary>
        private Rect mapBBox = new Rect(int.MaxValue, int.MaxValue, int.MinValue, int.MinValue);
        private bool firstDrawFlag;

        private List<object> connectInfo_ = new List<object>();
        private List<object> drawWorker_ = new List<object>();
        private int ballonCount_;

        /// <summary>
        /// Eight steps that climb from 0 to 3 and fall back to 1, so stepping through it and
        /// wrapping gives a rise-and-fall pattern.
        /// </summary>
        private int[] balloonPosTable_ = { 0, 1, 2, 2, 3, 2, 2, 1 };

        public bool updateOffscreenMapFlag;

        /// <summary>
        /// Built from the canvas camera as it stands when this instance is constructed.
        /// </summary>
        private Vector2D oldCameraPos_ = new Vector2D(MyCanvas.getCamera());
        private int oldTime_ = AppData.ERR_NUM;
        private long oldMoney_ = AppData.ERR_NUM;
        private int oldFoodNum_ = AppData.ERR_NUM;
        private int oldWorkPoint_ = AppData.ERR_NUM;
        private int oldCardAllNum_ = AppData.ERR_NUM;
        private int oldHumanNum_ = AppData.ERR_NUM;
        private static int aa = 0;


        private int workSelectExeNum_ = WORK_SELECT_INIT;
        private int workProExeNum_ = WORK_INIT;
        private int workProPageFocus_;
        private int workProFocus_;
        private int[] workList_;

        private static readonly int WORK_SELECT_INIT = 0;
        private static readonly int WORK_SELECT_SELECT = WORK_SELECT_INIT + 1;
        private static readonly int WORK_SELECT_WINDOW = WORK_SELECT_INIT + 2;
        private static readonly int WORK_SELECT_END = WORK_SELECT_INIT + 3;

        private static readonly int WORK_INIT = 0;
        private static readonly int WORK_SELECT = WORK_INIT + 1;
        private static readonly int WORK_DIALOG = WORK_INIT + 2;
        private static readonly int WORK_END = WORK_INIT + 3;

        private int tourChangeExeNum_ = TOUR_CHANGE_INIT;
        private int tourChangeOldExeNum_ = AppData.ERR_NUM;
        private int tourSelectFocus_;
        private int[] tourSelectList_;

        private int tourOpenTimeFocus_;
        private int[] tourOpenTime_;
        private int tourFocus_;

        private static readonly int TOUR_CHANGE_INIT = 0;
        private static readonly int TOUR_CHANGE_SELECT_PANEL = TOUR_CHANGE_INIT + 1;
        private static readonly int TOUR_CHANGE_SELECT_PANEL_2 = TOUR_CHANGE_INIT + 2;
        private static readonly int TOUR_CHANGE_MONTH = TOUR_CHANGE_INIT + 3;
        private static readonly int TOUR_CHANGE_HARVEST_LIST = TOUR_CHANGE_INIT + 4;
        private static readonly int TOUR_CHANGE_ERR = TOUR_CHANGE_INIT + 5;
        private static readonly int TOUR_CHANGE_END = TOUR_CHANGE_INIT + 6;

        /// <summary>
        /// TOUR_NOT_ values are separate bits (1, 2, 4), so they can be OR-ed together; lacking
        /// food and money gives 5. TOUR_ALL_OK, 0, means no bit is set.
        /// </summary>
        public static readonly int TOUR_ALL_OK = 0;
        public static readonly int TOUR_NOT_FOOD = 1;
        public static readonly int TOUR_NOT_SHIZAI = 2;
        public static readonly int TOUR_NOT_MONEY = 4;

        private int[] getScaleRange_tmp = new int[2];
        /// <summary>
        /// Sends list-focus reads and writes to the field of the active mode. The branches are
        /// tested in order and the first match wins, so a new mode must be placed ahead of any
        /// broader test that would also match it.
        /// </summary>
        public int select_
        {
            set
            {
                // The work window is tested first, so while it is open it takes focus even if a
                // panel is also selected.
                if (workSelectExeNum_ == WORK_SELECT_WINDOW && workProExeNum_ == WORK_SELECT)
                {
                    workProFocus_ = value;
                }
                else if (selectPanel_ != null && selectPanel_.defType == MapChip2.DEF_TYPE_INFO_OFFICE
                        && officeExeNum_ == OFFICE_SELECT)
                {
                    officeFocus_ = value;
                }
                else if (selectPanel_ != null && selectPanel_.defType == MapChip2.DEF_TYPE_INFO_OFFICE
                        && officeExeNum_ == OFFICE_LIST_SELECT)
                {
                    officeChangeFocus_ = value;
                }
                else if (selectPanel_ != null && selectPanel_.defType == MapChip2.DEF_TYPE_HOTEL)
                {
                    // A selected hotel panel always ends in this branch; with no hotel step or
                    // dialog active, the write is dropped and the getter returns 0.
                    if (hotelProExeNum_ == HOTEL_SELECT)
                    {
                        hotelSelectFocus_ = value;
                    }
                    else if (hotelProExeNum_ == HOTEL_LIST_SELECT)
                    {
                        hotelFocus_ = value;
                    }
                    else if (selectMapChipDialog != null)
                    {
                        selectMapChipDialog.dialogFocus_ = value;
                    }
                }
                else if (selectMapChipDialog != null)
                {
                    selectMapChipDialog.dialogFocus_ = value;
                }
                else if (fishChangeExeNum_ == FISH_CHANGE_LIST_SELECT)
                {
                    pictureBookFocus_ = value;
                }
                else if (selectMapCommand_ != null && selectMapChipExeNum_ == SELECT_MAP_CHIP_SELECT)
                {
                    selectMapChipFocus_ = value;
                }
                else if (selectPanel_ != null && selectPanel_.defType == MapChip2.DEF_TYPE_FISHING_AREA)
                {
                    // In the fishing area the food result steps take no focus, so a write there is
                    // dropped; the fish change test indexes selectMapCommand_ by
                    // selectMapChipFocus_, which must be a valid row.
                    if (addFoodExeNum_ == ADD_FOOD_SELECT || addFoodExeNum_ == ADD_FOOD_THROW_END)
                    {
                        addFoodDicedeFocus_ = value;
                    }
                    else if (addFoodExeNum_ == ADD_FOOD_RESULT || addFoodExeNum_ == ADD_FOOD_RESULT_END)
                    {
                    }
                    else if ((selectMapCommand_ != null) && (selectMapCommand_[selectMapChipFocus_][0] == COMMAND_CHANGE_FISH &&
                            fishChangeExeNum_ == FISH_CHANGE_SELECT))
                    {
                        fishChangeFocus_ = value;
                    }
                }
                else if (tourChangeExeNum_ == TOUR_CHANGE_SELECT_PANEL_2
                        || tourChangeExeNum_ == TOUR_CHANGE_MONTH)
                {
                    tourFocus_ = value;
                }
                else if (proExeNum_ == PRO_TOUR_DELETE_CHECK)
                {
                    proTourDetailsFocus_ = value;
                }
            }
            get
            {
                // Only the getter checks the fishing history menu, so a write made in that state
                // goes to the first setter branch that matches instead.
                if (ap_.menuState == AppData.MENU_INFO_FISHING_HISTORY)
                {
                    return ap_.fishHistoryFocus_;
                }
                else if (workSelectExeNum_ == WORK_SELECT_WINDOW && workProExeNum_ == WORK_SELECT)
                {
                    return workProFocus_;
                }
                else if (selectPanel_ != null && selectPanel_.defType == MapChip2.DEF_TYPE_INFO_OFFICE
                        && officeExeNum_ == OFFICE_SELECT)
                {
                    return officeFocus_;
                }
                else if (selectPanel_ != null && selectPanel_.defType == MapChip2.DEF_TYPE_INFO_OFFICE
                        && officeExeNum_ == OFFICE_LIST_SELECT)
                {
                    return officeChangeFocus_;
                }
                else if (selectPanel_ != null && selectPanel_.defType == MapChip2.DEF_TYPE_HOTEL)
                {
                    if (hotelProExeNum_ == HOTEL_SELECT)
                    {
                        return hotelSelectFocus_;
                    }
                    else if (hotelProExeNum_ == HOTEL_LIST_SELECT)
                    {
                        return hotelFocus_;
                    }
                    else if (selectMapChipDialog != null)
                    {
                        return selectMapChipDialog.dialogFocus_;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else if (selectMapChipDialog != null)
                {
                    return selectMapChipDialog.dialogFocus_;
                }
                else if (fishChangeExeNum_ == FISH_CHANGE_LIST_SELECT)
                {
                    return pictureBookFocus_;
                }
                else if (selectMapCommand_ != null && selectMapChipExeNum_ == SELECT_MAP_CHIP_SELECT)
                {
                    return selectMapChipFocus_;
                }
                else if (selectMapChipExeNum_ == SELECT_MAP_CHIP_EXE && selectMapCommand_ != null)
                {
                    if (addFoodExeNum_ == ADD_FOOD_SELECT || addFoodExeNum_ == ADD_FOOD_THROW_END)
                    {
                        return addFoodDicedeFocus_;
                    }
                    else if (addFoodExeNum_ == ADD_FOOD_RESULT || addFoodExeNum_ == ADD_FOOD_RESULT_END)
                    {
                        return 0;

                    }
                    else if ((selectMapCommand_ != null) && (selectMapCommand_[selectMapChipFocus_][0] == COMMAND_CHANGE_FISH &&
                           fishChangeExeNum_ == FISH_CHANGE_SELECT))
                    {
                        return fishChangeFocus_;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else if (selectMapCommand_ != null && selectMapCommand_[0][0] != COMMAND_NONE)
                {
                    return selectMapChipFocus_;
                }
                else if (tourChangeExeNum_ == TOUR_CHANGE_SELECT_PANEL_2
                        || tourChangeExeNum_ == TOUR_CHANGE_MONTH)
                {
                    return tourFocus_;
                }
                else if (proExeNum_ == PRO_TOUR_DELETE_CHECK)
                {
                    return proTourDetailsFocus_;
                }
                // With no mode active, 0 is returned.
                return 0;
            }
        }
        /// <summary>
        /// Reads always give 0 and writes are ignored.
        /// </summary>
        private int scrollValue_
        {
            set
            {

            }
            get
            {
                return 0;
            }
        }

        protected bool touchDragCamera_ = false;
        protected bool touchBuildDrag_ = false;
        protected UnityEngine.Vector3 touchCameraSpeed_ = new UnityEngine.Vector3();
        protected UnityEngine.Vector3 touchCameraDecimal_ = new UnityEngine.Vector3();
        //抜けのカメラ補正の為に、オブジェクト間(タッチ間)補正関数を挟んで、呼出先で欠損する分を記録
        protected List<int[]> touchCameraPoint_ = new List<int[]>();

        // mapChips==nullでの呼出は避けたい。
        private FieldMapManager() : this(null)
        {
            // The chained constructor leaves mapData null, so init cannot run on this instance
            // until a grid is assigned; only view_ and scale_ are set here.
            view_ = GameView.getInstance();
            scale_ = 100;
        }

        /// <summary>
        /// Stores the grid as given and allocates the fixed tables. view_ and scale_ stay unset
        /// until init.
        /// </summary>
        public FieldMapManager(MapChip2[][] chips)
        {

            mapData = chips;

            // Gives all 200 rows of ZSrotList their four slots.
            for (int i = 0; i < ZSrotList.Length; i++)
            {
                ZSrotList[i] = new int[GOBJP_END];
            }

            //通路情報用
            for (int i = 0; i < stayTable_.Length; i++)
            {
                // Fills every level of stayTable_ with arrays, so later indexing within 10, 10 and
                // 7 needs no null checks.
                stayTable_[i] = new Human[10][];
                for (int j = 0; j < stayTable_[i].Length; j++)
                {
                    stayTable_[i][j] = new Human[7];
                }
            }


            //向上する設備数と拡張前の設備数
            //総数
            for (int i = 0; i < funList_.Length; i++)
            {
                // Each funList_ row gets two slots and each funExpList row four, with values
                // starting at 0.
                funList_[i] = new int[2];
            }

            //ポップアップ用
            for (int i = 0; i < funExpList.Length; i++)
            {
                funExpList[i] = new int[4];
            }
        }
        /// <summary>
        /// Needs mapData to be non-null with every row and chip filled in. Resets each chip first,
        /// then the counters and camera, the people lists, the fun counts, the parameter maxima,
        /// the spawn timers and the recorded date.
        /// </summary>
        public void init()
        {
            this.view_ = GameView.getInstance();

            this.scale_ = 100;
            // With a padding of 40 this gives 120.
            this.pinchScaleValue_ = 100 + PINCH_SACLE_PADDING / 2;


            // Chips are reset before initCamera and the road scan below read each chip's defType,
            // so those reads see the state after the reset.
            for (int j = 0; j < mapData.GetLength(0); j++)
            {
                for (int i = 0; i < mapData[j].GetLength(0); i++)
                {
                    // Each chip is reset with its own current chipType.
                    mapData[j][i].init(mapData[j][i].chipType);

                }
            }

            ZSrotListClear();


            initCamera();
            trains_ = new List<object>();

            humans_ = new List<object>();

            // All fun counts are cleared, and then only the near-resident row is set to 20 in both
            // slots.
            for (int i = 0; i < funList_.Length; i++)
            {
                funList_[i][0] = 0;
                funList_[i][1] = 0;
            }

            //近辺住民
            funList_[HUMAN_TYPE_NEAR][0] = 20;
            funList_[HUMAN_TYPE_NEAR][1] = 20;


            // Counts each chip whose defType is not a road. For example, 10 such chips raise each
            // of the three maxima by 10 * 200 = 2000; these sums are added to what the fields
            // already hold.
            for (int j = 0; j < mapData.GetLength(0); j++)
            {
                for (int i = 0; i < mapData[j].GetLength(0); i++)
                {
                    if (mapData[j][i].defType != MapChip2.DEF_TYPE_ROAD)
                    {
                        mapMaxParam_[PARAM_NATURE] += MAX_PARAM;
                        mapMaxParam_[PARAM_SIGHTSEEING] += MAX_PARAM;
                        mapMaxParam_[PARAM_POPULAR] += MAX_PARAM;
                    }
                }
            }


            mapNowParam_[PARAM_NATURE] = 0;
            mapNowParam_[PARAM_SIGHTSEEING] = 0;
            mapNowParam_[PARAM_POPULAR] = 0;

            this.carNowCount_ = 0;
            // Integer division runs left to right: 210 / 7 = 30, 30 * 25 = 750, 750 / 3 = 250.
            this.carNextCount_ = TimeDayWidth / 7 * 25 / 3;
            this.trainNowCount_ = 0;
            // 250 * 300 / 100 = 750, so the first train is due three times later than the first
            // bus.
            this.trainNextCount_ = carNextCount_ * 300 / 100;


            // Splits the day counter as if 4 days make a month and 48 make a year.
            int day = ap_.player.stateList[Player.STATE_DAY];

            // Worked example for day 53: year = 53 / 48 + 1 = 2.
            oldYear_ = day / 48 + 1;
            // Day 53 gives 53 / 4 = 13 whole months, minus 12 for the full year, plus 1, so month
            // = 2.
            oldMonth_ = (day / 4 - day / 48 * 12) + 1;
            // Day 53 gives 53 % 4 + 1 = 2, so this is week 2 of its month.
            oldWeek_ = day % 4 + 1;
        }

        /// <summary>
        /// Rebuilds the camera bounds from the map bounding box, centers both stored cameras on the
        /// info office chip, and then puts the cursor in its third type with normal mode.
        /// </summary>
        public void initCamera()
        {
            // Old limits are deleted first, so the bounding box computed next is not clipped by
            // bounds from an earlier map.
            MyCanvas.deleteCameraMinMaxArea();
            colMapBBox();
            int minX = mapBBox.x;

            // Lowers the top limit by the map view offset, which is VIEW_Y, 21.
            int minY = mapBBox.y - MAP_VIEW_AREA_Y;

            // The right limit stops two chip widths short of the box's right edge.
            int maxX = mapBBox.x + mapBBox.w - MapChip2.CHIP_SIZE_W * 2;

            int maxY = mapBBox.y + mapBBox.h;

            MyCanvas.setCameraMinMaxArea(minX, minY, maxX, maxY);

            // Every info office chip is visited in row-major order, so with several of them the
            // last one found wins; with none, arrayPos_ and the camera fields keep their earlier
            // values.
            for (int j = 0; j < mapData.GetLength(0); j++)
            {
                for (int i = 0; i < mapData[j].GetLength(0); i++)
                {
                    if (mapData[j][i].defType == MapChip2.DEF_TYPE_INFO_OFFICE)
                    {
                        arrayPos_.setPos(i, j);

                        // Isometric projection: column i moves right and down, and row j moves
                        // left and down. For example, i = 2 and j = 1 give x = STEP_X and y = 3 *
                        // STEP_Y.
                        int x = (i * MapChip2.STEP_X) - (j * MapChip2.STEP_X);
                        int y = (j * MapChip2.STEP_Y) + (i * MapChip2.STEP_Y);

                        // Shifts the point by one step on each axis and multiplies it by 4096
                        // before storing it as the draw position and the camera target.
                        curDrawPos_.setPos((x + MapChip2.STEP_X) * 4096, (y + MapChip2.STEP_Y) * 4096);
                        panelCameraPos_.setPos((x + MapChip2.STEP_X) * 4096, (y + MapChip2.STEP_Y) * 4096);

                        // Both the panel camera and the current camera are centered on the same
                        // target, so they start out equal.
                        MyCanvas.centerCamera(panleCamera_, panelCameraPos_,
                                MyCanvas.DISPLAY_AREA_WIDTH,
                                MyCanvas.DISPLAY_AREA_HEIGHT, 100, 1);

                        MyCanvas.centerCamera(curCamera_, panelCameraPos_,
                                MyCanvas.DISPLAY_AREA_WIDTH,
                                MyCanvas.DISPLAY_AREA_HEIGHT, 100, 1);
                    }
                }
            }
            cursorPro(CURSOR_TYPE_3, CURSOR_MODE_NORMAL);
        }

        private static readonly int CURSOR_TYPE_1 = 0;
        private static readonly int CURSOR_TYPE_2 = 1;
        private static readonly int CURSOR_TYPE_3 = 2;

        private static readonly int CURSOR_MODE_NORMAL = 0;
        private static readonly int CURSOR_MODE_GRIP = 1;

        public static readonly int MAP_VIEW_AREA_X = 0;
        /// <summary>
        /// Static readonly values are set in the order they are written, and VIEW_Y comes earlier
        /// in this file, so this takes the value 21.
        /// </summary>
        public static readonly int MAP_VIEW_AREA_Y = FieldMapManager.VIEW_Y;
        public static readonly int MAP_VIEW_AREA_W = FieldMapManager.VIEW_W;
        /// <summary>
        /// Writable, and set separately from VIEW_H (219) rather than worked out from it.
        /// </summary>
        public static int MAP_VIEW_AREA_H = 186;


    }

}
