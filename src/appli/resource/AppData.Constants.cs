using System.Collections.Generic;
using bririlin.unity.form;
using mySystem.io;
using mySystem.lib.graphics;
using mySystem.resource;
using mySystem.surface;
using mySystem.ui;
using appli.obj;
using appli.script;
using appli.surface;

namespace appli.resource
{
	// 定数・共通データ・画像と、それを読み込む _init.
	public partial class AppData
	{
		// はい・いいえ (メニューのフォーカス値、各種フラグ).
		public const int YES = 0;
		public const int NO = 1;
		// 該当なし.
		public const int ERR_NUM = -1;

		// 画面ID (MyCanvas.forms_ の添字).
		public const int FORMID_TITLE = 0;
		public const int FORMID_GAME = 1;
		/// <summary>
		/// NameInputPanel's keyboard form is built with this id, so it stacks as a sub screen over
		/// the one below.
		/// </summary>
		public const int FORMID_SUB = 2;
		public const int FORMID_RANK = 3;
		public const int FORMID_BOOT = 4;

		// ソフトキー表示 softLabels_ の添字.
		public const int SOFT_SAVE = 2;
		public const int SOFT_SITE = 3;

		// デバッグ.
		public const bool DEBUG_INFO = false;
		public const bool DEBUG_PRINT = false;
		public const int DEBUG_PRO_INIT = 0;
		public const int DEBUG_FLAG_ALL_NUM = 8;

		// 設定データのセーブの始まりと終わりの印.
		public const string SETTING_SAVE_START_STAMP = "setting start";
		public const string SETTING_SAVE_END_STAMP = "setting end";
		// サポートに送るログの最大バイト数.
		public const int SPSIZE_LOG = 2048;

		// systemSettingInfo_ の添字.
		public const int SYSTEM_GAME_SPEED = 0;
		public const int SYSTEM_BGM_VOLUME = 1;
		public const int SYSTEM_SE_VOLUME = 2;
		public const int SYSTEM_USE_VIB = 3;
		public const int SYSTEM_SAVE_LOAD_CHECK = 4;
		public const int SYSTEM_ENDING_ALREADY = 5;
		public const int SYSTEM_LOCAL_HIGHSCORE_HI = 6;
		public const int SYSTEM_LOCAL_HIGHSCORE_LO = 7;
		public const int SYSTEM_LOOK_HIGHSCORE_HI = 8;
		public const int SYSTEM_LOOK_HIGHSCORE_LO = 9;
		public const int SYSTEM_NET_HIGHSCORE_HI = 10;
		public const int SYSTEM_NET_HIGHSCORE_LO = 11;
		public const int SYSTEM_PLAY_HIGHSCORE_HI = 12;
		public const int SYSTEM_PLAY_HIGHSCORE_LO = 13;
		public const int SYSTEM_ALL_NUM = 14;

		// systemSettingString_ の添字 (SYSTEMSTR_PLAY_NAME = 0).
		public const int SYSTEMSTR_HIGHSCORE_NAME = 1;
		public const int SYSTEMSTR_LOG = 2;
		public const int SYSTEMSTR_ED_CARDS = 3;
		public const int SYSTEMSTR_ALL_NUM = 4;

		// システムメニューの項目.
		public const int SYSTEM_MENU_SAVE = 0;
		public const int SYSTEM_MENU_SETTING = 1;
		public const int SYSTEM_MENU_HELP = 2;
		public const int SYSTEM_MENU_NETRANK = 3;
		public const int SYSTEM_MENU_GAMEEND = 4;
		public const int SYSTEM_MENU_GO_SITE = 5;

		// システムメニュー各項目の段階 (inProExeNum_). 0 は各項目の実行中.
		public const int IN_PROCESS_INIT = 100;
		public const int IN_PROCESS_END = 101;
		public const int GAME_SETTING_SCENE_SELECT = 0;
		public const int SVAE_PRO_SVAE_NOW = 0;
		public const int SVAE_PRO_SVAE_END = 1;
		public const int NET_RANK_PRO_RUN = 0;
		public const int GAME_END_PRO_RUN = 0;
		public const int GO_SITE_SLECT = 0;

		// ゲーム設定の項目 (inProFocus_).
		public const int SETTING_SPEED = 0;
		public const int SETTING_BGM_VOLUME = 1;
		public const int SETTING_SE_VOLUME = 2;
		public const int SETTING_VIB = 3;
		public const int SETTING_END = 4;

		// 設定画面の行は SETTING_* の順 (スピード, BGM, 効果音, バイブ), 値はその設定のタッチ種別 (getTouchValue)
		private const int CONFIG_SPEED = SETTING_SPEED;
		private const int CONFIG_BGM = SETTING_BGM_VOLUME;
		private const int CONFIG_SE = SETTING_SE_VOLUME;
		private static readonly string[] CONFIG_NAMES = { "スピード", "BGM", "効果音", "バイブ" };
		private static readonly string[][] CONFIG_VALUE_NAMES = { new string[] { "高速", "普通" }, new string[0], new string[0], new string[] { "ON", "OFF" } };
		private static readonly int[] CONFIG_VALUES = { 0x70000, 0x80000, 0x90000, 0xC0000 };
		private static readonly bool[] CONFIG_VALUE_REVERSE = { true, false, false, false };

		// サポート送信の状態.
		public const int SENDSTATE_WAIT = 0;
		public const int SENDSTATE_CONNECTING = 1;

		// メニューの状態 (menuExeNum_).
		public const int MENU_WINDOW_OPEN = 0;
		public const int MENU_MAIN_SELECT = 1;
		public const int MENU_WINDOW_CLOSE = 2;
		public const int MENU_GO_MAP = 3;
		public const int MENU_WORK_SELECT = 4;
		public const int MENU_INFO_FISHING_HISTORY = 5;
		public const int MENU_INFO_PICTURE_BOOK = 6;
		public const int MENU_SYSTEM_EXE = 7;

		// proMenu の戻り値.
		public const int MENU_RETURN_STATE_THIS = 0;
		public const int MENU_RETURN_STATE_CLOSE = 1;
		public const int MENU_RETURN_STATE_EXE_MENU = 2;
		public const int MENU_RETURN_STATE_MAP = 3;
		public const int MENU_RETURN_STATE_WORK = 4;
		public const int MENU_RETURN_STATE_TOUR = 5;

		// メニュー項目 (menuStrlist の添字).
		public const int CALL_SUB_MENU_ACTION = 0;
		public const int CALL_SUB_MENU_INFO = 1;
		public const int CALL_SUB_MENU_FISH = 2;
		public const int CALL_SUB_MENU_SYSTEM = 3;
		public const int CALL_MENU_USE_CRAD = 4;
		public const int CALL_MENU_RESEARCH = 5;
		public const int CALL_MENU_ACTION_WORK = 6;
		public const int CALL_MENU_ACTION_TITLE = 7;
		public const int CALL_MENU_GO_MAP = 8;
		public const int CALL_MENU_INFO_HARVEST = 9;
		public const int CALL_MENU_INFO_RANKING = 10;
		public const int CALL_MENU_INFO_FAN = 11;
		public const int CALL_MENU_INFO_MONEY = 12;
		public const int CALL_MENU_FISH_CHANGE_ITEM = 13;
		public const int CALL_MENU_FISH_HISTORY = 14;
		public const int CALL_MENU_FISH_BOOK = 15;
		public const int CALL_MENU_SYSTEM_SAVE = 16;
		public const int CALL_MENU_SYSTEM_SETTING = 17;
		public const int CALL_MENU_SYSTEM_HELP = 18;
		public const int CALL_MENU_NETRANK = 19;
		public const int CALL_MENU_APPLI_END = 20;

		/// <summary>
		/// Labels by CALL_* number, so their order must match those constants. There are 21 labels,
		/// from index 0 "行動" (CALL_SUB_MENU_ACTION) to index 20 "終了" (CALL_MENU_APPLI_END).
		/// </summary>
		public string[] menuStrlist = {
			"行動", "情報", "釣り", "ｼｽﾃﾑ", "ｶｰﾄﾞ", "研究", "作業", "称号", "移動", "収穫",
			"ﾗﾝｷﾝｸﾞ", "ﾌｧﾝ", "収支", "道具", "釣り記録", "図鑑", "ｾｰﾌﾞ", "設定", "遊び方", "ﾈｯﾄﾗﾝｷﾝｸﾞ", "終了",
		};

		// メニューの中身: [0][0] が項目, [1] がサブメニューの項目.
		public static readonly int[][] menuCard = { new int[] { CALL_MENU_USE_CRAD }, new int[0] };
		public static readonly int[][] menuResearch = { new int[] { CALL_MENU_RESEARCH }, new int[0] };
		public static readonly int[][] menuWork = { new int[] { CALL_SUB_MENU_ACTION }, new int[] { CALL_MENU_ACTION_WORK, CALL_MENU_GO_MAP } };
		public static readonly int[][] menuHarvest = { new int[] { CALL_MENU_INFO_HARVEST }, new int[0] };
		// 称号を持っている時の情報.
		public static readonly int[][] menuInfo = { new int[] { CALL_SUB_MENU_INFO }, new int[] { CALL_MENU_INFO_RANKING, CALL_MENU_INFO_FAN, CALL_MENU_INFO_MONEY, CALL_MENU_ACTION_TITLE } };
		/// <summary>
		/// Identical to menuInfo except that the title item is left out.
		/// </summary>
		public static readonly int[][] menuInfo2 = { new int[] { CALL_SUB_MENU_INFO }, new int[] { CALL_MENU_INFO_RANKING, CALL_MENU_INFO_FAN, CALL_MENU_INFO_MONEY } };
		public static readonly int[][] menuFish = { new int[] { CALL_SUB_MENU_FISH }, new int[] { CALL_MENU_FISH_CHANGE_ITEM, CALL_MENU_FISH_HISTORY, CALL_MENU_FISH_BOOK } };
		public static readonly int[][] menuFieldSystem = { new int[] { CALL_SUB_MENU_SYSTEM }, new int[] { CALL_MENU_SYSTEM_SAVE, CALL_MENU_SYSTEM_SETTING, CALL_MENU_SYSTEM_HELP, CALL_MENU_NETRANK, CALL_MENU_APPLI_END } };

		// stringAreaFillRect の描き方.
		public const int STR_DRAW_TYPE_NONE = 0;
		public const int STR_DRAW_TYPE_STR = 1;
		public const int STR_DRAW_TYPE_RECT = 2;
		public const int STR_DRAW_TYPE_ALL = 3;
		public const int STR_DRAW_TYPE_ANOTHER_RECT = 4;

		// 窓の種類.
		public const int WINDOW_TYPE_NORMAL = 0;
		public const int WINDOW_TYPE_TALK = 1;
		public const int WINDOW_TYPE_INFO = 2;
		public const int WINDOW_TYPE_INFO_ADD_SCROLLBAR = 3;
		public const int WINDOW_TYPE_NEWS = 4;

		// 文字列の塗りつぶしの余白.
		public const int FILL_MARGIN_W = 2;
		public const int FILL_MARGIN_H = 1;

		// 数字画像の揃え (Graphics と同じ値).
		public static readonly int ANCHOR_CENTER = Graphics.ANCHOR_CENTER;
		public static readonly int ANCHOR_RIGHT = Graphics.ANCHOR_RIGHT;
		public static readonly int ANCHOR_MIDDLE = Graphics.ANCHOR_MIDDLE;
		public static readonly int ANCHOR_BOTTOM = Graphics.ANCHOR_BOTTOM;

		// 向き.
		public const int ANGLE_TOP = 0;
		public const int ANGLE_DOWN = 1;
		public const int ANGLE_LEFT = 2;

		// 矢印.
		public const int ARROW_TYPE_S = 0;
		public const int ARROW_TYPE_M = 1;
		public const int MOVE_LR_ARROW_LEFT = 0;
		public const int MOVE_LR_ARROW_RIGHT = 1;
		public const int MOVE_LR_ARROW_LR = 2;
		public const int MOVE_TB_ARROW_TOP = 0;
		public const int MOVE_TB_ARROW_BOTTOM = 1;
		public const int MOVE_TB_ARROW_TB = 2;

		// イベントスクリプトの1命令の中身.
		public const int SCR_COMMAND = 0;
		public const int SCR_PARAM = 1;

		// 音 (sndManager の番号, soundFiles_ の添字).
		public const int BGM_TITLE = 0;
		public const int BGM_MAP = 1;
		public const int BGM_PRADE = 2;
		public const int BGM_FISHING = 3;
		public const int SE_1 = 4;
		public const int SE_7 = 5;
		public const int SE_CARD_EFFECT = 6;
		public const int SE_FOOD_THROW = 7;
		private static readonly string[] soundFiles_ = {
			"park_bgm_title.mp3", "park_bgm_map.mp3", "park_bgm_parade.mp3", "park_bgm_fishing.mp3",
			"park_se_1.mp3", "park_se_7.mp3", "park_se_card_effect.mp3", "park_se_food_throw.mp3",
		};

		// タイトル画像 titleImgMana_ の添字.
		public const int TITLE_IMA_TITLE = 0;
		public const int TITLE_IMA_SET = 1;
		public const int TITLE_IMA_LOGO = 2;
		public const int TITLE_IMA_CHARA = 3;

		// アニメ番号.
		public const int PLAYER_ANIME_ID_NO_THROW = 0;
		public const int PLAYER_ANIME_ID_THROW_WAIT = 1;
		public const int WORKER_ANIME_HAPPY = 0;

		// 文字列テーブル STRTBL の添字 (Park/strtbl.txt の行).
		public const int STR_ABOUT1 = 0;
		public const int STR_ABOUT2 = 1;
		public const int STR_ABOUT3 = 2;
		public const int STR_ADD_COOK = 3;
		public const int STR_ADD_SAKANA = 4;
		public const int STR_ALREADY_KOUZI = 5;
		public const int STR_ANNAIZYO_HOKYU = 6;
		public const int STR_ANNAIZYO_NOUSE = 7;
		public const int STR_ASOBIKATA = 8;
		public const int STR_BUILD_INC2 = 9;
		public const int STR_CARD = 10;
		public const int STR_CARD_HASSEI = 11;
		public const int STR_CHIMEIDO = 12;
		public const int STR_CM = 13;
		public const int STR_COOK_HENKOU = 14;
		public const int STR_ERROR = 15;
		public const int STR_ERROR_RETRY = 16;
		public const int STR_ESAGA = 17;
		public const int STR_ESAGA_ARIMASEN = 18;
		public const int STR_ESA_WO = 19;
		public const int STR_FANS = 20;
		public const int STR_FISHING_ZERO = 21;
		public const int STR_GA_ARIMASEN = 22;
		public const int STR_GA_KAISAI = 23;
		public const int STR_GA_TANZYOU = 24;
		public const int STR_GENDER = 25;
		public const int STR_GOUKEI = 26;
		public const int STR_HARVEST_NOTHING = 27;
		public const int STR_HARVEST_NUM = 28;
		public const int STR_HENKANASHI = 29;
		public const int STR_HENKOUSIMASUKA = 30;
		public const int STR_HIKI = 31;
		public const int STR_HOTEL = 32;
		public const int STR_IKESU = 33;
		public const int STR_INC_SAKANA = 34;
		public const int STR_JOINED = 35;
		public const int STR_JOIN_EFFECT = 36;
		public const int STR_KAI = 37;
		public const int STR_KAIRYOU_KOUZI = 38;
		public const int STR_KANKYOU = 39;
		public const int STR_KANKYOUGA_S = 40;
		public const int STR_KANRYOU = 41;
		public const int STR_KAZU = 42;
		public const int STR_KA_GETSU = 43;
		public const int STR_KETTEI = 44;
		public const int STR_KETTEI_SOUSIN = 45;
		public const int STR_KO = 46;
		public const int STR_KOTOSI_KEKKA1 = 47;
		public const int STR_KOTOSI_KEKKA2 = 48;
		public const int STR_KOUKA_NASI = 49;
		public const int STR_KOUZITYU = 50;
		public const int STR_KOUZITYU_NOUSE = 51;
		public const int STR_KOUZI_PANEL_SENTAKU = 52;
		public const int STR_KO_OKURAREMASITA = 53;
		public const int STR_KO_TOUNYU = 54;
		public const int STR_LEVELUP = 55;
		public const int STR_LEVEL_GA_AGARI = 56;
		public const int STR_LOAD_DEKIRU_DATA = 57;
		public const int STR_MAI_OKURAREMASITA = 58;
		public const int STR_MEISYOU = 59;
		public const int STR_MESSAGE_L = 60;
		public const int STR_MINSYUKU = 61;
		public const int STR_MODORU = 62;
		public const int STR_MONTH = 63;
		public const int STR_MONTH_SLA_S = 64;
		public const int STR_NAMAE = 65;
		public const int STR_NANIMO_TUTTENAI = 66;
		public const int STR_NASI = 67;
		public const int STR_NENKAN_RAIKYAKU = 68;
		public const int STR_NEWTOUR_BUILD = 69;
		public const int STR_NEWTOUR_FISH = 70;
		public const int STR_NEWTOUR_HARVEST1 = 71;
		public const int STR_NEWTOUR_HARVEST2 = 72;
		public const int STR_NEWTOUR_LEVEL1 = 73;
		public const int STR_NEWTOUR_LEVEL2 = 74;
		public const int STR_NEW_COOK1 = 75;
		public const int STR_NEW_COOK2 = 76;
		public const int STR_NEW_SERVICE1 = 77;
		public const int STR_NEW_SERVICE2 = 78;
		public const int STR_NEW_TOUR1 = 79;
		public const int STR_NEW_TOUR2 = 80;
		public const int STR_NIN = 81;
		public const int STR_NINKI = 82;
		public const int STR_NI_NARIMASITA = 83;
		public const int STR_NOTKOUZI_ANNAIZYO = 84;
		public const int STR_NOTKOUZI_ARECHI = 85;
		public const int STR_NOTKOUZI_TOUR = 86;
		public const int STR_NOTTOUR_ALREADY = 87;
		public const int STR_NOTTOUR_ARECHI = 88;
		public const int STR_NO_ADD_COOK = 89;
		public const int STR_NO_ADD_SAKANA = 90;
		public const int STR_NO_ADD_SERVICE = 91;
		public const int STR_ONSENYADO = 92;
		public const int STR_PANEL_NOUSE = 93;
		public const int STR_PER_UP = 94;
		public const int STR_RAIKYAKUSU = 95;
		public const int STR_RYOUKAI = 96;
		public const int STR_RYOUKIN = 97;
		public const int STR_SAIDAI_SIZE = 98;
		public const int STR_SAIKIN_TUTTA = 99;
		public const int STR_SAKANA = 100;
		public const int STR_SAKANA_HENKOU = 101;
		public const int STR_SAKANA_INC_DETAIL = 102;
		public const int STR_SAKANA_NAMAE = 103;
		public const int STR_SAVE_CHU = 104;
		public const int STR_SAVE_FIN = 105;
		public const int STR_SAVE_SOUSINTYU1 = 106;
		public const int STR_SAVE_SOUSINTYU2 = 107;
		public const int STR_SERVICE_HENKOU = 108;
		public const int STR_SERVICE_TUIKA = 109;
		public const int STR_SETTEI = 110;
		public const int STR_SETTEING_GAMESPEED = 111;
		public const int STR_SETTEING_VIB = 112;
		public const int STR_SETTEING_VOLUME = 113;
		public const int STR_SETTING_GAMESPEED_EXPL1 = 114;
		public const int STR_SETTING_GAMESPEED_EXPL2 = 115;
		public const int STR_SETTING_TITLE = 116;
		public const int STR_SETTING_VIB_EXPL1 = 117;
		public const int STR_SETTING_VIB_EXPL2 = 118;
		public const int STR_SETTING_VOL_EXPL1 = 119;
		public const int STR_SETTING_VOL_EXPL2 = 120;
		public const int STR_SHURYOU_SHIMASU = 121;
		public const int STR_SITE1 = 122;
		public const int STR_SITE2 = 123;
		public const int STR_SIZAIGA = 124;
		public const int STR_SOFT_MENU = 125;
		public const int STR_SOFT_SAVE = 126;
		public const int STR_SOFT_SITE = 127;
		public const int STR_SOUSIN_FIN = 128;
		public const int STR_SYOUKIN = 129;
		public const int STR_SYURUI = 130;
		public const int STR_SYURYUI = 131;
		public const int STR_SYUURYOU_BI = 132;
		public const int STR_SYU_TUIKA_KANOU = 133;
		public const int STR_S_AKKA = 134;
		public const int STR_S_KOUZITYU = 135;
		public const int STR_TITLE_MENUS = 136;
		public const int STR_TOUROKU_DEKINAI = 137;
		public const int STR_TOURPLACE_NOUSE = 138;
		public const int STR_TOUR_DETAILS = 139;
		public const int STR_TOUR_KAISAI_SIMASEN = 140;
		public const int STR_TOUR_KEKKA1 = 141;
		public const int STR_TOUR_KEKKA2 = 142;
		public const int STR_TOUR_KEKKA3 = 143;
		public const int STR_TOUR_KEKKA4 = 144;
		public const int STR_TOUR_SAKUSEI = 145;
		public const int STR_TOUR_SENTAKU = 146;
		public const int STR_TOUR_SIMASYOU = 147;
		public const int STR_TOUR_SYUURYOU = 148;
		public const int STR_TOUR_SYUURYOU_TOZIRU = 149;
		public const int STR_TURI_RIREKI = 150;
		public const int STR_TURI_SU = 151;
		public const int STR_UMI = 152;
		public const int STR_UMI_EXPL = 153;
		public const int STR_UPKEEP = 154;
		public const int STR_WA_KOUZI_DEKINAI = 155;
		public const int STR_WEEK = 156;
		public const int STR_WO = 157;
		public const int STR_WO_KAISI = 158;
		public const int STR_WO_SYUTOKU = 159;
		public const int STR_YEAR = 160;
		public const int STR_YEN = 161;
		public const int STR_ZEN = 162;
		public const int STR_ZOUKA = 163;
		public const int STR_ZUKAN = 164;

		// 固定イベント fixedEvent の添字 (Park/event.txt の行).
		public const int EVENT_BREAK_INFFO_OFFICE = 0;
		public const int EVENT_CREATE_LAKE = 1;
		public const int EVENT_FIRST_CARD = 2;
		public const int EVENT_FIRST_CREATE_RIVER = 3;
		public const int EVENT_FIRST_FOOD = 4;
		public const int EVENT_FIRST_GET_CARD = 5;
		public const int EVENT_FIRST_GET_HARVEST = 6;
		public const int EVENT_FIRST_NEWS = 7;
		public const int EVENT_FIRST_NEW_FISH = 8;
		public const int EVENT_FIRST_OPEN_SERVICE = 9;
		public const int EVENT_FIRST_OPNE_DISH = 10;
		public const int EVENT_FIRST_POLLUTION = 11;
		public const int EVENT_FIRST_RESEARCH_SELECT = 12;
		public const int EVENT_FIRST_TALK = 13;
		public const int EVENT_FIRST_WORK_SELECT = 14;
		public const int EVENT_FISH_RANK_IN = 15;
		public const int EVENT_GET_AFTER_RANK_TALK = 16;
		public const int EVENT_GET_BEFORE_RANK_TALK = 17;
		public const int EVENT_HUMAN_PARADE = 18;
		public const int EVENT_NATUR_RANK_IN = 19;
		public const int EVENT_NEWS_1_11_1 = 20;
		public const int EVENT_NEWS_2_11_1 = 21;
		public const int EVENT_NEWS_3_11_1 = 22;
		public const int EVENT_NEWS_4_10_1 = 23;
		public const int EVENT_NEWS_5_11_1 = 24;
		public const int EVENT_NEWS_7_11_1 = 25;
		public const int EVENT_ONE_YEAR_END = 26;
		public const int EVENT_PANEL_LV = 27;
		public const int EVENT_POPLUR_RANK_IN = 28;
		public const int EVENT_RANKING_EXP = 29;
		public const int EVENT_SECOND_NEW_FISH = 30;
		public const int EVENT_SELECT_INFO_OFFICE = 31;
		public const int EVENT_SELECT_LAKE = 32;
		public const int EVNET_NO_MONEY = 33;

		// イベントスクリプトの命令.
		public const int EVENT_TYPE_TALK = 0;
		public const int EVENT_TYPE_MONEY = 1;
		public const int EVENT_TYPE_STR_PARAM = 2;
		public const int EVENT_TYPE_DIALOG = 3;
		public const int EVENT_TYPE_NEWS = 4;
		public const int EVENT_TYPE_MESSAGE = 5;

		// 共通画像 commonImgMana_ の添字.
		public const int COMMON_IMG_ALL_INFO_WINDOW = 0;
		public const int COMMON_IMG_BALLOON = 1;
		public const int COMMON_IMG_COMMON = 2;
		public const int COMMON_IMG_COOLER_BOX = 3;
		public const int COMMON_IMG_FISH_ICON = 4;
		public const int COMMON_IMG_FISH_INFO_WINDOW = 5;
		public const int COMMON_IMG_FUN_LIST = 6;
		public const int COMMON_IMG_HARVEST_ICON = 7;
		public const int COMMON_IMG_MENU_LIST = 8;
		public const int COMMON_IMG_NEW_ICON = 9;
		public const int COMMON_IMG_PARAM_ICON = 10;
		public const int COMMON_IMG_SELECT_PANEL = 11;
		public const int COMMON_IMG_SYSTEM_WINDOW_BAR = 12;
		public const int COMMON_IMG_WORK_END = 13;

		// 再生ポイント playPoint の添字.
		public const int PLAY_POINT_FISH_NUM = 0;
		public const int PLAY_POINT_MAX_FISH_SIZE = 1;
		public const int PLAY_POINT_MAX_GUEST = 2;
		public const int PLAY_POINT_OPEN_DISH = 3;
		public const int PLAY_POINT_OPEN_FISH_NUM = 4;
		public const int PLAY_POINT_OPEN_HARVEST = 5;
		public const int PLAY_POINT_OPEN_PANEL_NUM = 6;
		public const int PLAY_POINT_OPEN_RESEARCH = 7;
		public const int PLAY_POINT_OPEN_TOUR_NUM = 8;
		public const int PLAY_POINT_OPEN_WORK = 9;
		public const int PLAY_POINT_OPNE_SERVICE = 10;
		public const int PLAY_POINT_TITLE_ALL_OK = 11;
		public const int PLAY_POINT_ALL_NUM = 12;

		// 文字列テーブル (STR_* の順).
		public static string[] STRTBL;

		// シングルトンと描画先 (static な描画関数から使う).
		public static AppData ap_;
		public static MyCanvas gc_;

		// ゲーム画面のフォーム.
		public FormBase frmGame_;

		// 矢印・カーソルのアニメカウンタ.
		public static int KeyAnimeT_ = 0;
		public static int smallLRMoveArrowCount_ = 0;
		public static int smallTBMoveArrowCount_ = 0;

		// アニメ: [アニメ番号][コマ][部品]. 部品は共通画像 (COMMON_IMG_*) の切り出し.
		// 作業員の喜び.
		public static readonly MySprite[][][] workerAnime = {
			new MySprite[][] {
				new MySprite[] { new MySprite(COMMON_IMG_COMMON, 0, 0, 0, 0, 16, 24) },
				new MySprite[] { new MySprite(COMMON_IMG_COMMON, 0, -2, 16, 0, 16, 24) },
			},
		};
		// カード使用の効果. パネルは 6 コマ目 (proUseCard の passCount 5) で変わるので、それより長い.
		public static readonly MySprite[][][] cardEffectAnime = {
			new MySprite[][] {
				new MySprite[] { new MySprite(COMMON_IMG_BALLOON, -8, -8, 0, 20, 16, 16) },
				new MySprite[] { new MySprite(COMMON_IMG_BALLOON, -12, -12, 16, 20, 24, 24) },
				new MySprite[] { new MySprite(COMMON_IMG_BALLOON, -16, -16, 40, 20, 32, 32) },
				new MySprite[] { new MySprite(COMMON_IMG_BALLOON, -16, -16, 40, 20, 32, 32) },
				new MySprite[] { new MySprite(COMMON_IMG_BALLOON, -16, -16, 40, 20, 32, 32) },
				new MySprite[] { new MySprite(COMMON_IMG_BALLOON, -16, -16, 40, 20, 32, 32) },
				new MySprite[] { new MySprite(COMMON_IMG_BALLOON, -12, -12, 16, 20, 24, 24) },
				new MySprite[] { new MySprite(COMMON_IMG_BALLOON, -8, -8, 0, 20, 16, 16) },
			},
		};
		// 釣り人: 0 構え, 1 投げ待ち, 2 投げ, 3 当たり, 4 巻き上げ, 5 と 6 は遊び方の最後のページ.
		public static readonly MySprite[][][] fishManAnime = {
			new MySprite[][] {
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 80, 0, 32, 40) },
			},
			new MySprite[][] {
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 80, 0, 32, 40) },
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, -1, 80, 0, 32, 40) },
			},
			new MySprite[][] {
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 112, 0, 32, 40) },
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 144, 0, 32, 40) },
			},
			new MySprite[][] {
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 176, 0, 32, 40) },
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 1, 0, 176, 0, 32, 40) },
			},
			new MySprite[][] {
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 208, 0, 32, 40) },
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 176, 0, 32, 40) },
			},
			new MySprite[][] {
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 80, 40, 32, 40) },
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 112, 40, 32, 40) },
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 144, 40, 32, 40) },
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 112, 40, 32, 40) },
			},
			new MySprite[][] {
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, 0, 176, 40, 32, 40) },
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, -2, 176, 40, 32, 40) },
				new MySprite[] { new MySprite(COMMON_IMG_FISH_INFO_WINDOW, 0, -4, 208, 40, 32, 40) },
			},
		};

		// 画像の数.
		private const int TITLE_IMG_NUM = 4;
		private const int COMMON_IMG_NUM = 14;
		private const int MAP_IMG_NUM = 51;
		private const int VEHICLE_IMG_NUM = 9;
		private const int HUMAN_IMG_NUM = 4;

		//初期化
		private void _init() {
			// FieldMapManager などは作られる時に getInstance() を呼ぶので, 先に自分を登録する.
			instance_ = this;
			ap_ = this;
			gc_ = MyCanvas.getInstance();
			// 裏画面 (マップの層を描く画面の大きさの画像)
			offScreenGra = Image.createImage(MyCanvas.DISPLAY_AREA_WIDTH, MyCanvas.DISPLAY_AREA_HEIGHT).getGraphics();

			// 画像
			titleImgMana_ = loadImages("title", TITLE_IMG_NUM);
			commonImgMana_ = loadImages("common", COMMON_IMG_NUM);
			resCom_ = commonImgMana_;	// 共通画像があれば SpForm の確認はゲーム内のダイアログで出る
			mapImgMana_ = loadImages("map", MAP_IMG_NUM);
			vehicleImgMana_ = loadImages("vehicle", VEHICLE_IMG_NUM);
			humanImgMana_ = loadImages("human", HUMAN_IMG_NUM);

			// 音
			sndManager = new SoundManager(soundFiles_);

			// 設定 (保存が無ければ初期値のまま)
			systemSettingInfo_ = new int[SYSTEM_ALL_NUM];
			systemSettingInfo_[SYSTEM_BGM_VOLUME] = 3;
			systemSettingInfo_[SYSTEM_SE_VOLUME] = 3;
			systemSettingInfo_[SYSTEM_USE_VIB] = NO;
			systemSettingInfo_[SYSTEM_SAVE_LOAD_CHECK] = NO;
			systemSettingString_ = new string[SYSTEMSTR_ALL_NUM];
			for (int i = 0; i < systemSettingString_.Length; i++) {
				systemSettingString_[i] = string.Empty;
			}
			loadSettingData();
			sndManager.setVol(SoundManager.SOUND_BGM, SoundManager.toVol(systemSettingInfo_[SYSTEM_BGM_VOLUME]));
			sndManager.setVol(SoundManager.SOUND_SE, SoundManager.toVol(systemSettingInfo_[SYSTEM_SE_VOLUME]));

			// マスターデータ
			STRTBL = loadText("strtbl");
			talkList = TalkData.load(loadText("talk"));
			evMsgList = EvMsgData.load(loadText("evmsg"));
			panelEventList = PanelData.load(loadText("panel"));
			PanelData.loadHarvest(loadText("harvest"));
			workList = WorkList.load(loadText("work"));
			WorkList.loadCardTable(loadText("cardtable"));
			carList = CarList.load(loadText("car"));
			titleList = TitleList.load(loadText("title"));
			cardList = CardList.load(loadText("card"));
			changeList = ChangeList.load(loadText("change"));
			hotelList = HotelList.load(loadText("hotel"));
			sizeList = FishSizeList.load(loadText("size"));
			humanList = HumanList.load(loadText("human"));
			tourList = TourList.load(loadText("tour"));
			paradeList = ParadeList.load(loadText("parade"));
			officeList = InfoOffice.load(loadText("office"));
			guestEvent = GuestEvent.load(loadText("guest"));
			researchList = Research.load(loadText("research"));
			fishRankList = Ranking.load(loadText("rankfish"));
			popularRankList = Ranking.load(loadText("rankpopular"));
			natureRankList = Ranking.load(loadText("ranknature"));
			newsList = loadText("news");
			dialogList = loadText("dialog");
			loadEvent(loadText("event"));
			manualList = loadText("manual");
			defFishData = Fish.load(loadText("fish"));
			// Each map row becomes its own int array, so rows may differ in length. The grid below
			// follows each row's length.
			string[] map = loadText("map");
			mapDataAllList = new int[map.Length][];
			for (int i = 0; i < map.Length; i++) {
				mapDataAllList[i] = parseNums(map[i]);
			}

			// プレイヤーとマップ
			player = new Player();
			player.fishingItemList = Item.load(loadText("item"));
			// The tile at row i, column j is given (j, i) as x, y. For example, the value at row
			// 2, column 5 becomes new MapChip2(value, 5, 2). FieldMapManager is created last,
			// after instance_ was set and the grid is complete.
			MapChip2[][] chips = new MapChip2[mapDataAllList.Length][];
			for (int i = 0; i < chips.Length; i++) {
				chips[i] = new MapChip2[mapDataAllList[i].Length];
				for (int j = 0; j < chips[i].Length; j++) {
					chips[i][j] = new MapChip2(mapDataAllList[i][j], j, i);
				}
			}
			fieldMapMana = new FieldMapManager(chips);
		}

		// Park/<name>.txt の行 (空行は除く).
		private static string[] loadText(string name) {
			string text = System.Text.Encoding.UTF8.GetString(Storage.read(Storage.MEDIA_RESOURCE, false, "Park/" + name));
			List<string> rows = new List<string>();
			foreach (string row in text.Replace("\r", "").Split('\n')) {
				if (row.Length != 0) {
					rows.Add(row);
				}
			}
			return rows.ToArray();
		}

		// カンマ区切りの数字の行.
		private static int[] parseNums(string row) {
			string[] cols = MyCanvas.split(row, ",");
			int[] ret = new int[cols.Length];
			for (int i = 0; i < ret.Length; i++) {
				ret[i] = int.Parse(cols[i]);
			}
			return ret;
		}

		// Park/img/<name><番号>.png を num 枚.
		private static Image[] loadImages(string name, int num) {
			Image[] ret = new Image[num];
			for (int i = 0; i < num; i++) {
				MediaImage media = MediaManager.getImage(Storage.read(Storage.MEDIA_RESOURCE, false, "Park/img/" + name + i + ".png"));
				media.use();
				ret[i] = media.getImage();
				ret[i].setName(name + i);
			}
			return ret;
		}

		/// <summary>
		/// Skips a null array and null entries, so it can be given a partly filled or never-loaded
		/// group.
		/// </summary>
		public static void disposeImg(Image[] img) {
			if (img == null) {
				return;
			}
			for (int i = 0; i < img.Length; i++) {
				if (img[i] != null) {
					img[i].dispose();
				}
			}
		}

		/// <summary>
		/// The getters index the loaded arrays directly. An id outside the group's count (0 to 13
		/// for common images) throws IndexOutOfRangeException.
		/// </summary>
		public Image getCommonImg(int id) {
			return commonImgMana_[id];
		}

		public Image[] getCommonImg() {
			return commonImgMana_;
		}

		public Image getMapImg(int id) {
			return mapImgMana_[id];
		}

		public Image getTitleImg(int id) {
			return titleImgMana_[id];
		}

		public Image[] getTitleImg() {
			return titleImgMana_;
		}

		public Image getVehicleImg(int id) {
			return vehicleImgMana_[id];
		}

		public Image getHumanImg(int id) {
			return humanImgMana_[id];
		}

		// 左右の矢印 (動きの表を付けて, 表を取る smallLRMoveArrow で描く).
		public static void smallLRMoveArrow(Graphics g, int imgType, int type, int x, int y, int w, bool move) {
			int[] posi = { 0, 0, 1, 1, 2, 1, 1, 0 };
			smallLRMoveArrow(g, imgType, type, x, y, w, posi, move);
		}

		// 左右の矢印と, 押すと左右キーになるタッチ範囲.
		public static void smallLRMoveArrow(Graphics g, int imgType, int type, int x, int y, int w, bool move, TouchOption leftOpt, TouchOption rightOpt) {
			smallLRMoveArrow(g, imgType, type, x, y, w, move);
			if ((type == MOVE_LR_ARROW_LEFT) || (type == MOVE_LR_ARROW_LR)) {
				GameView.addTouch(g, 0x15, x - 8 + MyCanvas.drawOffsetPos_x, y + MyCanvas.drawOffsetPos_y, 8, 8, 0x10000 | GameView.KEYID_LEFT, leftOpt);
			}
			if ((type == MOVE_LR_ARROW_RIGHT) || (type == MOVE_LR_ARROW_LR)) {
				GameView.addTouch(g, 20, x + w + MyCanvas.drawOffsetPos_x, y + MyCanvas.drawOffsetPos_y, 8, 8, 0x10000 | GameView.KEYID_RIGHT, rightOpt);
			}
		}

		// 選択を指す指 (ANGLE_LEFT: 左向き, 他は上下に揺れる).
		public static void drawFingerSelectArrow(Graphics g, int angle, bool move, int x, int y) {
			if (move) {
				fingerSelectArrowCount_ = (fingerSelectArrowCount_ + 1) % 12;
			}
			int d = (fingerSelectArrowCount_ < 0) ? 0 : fingerSelectArrowCount_ / 6;
			if (angle == ANGLE_LEFT) {
				x += d;
			} else if (angle == ANGLE_TOP) {
				y -= d;
			} else {
				y += d;
			}
			gc_.drawImage(g, ap_.getCommonImg(COMMON_IMG_COMMON), x, y, 174, 50, 16, 10);
		}

		// 2つの矩形が重なるか.
		public static bool checkHitRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2) {
			return x1 < x2 + w2 && x2 < x1 + w1 && y1 < y2 + h2 && y2 < y1 + h1;
		}

		// 4桁の数字を上の桁から.
		public static int[] colScore_4(int num) {
			return new int[] { num / 1000 % 10, num / 100 % 10, num / 10 % 10, num % 10 };
		}
	}
}
