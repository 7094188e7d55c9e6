/*
 * Holds the application's shared state as one partial class: debug and sound-test selections,
 * image arrays, managers for the player, field map and fishing areas, the loaded game tables, and
 * the menu, picture-book and fishing-record cursors. The fields are public or private instance
 * members, apart from a few statics, so other code reads and changes them directly through an
 * AppData instance. The private constructor does no work itself; all setup runs through _init.
 */
using System.Collections.Generic;
using mySystem.lib.graphics;
using mySystem.resource;
using mySystem.ui;
using appli.obj;
using appli.objectBase;
using appli.script;
using static NetRank;

// ==================================================
// [内容] 
//  リソースマネージャ.
// ==================================================

namespace appli.resource{
	public partial class AppData {
		// デバッグ関連.
		private int debugExeNum_ = DEBUG_PRO_INIT;
		/// <summary>
		/// One slot per debug switch, sized by DEBUG_FLAG_ALL_NUM; every slot starts false until
		/// code sets it.
		/// </summary>
		public bool[] debugFlag = new bool[DEBUG_FLAG_ALL_NUM];
		private static string[] debugList_;
		private int debugFocus_ = 0;
		public bool debugExeFishingScene = false;
		private MyString debugTestStr_;
		
		/// <summary>
		/// The two sound-test categories; soundBGMFocus_ and soundSEFocus_ keep separate cursors,
		/// so switching between BGM and SE keeps each position.
		/// </summary>
		private static string[] soundTestList = {"BGM", "SE"};
		private int soundBGMFocus_ = 0;
		private int soundSEFocus_ = 0;
		
		public int mapOpenMaxNum;
		public int mapOpenNum = 0;
		public int debugHarvestFocus_ = 0;
		/// <summary>
		/// Static, so its value is shared by every instance; -1 is the starting value rather than a
		/// valid count.
		/// </summary>
		private static int fingerSelectArrowCount_ = -1;
		
		// [*]ゲームで取得している配列.
		public string platform_;
		
		/// <summary>
		/// The image arrays are null until assigned, so code that indexes them must run after
		/// loading.
		/// </summary>
		public mySystem.ui.Image[] titleImgMana_;
		private mySystem.ui.Image[] mapImgMana_;
		private mySystem.ui.Image[] humanImgMana_;
		private mySystem.ui.Image[] vehicleImgMana_;
		private mySystem.ui.Image[] fishingAreaImgMana_;
		private mySystem.ui.Image[] fishImgMana_;
		public mySystem.ui.Image[] commonImgMana_;
		
		public mySystem.ui.Image[] resCom_;
		public mySystem.resource.SoundManager sndManager;
		public appli.obj.Player player;
		public FieldMapManager  fieldMapMana;
		public FishAreaManager fishAreaMana;
		
		public int[][] mapDataAllList;
		
		// 魚のデータ格納.
		public appli.obj.Fish[] defFishData;
		
		public int[] systemSettingInfo_;
		
		public string[] systemSettingString_;
		
		public string[] talkCoad;		// セリフ表示用すべてのデータ.
		public TalkData[] talkList;		// セリフ表示用
		public EvMsgData[] evMsgList;// イベント用メッセージ.
		public string[] manualList;		// 説明書用データ(読み込み用).
		public PanelData[] panelEventList;// 左下スタンダードパネルのデータ.
		public WorkList[] workList;		// エサづくりなどの作業ポイントのデータ.
		public CarList[] carList;		// 車両データ.
		public TitleList[] titleList;	// タイトルデータ.
		public CardList[] cardList;		// カード情報.
		public ChangeList[] changeList;	// カード交換データ.
		public HotelList[] hotelList;	// 宿屋データ.
		public FishSizeList[] sizeList;	// サイズ別称号データ.
		public HumanList[] humanList;	// キャラクター登録データ.
		public TourList[] tourList;		// ツアー登録データ.
		public ParadeList[] paradeList;	// お祭り登録データ.
		public InfoOffice[] officeList;	// 漁協詳細登録データ.
		public GuestEvent[] guestEvent;	// ゲストイベント登録データ. 
		public Research[] researchList;	// キャラクター研究データ登録データ.
		public Ranking[] fishRankList;	// ランキング用 漁師.
		public Ranking[] popularRankList;// 観光客.
		public Ranking[] natureRankList;// 自然.
		public string[] newsList;			// 新聞用.
		public string[] dialogList;		// ゲーム中流れるメッセージ.
		/// <summary>
		/// Three-level jagged array; each level may have a different length, so check every inner
		/// array's bounds separately.
		/// </summary>
		public int[][][] fixedEvent;		// [3].マップごとイベントデータ.
		public int[] endFixedEventCount;
		public bool debugModeFlag = false;
		/// <summary>
		/// Both lists hold plain object, so every element read back needs a cast to its real type.
		/// </summary>
		public List<object> fixedEventStock = new List<object>();
		public List<object> subEvent = new List<object>();
		
		//オブジェクト用.
		private int systemMenuExeNum_;
		public int inProFocus_ = 0;
		private int loopCounter_ = 0;
		public MyString manualText_;
		public int manualPage_ = 0;
		private int aboutFrame_ = 0;
		private RankSample netRank_;
		
		//メニュー開閉用データ
		private int menuOpenTime_ = 0;
		private int subMenuOpenTime_ = 0;
		
		//メニュー実行用データ
		public int inProExeNum_ = IN_PROCESS_INIT;
		/// <summary>
		/// The menu state starts at MENU_WINDOW_OPEN instead of zero.
		/// </summary>
		public int menuExeNum_ = MENU_WINDOW_OPEN;
		public List<object> menuExeList;
		
		//フォーカス
		public int menuMainFocus_ = 0;
		public int subMenuFocus_ = 0;
		
		//ドキュメントメニューリスト
		private string[] menuMainList;
		
		//ドキュメントサブメニューリスト
		private string[] subMenuList;
		
		//釣魚図鑑リスト
		private int[][] fishPictureBook_;
		private int pictureBookFocus_ = 0;
		private int pictureBookPageFocus_ = 0;
		
		//つり記録データ
		private appli.objectBase.ObjectBase drawChar = null;
		public int fishHistoryFocus_ = 0;
		public int fishHistoryWorkFocus_ = 0;
		
		//漁協用
		private int sendState_;
		private string text_;
		private string date_;
		
		//アプリ開発者用
		public long playPointMaxMoney = 0;
		
		//再生ポイント.
		public int[] playPoint = new int[PLAY_POINT_ALL_NUM];//たまる
		/// <summary>
		/// Default colours as red, green and blue parts: text 30, 30, 30 and rectangle 255, 184,
		/// 97; each instance can change its own values.
		/// </summary>
		private int str_r = 30;
		private int str_g = 30;
		private int str_b = 30;
		private int rect_r = 255;
		private int rect_g = 184;
		private int rect_b = 97;
		/// <summary>
		/// Two-slot buffer made once per instance and reused, so each fill overwrites the previous
		/// contents.
		/// </summary>
		private int[] getEvenlyDivisionArea_tmp_ = new int[2];
		
		//シングルトン.
		private AppData() {
			// Field initializers run before this body, so _init already sees arrays such as
			// playPoint and debugFlag allocated. Only code inside AppData can call this
			// constructor.
			_init();
		}
	}
}
