/*
 * Builds and runs popup windows: each instance is made by _Instantiate with a type code, and
 * createWindow then lays out a dimmed backdrop, a nine-slice frame and type-specific sprites,
 * texts, numbers and buttons as child GameObjects collected in objList_. Each SpriteButton child
 * calls one of the public proc_* methods by name. Those handlers branch on type_ to change save
 * data, switch scenes, open nested windows, or rebuild the window with clean followed by
 * createWindow. A static list used as a stack, together with AppData2's touch-form list, records
 * the open windows, and pop removes the top entry and destroys the window. The manual and
 * purchase-history types draw a scrollable immediate-mode GUI list in OnGUI, which Update scrolls
 * by drag and inertia.
 */
using UnityEngine;
using System.Collections.Generic;
using mySystem.common;

public class SubForm2 : MyFormBase2
{
	// 慣性最大値
	private const float INERTIA_POWER = 2.0f;
	
	/// <summary>
	/// Type codes select the branch taken in init, Update, createWindow and the button handlers.
	/// The values 22 to 25 also serve as save-slot indices in the settings code.
	/// </summary>
	public const int TYPE_TEST_DIALOG = 0;
	public const int TYPE_STAGE_INFO = 1;
	public const int TYPE_SHOP_CONFIRM = 2;
	public const int TYPE_DIALOG = 3;							// メッセージ表示
	public const int TYPE_DIALOG_INIT_SELECTBILLINGITEM = 4;	// 選んだアイテムを起動時に表示
	public const int TYPE_DIALOG2 = 5;
	public const int TYPE_DIALOG2_RECOVER_HEART = 6;
	public const int TYPE_DIALOG2_SELECT_AREA = 7;
	public const int TYPE_DIALOG2_RETRY = 8;
	public const int TYPE_DIALOG2_TERMSOFUSE = 9;
	public const int TYPE_DIALOG2_SENDSAVEDATA = 10;
	public const int TYPE_DIALOG2_QUITGAME = 11;
	public const int TYPE_DIALOG2_RETURN_STAGE = 12;
	public const int TYPE_DIALOG2_HEART0_MOVESHOP = 13;
	public const int TYPE_MAIN_PAUSE = 14;
	public const int TYPE_CONFIG = 15;
	public const int TYPE_MANUAL = 16;
	public const int TYPE_CAT_NAME_FIRST = 17;
	public const int TYPE_CAT_NAME = 18;
	public const int TYPE_CAT_SELECT = 19;
	public const int TYPE_PLAYRECORD = 20;
	public const int TYPE_ADVICE = 21;
	public const int TYPE_TERMS_OF_USE = 22;
	public const int TYPE_TERMS_OF_USE_NOTE = 23;
	public const int TYPE_SEND_SAVEDATA = 24;
	public const int TYPE_BILLING_RETURN = 25;
	public const int TYPE_BILLING_PURCHASEHISTORY = 26;
	public const int TYPE_NODISP_SCREENSHOTWINDOW = 27;
	// 呼び出し側での名前
	public const int CMD_CONFIG_15 = TYPE_CONFIG;
	public const int CMD_MANUAL_16 = TYPE_MANUAL;
	public const int CMD_FORMHOLD = TYPE_SEND_SAVEDATA;
	public const int WINID_AREATUTORIAL = TYPE_CAT_SELECT;
	public const int WINID_ADVICE = TYPE_ADVICE;
	public const int WINID_BUYLIST = TYPE_BILLING_PURCHASEHISTORY;
	public const int ID_SHOPBUY = TYPE_SHOP_CONFIRM;
	public const int ID_SOLD_OUT = TYPE_DIALOG;
	/// <summary>
	/// Each enum member equals a type code, so casting one to int gives a value _Instantiate
	/// accepts.
	/// </summary>
	public enum ID { APPEAR_ADVICE = TYPE_ADVICE, APPEAR_PURCHASE_LIMIT = TYPE_BILLING_RETURN };
	
	/// <summary>
	/// procId_ is only checked for TYPE_DIALOG windows, in proc_pushButton_close and back; any
	/// other value falls through to a plain close.
	/// </summary>
	public const int PROCID_NONE = 0;							// 何も無し
	public const int PROCID_RECOVERHEART = 97;					// ハートを回復
	public const int PROCID_VERSIONUP = 98;						// バージョンアップへ
	public const int PROCID_GAMECLOSE = 99;						// ゲームを終了
	
	/// <summary>
	/// A button id is the index into SPRITEBUTTON_PREFABS_PATH, so the ids and the array order must
	/// stay in step.
	/// </summary>
	public const int SPRITEBUTTON_ID_TEST = 0;
	public const int SPRITEBUTTON_ID_BTM = 1;
	public const int SPRITEBUTTON_ID_STAGE = 2;
	public const int SPRITEBUTTON_ID_AREA = 3;
	public const int SPRITEBUTTON_ID_SHOP_TAB1 = 4;
	public const int SPRITEBUTTON_ID_SHOP_MENU = 5;
	public const int SPRITEBUTTON_ID_SHOP_MENU2 = 6;
	public const int SPRITEBUTTON_ID_Config2_BUTTON	 = 7;
	public const int SPRITEBUTTON_ID_SELECTBUTTON_32 = 8;
	
	/// <summary>
	/// This list is shared by every instance. The last element is the top window: push appends and
	/// pop removes the last element.
	/// </summary>
	public static List<GameObject> SubForm2Stack_ = new List<GameObject>();
	
	/// <summary>
	/// Static initializers run in textual order, so TERMSOFUSE_JUMP_TIME is already 10 when the
	/// array below is built, giving cumulative frame marks of 10, 20, 35, 45 and 75.
	/// </summary>
	public static int TERMSOFUSE_JUMP_TIME = 10;
	public static int[] TERMSOFUSE_JUMP_ANIME = {
		10,
		10 + TERMSOFUSE_JUMP_TIME,
		10 + TERMSOFUSE_JUMP_TIME + 15,
		10 + TERMSOFUSE_JUMP_TIME + 15 + TERMSOFUSE_JUMP_TIME,
		10 + TERMSOFUSE_JUMP_TIME + 15 + TERMSOFUSE_JUMP_TIME + 30,
	};
	
	/// <summary>
	/// getDrawObjSpriteButton passes the entry at index buttonId to Resources.Load, so each path is
	/// relative to a Resources folder.
	/// </summary>
	public static string[] SPRITEBUTTON_PREFABS_PATH = {
		"Prefabs/DrawObj/DrawObjSpriteButton",				// テスト表示用
		"Prefabs/DrawObj/DrawObjSpriteButton2",
		"Prefabs/DrawObj/DrawObjSpriteButton3",
		"Prefabs/DrawObj/DrawObjSpriteButton4",
		"Prefabs/DrawObj/DrawObjSpriteButton5",
		"Prefabs/DrawObj/DrawObjSpriteButton_shop_menu",
		"Prefabs/DrawObj/DrawObjSpriteButton_shop_menu2",
		"Prefabs/DrawObj/DrawObjSpriteButton_cofigButton",
		"Prefabs/DrawObj/DrawObjSpriteButton_selectButton32",
	};
		
	/// <summary>
	/// A colour id is the index into TEXTCOLOR; the aliases below map black text and the source
	/// colour type to index 0.
	/// </summary>
	public const int TEXTCOLORID_DEFAULT = 0;
	public const int TEXTCOLORID_BLUE = 1;
	public const int TEXTCOLORID_GREEN = 2;
	public const int TEXTCOLORID_LIGHT_BLUE = 3;
	public const int TEXTCOLORID_RED = 4;
	public const int TEXTCOLORID_ENGINES = 5;
	public const int TEXTCOLORID_DARK_GREEN = 6;
	public const int TEXTCOLORID_BROWN = 7;
	public const int TEXTCOLORID_GRAY = 8;
	public const int TEXT_BLACK = TEXTCOLORID_DEFAULT;
	public const int COLOR_TYPE_SRC = TEXTCOLORID_DEFAULT;
	/// <summary>
	/// Each channel is a 0–255 value divided by 255. The array has 18 entries, but only indices 0
	/// to 8 have named ids here; getTextColor indexes it without a range check.
	/// </summary>
	public static Color[] TEXTCOLOR = {
		new Color(0x42 / 255.0f, 0x2B / 255.0f, 0x19 / 255.0f),
		new Color(0x2E / 255.0f, 0x60 / 255.0f, 0xFF / 255.0f),
		new Color(0x5C / 255.0f, 0xA3 / 255.0f, 0x22 / 255.0f),
		new Color(0x26 / 255.0f, 0xA0 / 255.0f, 0xEE / 255.0f),
		new Color(0xFF / 255.0f, 0x4C / 255.0f, 0x4C / 255.0f),
		new Color(0x93 / 255.0f, 0x24 / 255.0f, 0x24 / 255.0f),
		
		new Color(0x38 / 255.0f, 0x89 / 255.0f, 0x28 / 255.0f),
		new Color(0xB7 / 255.0f, 0x65 / 255.0f, 0x22 / 255.0f),
		
		new Color(0x80 / 255.0f, 0x80 / 255.0f, 0x80 / 255.0f),
		
		
		new Color(0xFD / 255.0f, 0x84 / 255.0f, 0xBD / 255.0f),
		new Color(0x26 / 255.0f, 0xA0 / 255.0f, 0xEE / 255.0f),
		new Color(0x2E / 255.0f, 0x60 / 255.0f, 0xFF / 255.0f),
		new Color(0xFF / 255.0f, 0x4C / 255.0f, 0x4C / 255.0f),
		
		new Color(0x42 / 255.0f, 0x2B / 255.0f, 0x19 / 255.0f),
		new Color(0x42 / 255.0f, 0x2B / 255.0f, 0x19 / 255.0f),
		new Color(0x42 / 255.0f, 0x2B / 255.0f, 0x19 / 255.0f),
		new Color(0x42 / 255.0f, 0x2B / 255.0f, 0x19 / 255.0f),
		new Color(0x42 / 255.0f, 0x2B / 255.0f, 0x19 / 255.0f),
	};
	
	/// <summary>
	/// The setting rows are numbered 0 to 3. setTouchConfig2 derives the row from a button index as
	/// (index − 1) / 2.
	/// </summary>
	public const int Config2_VIBE	 = 0;
	public const int Config2_BGM	 = 1;
	public const int Config2_SE	 = 2;
	public const int Config2_CONTROL	 = 3;
	/// <summary>
	/// The messages come in pairs, the ON message then the OFF message for each row, and are
	/// indexed by button index − 1. For example, button 3 gives row 1 with ON and shows entry 2.
	/// </summary>
	public static string[] Config2_STR = {
		"バイブレーション演出を\nＯＮにしました",
		"バイブレーション演出を\nＯＦＦにしました",
		
		"ＢＧＭをＯＮにしました",
		"ＢＧＭをＯＦＦにしました",
		
		"効果音をＯＮにしました",
		"効果音をＯＦＦにしました",
		
		"ネコを引っ張ってジャンプ\nさせます",
		"画面の好きなところを引っ\n張ってジャンプさせます",
	};
	
	/// <summary>
	/// The settings window shows this text when it opens and again when the timer in Update runs
	/// out.
	/// </summary>
	public static string Config2_STR_DEFAULT = "このウィンドウで\n各種設定ができます";
	
	/// <summary>
	/// The first element of each manualList_ row holds one of these kinds, and drawManualGUI uses
	/// it to decide whether the row is an image, a text block or an empty gap.
	/// </summary>
	public const int MANUAL_ID_IMG = 0;
	public const int MANUAL_ID_TEXT = 1;
	public const int MANUAL_ID_SPACE = 2;
	/// <summary>
	/// drawManualGUI and drawChObjectGUI set the GUI label font to this size times unitX, and
	/// getStrHeight uses it as a per-line height of 0.15.
	/// </summary>
	public const int MANUAL_FONT_SIZE = 15;
	public const int MANUAL_FONT_LINESPACE = 0;
	public const float MANUAL_SPACE_TOP = 0.15f;
	public const float MANUAL_SPACE_H = 0.1f;
	public const float MANUAL_SPACE_BTM = 0.15f;
	/// <summary>
	/// Besides their use in the manual, MANUAL_SPACE_H serves across the windows as the z step that
	/// puts buttons in front of the frame, and MANUAL_SPACE_IMG as the x offset from a parameter
	/// name to its stars.
	/// </summary>
	public const float MANUAL_SPACE_IMG = 0.8f;
	
	
	
	
	/// <summary>
	/// These ids index both MANUALIMG_IMG and MANUALIMG_SPACE. Id 1 is special-cased in
	/// drawManualGUI, which draws the title texture for it.
	/// </summary>
	public const int MANUALIMG_TEST1 = 0;
	public const int MANUALIMG_TITLELOGO	 = 1;
	public const int MANUALIMG_JAMP	 = 2;
	public const int MANUALIMG_JAMP_SUPER	 = 3;
	public const int MANUALIMG_JAMP_SUPER1	 = 4;
	public const int MANUALIMG_JAMP_SUPER2	 = 5;
	public const int MANUALIMG_ITEM3	 = 6;
	public const int MANUALIMG_ITEM00	 = 7;
	public const int MANUALIMG_ITEM01	 = 8;
	public const int MANUALIMG_ITEM02	 = 9;
	public const int MANUALIMG_UI_CHANGE	 = 10;
	public const int MANUALIMG_UI_HEART	 = 11;
	public const int MANUALIMG_UI_PAUSE	 = 12;
	public const int MANUALIMG_TIPS1_1	 = 13;
	public const int MANUALIMG_TIPS1_2	 = 14;
	public const int MANUALIMG_TIPS1_3	 = 15;
	public const int MANUALIMG_TIPS1_4	 = 16;
	public const int MANUALIMG_TIPSR1	 = 17;
	public const int MANUALIMG_TIPSR2	 = 18;
	public const int MANUALIMG_TIPSR3	 = 19;
	public const int MANUALIMG_TIPSR4	 = 20;
	public const int MANUALIMG_TIPSR5	 = 21;
	
	/// <summary>
	/// proc_buy's payType uses these same values as literals: 0 for coins and 1 for real money.
	/// </summary>
	private const int PAYTYPE_COIN = 0;
	private const int PAYTYPE_REALMONEY = 1;
	
	/// <summary>
	/// Maps a manual image id to an index in resAdvice_.img; for example, id 13 draws
	/// resAdvice_.img[2]. The entry for id 1 is never read because that id draws the title texture.
	/// </summary>
	public static int[] MANUALIMG_IMG = {
		11, // 0
		0, // 1
		20, // 2
		21, // 3
		22, // 4
		23, // 5
		11, // 6
		11, // 7
		12, // 8
		13, // 9
		15, // 10
		17, // 11
		16, // 12
		2, // 13
		3, // 14
		4, // 15
		5, // 16
		6, // 17
		7, // 18
		8, // 19
		9, // 20
		10, // 21
	};
	
	/// <summary>
	/// Vertical space reserved for each image id, in units that drawManualGUI multiplies by unitX ×
	/// 100. For example, 0.95 on a 640-pixel-wide screen (unitX 2) reserves 190 pixels.
	/// </summary>
	public static float[] MANUALIMG_SPACE = {
		1.00f,
		0.95f,
		0.84f,
		1.75f,
		1.65f,
		1.65f,
		
		0.65f,
		0.55f,
		0.55f,
		0.55f,
		
		0.55f,
		0.55f,
		0.55f,
		
		1.4f,
		1.5f,
		1.5f,
		
		1.5f,
		1.5f,
		1.5f,
		1.5f,
		1.5f,
		1.5f,
	};
	
	/// <summary>
	/// Text blocks of the manual in display order. init_manual loops over MANUAL_DATA_STR_SPACE and
	/// drawManualGUI reads this array with the same index, so both arrays must keep the same length
	/// (31 entries each).
	/// </summary>
	public static string[] MANUAL_DATA_STR = {
		"■ひっぱり!!ネコ番長\n\n\u3000ネコをジャンプさせて、\n様々な高層ビルを登頂する\nのを目指すステージクリア\nタイプのアクションゲーム\nです。",
		
		"■基本的なルール",
		
		"\u3000画面のどこでも好きな所を\n指でひっぱり、ネコをジャン\nプさせて屋上を目指します。\n\n\u3000屋上まで登りきることで\nステージクリアとなり、次\nステージのロックが解除さ\nれます。\n\n\u3000ゲーム中に入手できるコイ\nンはショップでゲームを有利\nに進めるアイテムを購入する\nことができます。\n\n\u3000ゲームは四季からなる４つ\nのエリアに分かれており、\n各エリアには９つのステージ\nが用意されています。",
		
		"■ジャンプについて\n\n\u3000ジャンプには通常のジャン\nプとは別にコンボジャンプと\nスーパー・ネコジャンプがあ\nり、それぞれのジャンプを使\nい分けることがゲームを有利\nに進めるカギになります。",
		
		"●コンボジャンプ",
		
		"\u3000ジャンプ中、空中でネコが\n回転し始めるタイミングに再\n度ジャンプをさせることで、\n足場がない所でも下に落ちる\nことなく最長で４回連続した\nジャンプを続けることができ\nます。\n\u3000また、３コンボ目で通り抜\nけられないブロックを壊すこ\nとができます。\n\u3000コンボジャンプを途切れる\nことなく続けることでコンボ\nボーナスが入り、総合スコア\nへ加算されます。",
		
		"●スーパー・ネコジャンプ",
		
		"\u3000ゲーム中にサカナを集める\nとネコは力を溜めることがで\nきます。",
		
		"\u3000サカナゲージがＭＡＸにな\nったとき、溜めてきた力が一\n気にバクハツして、ブロック\nさえ壊してしまうスーパー・\nネコジャンプが発動可能にな\nります。",
		
		"\u3000画面内の好きな所を押さえ\n続けてサカナゲージをＭＡＸ\nまでチャージし、指を放すと\nスーパー・ネコジャンプが発\n動します。",
		
		"■ブロック(足場)について\n\n\u3000通常はジャンプすることで\n下からブロックの上に乗るこ\nとができます。\n\u3000ブロックの中には、乗ると\n動くものや落ちるもの、通り\n抜けられないものまで、たく\nさんの種類があります。",
		
		"■コインについて\n\n\u3000ゲーム中に集めたコイン\nは、ショップでいろいろな\nアイテムを購入することがで\nきます。\n\u3000集めたコインはカラスに\nぶつかると落としてしまい\nますが、コインを守るアイ\nテムをショップで購入する\nこともできます。",
		
		"■ハートについて\n\n\u3000ゲームをプレイするには\nハートを１つ消費しますが、\n消費したハートは7分間で\n１つ回復します。\n\u3000また、ショップでハートを\n購入することもできます。",
		
		"■☆について\n\n\u3000リザルト画面で☆を３つ取\nると次のステージでは手持ち\nのネコが１匹増えて、ビル登\n頂にチャレンジできる回数が\n１回増えます。",
		
		"■ショップについて\n\n\u3000ショップにはネコをパワー\nアップさせるアイテムや新し\nい仲間のネコたちまで幅広く\n扱っています。\n\u3000ゲーム中に入手したコイン\nや現金を使ってアイテムを購\n入することができます。",
		
		"●ネコ\n\u3000最初から使えるシロ以外に\nもジャンプが得意、コインを\nしっかり守る、スーパー・ネ\nコジャンプのチャージ時間が\n短い等、それぞれ特技を持っ\nたネコ達がいます。\n\nネコのパラメータ\n・ジャンプ力：\n\u3000ジャンプの飛距離です。\n\n・しっかり度：\n\u3000カラスとぶつかったとき、\n\u3000コインをしっかりと守りま\n\u3000す。\n\n・チャージ力：\n\u3000スーパー・ネコジャンプに\n\u3000掛かるチャージ時間です。",
		
		"●アイテム\n\u3000ゲームを進めやすくする便\n利なアイテムがそろっていま\nす。\n\u3000ゲーム中に集めたコイン、\nまたは現金により購入できま\nす。\n\u3000ゲームが難しくなってきた\nらショップをのぞいてみるの\nも良いでしょう。\n\u3000ゲーム中に使用できるアイ\nテムは、それぞれ１ステージ\n分有効です。",
		
		"・マタタビ：",
		
		"\u3000スーパー・ネコジャンプ\n\u3000発動に必要なチャージ時\n\u3000間を短縮してくれます。",
		
		"・ネコ缶：",
		
		"\u3000通り抜けられないブロック\n\u3000を壊すことができるように\n\u3000なります。",
		
		"・がま口：",
		
		"\u3000カラスとぶつかったときに\n\u3000集めたコインを落としにく\n\u3000くしてくれます。",
		
		"・ハート：",
		
		"\u3000ゲームプレイ毎に消費する\n\u3000ハートを時間をかけずに回\n\u3000復することができます。",
		
		"■ゲーム中のボタンについて",
		
		"●ポーズボタン",
		
		"\u3000ゲームを一時中止します。\n設定を変更したりエリア選択\n画面に戻ることができます。",
		
		"●チェンジボタン",
		
		"\u3000最初からいるシロ以外の\nネコを購入した場合に表示\nされるようになります。\n\u3000ゲーム中でもチェンジボタ\nンを押すことで、ネコを変更\nすることができます。",
		
		"■ハイスコアを狙うには？\n\n\u3000ハイスコアを出す方法は\n１つだけではありません。\n・時間をかけずにビルの最上\n階まで登る\n\n・コインをより多く取る\n\n・コンボジャンプを多用する\n\n・アイテムを効果的に使用す\n\u3000る\n\n\u3000ジャンプテクニックを使い\n分けてハイスコアを狙いまし\nょう！",
	};
	
	/// <summary>
	/// BASE is the height of one text line and MA an extra margin. They are declared above
	/// MANUAL_DATA_STR_SPACE so they already hold their values when its static initializer runs;
	/// moved below it, they would still be 0.
	/// </summary>
	private static float BASE = 0.15f;
	
	private static float MA = 0.5f * 1.0f;
	
	/// <summary>
	/// Height of each manual text block: BASE times its line count plus MA, or about 1.5 × BASE for
	/// a one-line heading. For example, the first entry is 0.15 × 7 + 0.5 = 1.55.
	/// </summary>
	public static float[] MANUAL_DATA_STR_SPACE = {
		BASE * 7 + MA, 
		BASE * 1 * 1.5f,//(1)
		BASE * 18 + MA, 
		BASE * 8 + MA, 
		BASE * 1 * 1.5f,//(2)
		BASE * 14 + MA, 
		BASE * 1 * 1.5f,//(3)
		BASE * 3 * 1.2f, 
		BASE * 6 * 1.15f, 
		BASE * 5 + MA, 
		BASE * 9 + MA, 
		BASE * 11 + MA, 
		BASE * 8 + MA, 
		BASE * 7 + MA, 
		BASE * 9 + MA - 0.2f,
		BASE * 19 + MA, 
		BASE * 13 + MA - 0.1f, 
		BASE * 1 * 1.5f,//(4)
		BASE * 3 + MA - 0.2f,
		BASE * 1 * 1.5f,//(5)
		BASE * 3 + MA - 0.2f,
		BASE * 1 * 1.5f,//(6)
		BASE * 3 + MA - 0.2f, 
		BASE * 1 * 1.5f,//(7)
		BASE * 3 + MA,
		BASE * 1 * 2,//(8)
		BASE * 1 * 1.5f,//(9)
		BASE * 3 + MA,
		BASE * 1 * 1.5f,//(10)
		BASE * 6 + MA, 
		BASE * 13 * 1.2f + MA, 
	};
	
	/// <summary>
	/// Creates a window but does not draw it. init runs inside this call, before the caller can set
	/// any field, so callers set text_, catData_, value1_ and similar fields afterwards, then call
	/// createWindow and usually push.
	/// </summary>
	public static SubForm2 _Instantiate( int type )
	{
		GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/DrawObj/DrawObj"));
		// The component is fetched by its type name string, so the DrawObj prefab must carry a
		// SubForm2 component.
		SubForm2 comp = (SubForm2)obj.GetComponent("SubForm2");
		comp.init( type );
		
		// Registers the window with AppData2's touch-form list; pop later removes it with
		// pop_touchForm.
		AppData2.getInstance().push_touchForm( comp );
		
		return comp;
	}
	
	/// <summary>
	/// Cached AppData2 singleton, set in init, that gives access to save data, resources and scene
	/// changes.
	/// </summary>
	public AppData2 apdat_;
	 
	
	public int type_;
	
	
	/// <summary>
	/// Every child that the drawing helpers create is added here. clean destroys them all, and
	/// createWindow replaces the list on each rebuild.
	/// </summary>
	public List<GameObject> objList_;//描画用 ポップアップ
	
	
	/// <summary>
	/// Message body for the dialog and settings types; setTouchConfig2 and
	/// createWindow_TERMS_OF_USE_NOTE overwrite it.
	/// </summary>
	public string text_;
	
	
	/// <summary>
	/// Stage-info item toggles, one per item slot, each 0 or 1. The value handlers flip them,
	/// Update mirrors them onto markers, and proc_pushButton_next copies them to save ints 11 to
	/// 13.
	/// </summary>
	private int[] ary1_;
	
	
	/// <summary>
	/// Stage-info marker sprites whose visibility Update sets from ary1_ each frame.
	/// </summary>
	private GameObject[] objAry_;
	/// <summary>
	/// Rival cat sprite on the stage-info window; it stays null when the stage has no rival, and
	/// Update skips it in that case.
	/// </summary>
	private GameObject objRivalCat_;
	/// <summary>
	/// Number displays for the stage-info rows; clean releases them through NumberObj.delete rather
	/// than Destroy.
	/// </summary>
	private NumberObj[] numberObjAry_;
	
	/// <summary>
	/// What these two values mean depends on type_. In the shop window they are the category and
	/// the item index in ShopForm.itemList_, in cat selection value1_ is the list index, and in the
	/// settings window value1_ is the countdown to restoring the default text.
	/// </summary>
	public int value1_;
	public int value2_;
	
	
	/// <summary>
	/// Counts Update calls since creation; the advice, terms-note and billing-return windows use it
	/// as a time gate.
	/// </summary>
	private int frame_;
	
	public SubForm2 dialog_;
	 
	
	/// <summary>
	/// Tells a TYPE_DIALOG window which PROCID_ action to run when closed; PROCID_NONE gives an
	/// ordinary close.
	/// </summary>
	public int procId_;
	
	/// <summary>
	/// createWindow saves the window rectangle here for OnGUI; the GUI draw methods receive it but
	/// compute their own pixel layout.
	/// </summary>
	public Vector3 window_leftTopPos_world_;
	public float window_width_;
	public float window_height_;
	
	public GUISkin gui_skin;
	
	/// <summary>
	/// inertia holds the last drag delta and decays after release. mouse_old_pos equal to
	/// Vector2.zero means there is no previous mouse sample yet.
	/// </summary>
	private float inertia;
	private Vector2 mouse_old_pos;
	
	public CatData catData_;
	public List<CatData> catDataList_;
	public ItemData itemData_;
	public AdviceData adviceData_;
	
	/// <summary>
	/// Each row is {kind, height, id}, built by init_manual; manualTotalHeight_ is the sum of the
	/// heights and sets the scroll content size.
	/// </summary>
	public List<float[]> manualList_;
	public float manualTotalHeight_;
	
	/// <summary>
	/// Each row is {billing id, height, name, purchase time string}, built by
	/// init_billing_purchaseHistory; chObjectTotalHeight_ is the sum of the heights.
	/// </summary>
	public List<object[]> chObjectList_;
	public float chObjectTotalHeight_;
	
	public Texture[] MANUAL_DATA_TEXTURE;
	
	private Vector2 scrollViewVector = Vector2.zero; 
        private string innerText = "I am inside the ScrollView";
        
	void Start (){}
	
	/// <summary>
	/// Runs once from _Instantiate. It sets the form id, layer and opening sound, then prepares
	/// per-type data that createWindow will read.
	/// </summary>
	private void init( int type )
	{
		setFormId(5);
		
		apdat_ = AppData2.getInstance();
		
		type_ = type;
		
		
		
		// Every drawing helper copies the parent's layer to the children it creates, so the whole
		// window renders on layer 9.
		gameObject.layer = 9;
		
		SoundManager2.Instance.PlaySE( 53 );
		
		
		
		if( type_ == TYPE_TEST_DIALOG ){
			
		}
		else if( type_ == TYPE_STAGE_INFO ){
			// Starts with all three item slots off.
			ary1_ = new int[3];
		}
		else if( type_ == TYPE_SHOP_CONFIRM || type_ == TYPE_DIALOG || type_ == TYPE_DIALOG2 ||
			type_ == TYPE_DIALOG2_RECOVER_HEART || type_ == TYPE_DIALOG2_SELECT_AREA ||
			type_ == TYPE_DIALOG2_RETRY || type_ == TYPE_DIALOG2_TERMSOFUSE ||
			type_ == TYPE_DIALOG2_SENDSAVEDATA || type_ == TYPE_DIALOG2_QUITGAME || 
			type_ == TYPE_DIALOG2_RETURN_STAGE || type_ == TYPE_DIALOG2_HEART0_MOVESHOP ||
			 type_ == TYPE_MAIN_PAUSE ){
			
		}
		else if( type_ == TYPE_CONFIG ){
			text_ = Config2_STR_DEFAULT;
		}
		else if( type_ == TYPE_MANUAL ){
			init_manual();
		}
		else if( type_ == TYPE_CAT_NAME_FIRST || type_ == TYPE_CAT_NAME ){
		}
		else if( type_ == TYPE_CAT_SELECT ){
			
			// Lists only cats whose state_ is 1. createWindow_CAT_SELECT indexes this list with
			// value1_, so it needs at least one entry.
			catDataList_ = new List<CatData>();
			foreach(CatData catData in apdat_.catData_ ){
				if( catData.state_ == 1 ){
					catDataList_.Add( catData );
				}
			}
			
			// value1_ gets the position of the matching id in the full catData_ array, not in the
			// filtered list. It stays 0 when catData_ is null or no id matches.
			if( catData_ != null ){
				for(int ch1=0;ch1<apdat_.catData_.GetLength(0);ch1++ ){
					CatData ch_catData = apdat_.catData_[ch1];
					if( catData_.id_ == ch_catData.id_ ){
						value1_ = ch1;
						break;
					}
				}
			}
		}
		else if( type_ == TYPE_PLAYRECORD ){
		}
		else if( type_ == TYPE_ADVICE ){
		}
		else if( type_ == TYPE_TERMS_OF_USE ){
		}
		else if( type_ == TYPE_TERMS_OF_USE_NOTE ){
		}
		else if( type_ == TYPE_SEND_SAVEDATA ){
		}
		else if( type_ == TYPE_BILLING_RETURN ){
		}
		else if( type_ == TYPE_BILLING_PURCHASEHISTORY ){
			// Builds the purchase-history rows that OnGUI draws.
			init_billing_purchaseHistory();
		}
		else if( type_ == TYPE_NODISP_SCREENSHOTWINDOW ){
		}
	}
	
	/// <summary>
	/// Destroys every tracked child, newest first, and releases the number displays. The GameObject
	/// itself survives, so handlers can call createWindow again to redraw with new values.
	/// </summary>
	private void clean()
	{
		if( objList_ != null ){
			for( int ch1=objList_.Count-1;ch1>=0;ch1-- ){
				Destroy( objList_[ch1] );
			}
		}
		
		if( objAry_ != null ){
			for( int ch1=objAry_.GetLength(0)-1;ch1>=0;ch1-- ){
				if( objAry_[ch1] != null ){
					Destroy( objAry_[ch1] );
				}
			}
		}
		
		if( numberObjAry_ != null ){
			for( int ch1=numberObjAry_.GetLength(0)-1;ch1>=0;ch1-- ){
				if( numberObjAry_[ch1] != null ){
					numberObjAry_[ch1].delete();
				}
			}
		}
	}
	
	/// <summary>
	/// Full teardown: the children first, then the window object itself.
	/// </summary>
	private void delete()
	{
		clean();
		
		Destroy( gameObject );
	}
	
	/// <summary>
	/// Per-frame logic for each type: animation, timers and tap-to-close rules. Button presses
	/// arrive through the proc_* handlers instead.
	/// </summary>
	void Update () {
		frame_ ++;
		
		
		
		if( type_ == TYPE_TEST_DIALOG ){
			
			
			
		}
		else if( type_ == TYPE_STAGE_INFO ){
			
			
			if( objRivalCat_ != null ){
				// Integer division gives 160 for the first 20 of every 40 frames and 161 for the
				// rest, so the rival cat switches between two sprites every 20 updates.
				int n = 160 + frame_ % 40 / 20;
				objRivalCat_.GetComponent<SpriteRenderer>().sprite = apdat_.resCat_.img[n];
			}
			
			// Shows a slot's marker exactly when its toggle is 1.
			for(int ch1=0;ch1<ary1_.GetLength(0);ch1++ ){
				objAry_[ch1].renderer.enabled = ary1_[ch1] == 1;
			}
		}
		else if( type_ == TYPE_SHOP_CONFIRM ){
			
		}
		else if( type_ == TYPE_DIALOG || type_ == TYPE_DIALOG2 || 
			type_ == TYPE_DIALOG2_RECOVER_HEART ||
			type_ == TYPE_DIALOG2_SELECT_AREA ||
			type_ == TYPE_DIALOG2_RETRY ||
			type_ == TYPE_DIALOG2_SENDSAVEDATA ||
			type_ == TYPE_DIALOG2_QUITGAME ||
			type_ == TYPE_DIALOG2_RETURN_STAGE ||
			type_ == TYPE_DIALOG2_TERMSOFUSE ||
			type_ == TYPE_MAIN_PAUSE ){
			
		}
		else if( type_ == TYPE_CONFIG ){
			
			// setTouchConfig2 sets value1_ to −150, so 150 updates later it reaches 0 and the
			// window is redrawn with the default message. Counting up from 0 it never hits 0 again
			// until another setting is touched.
			value1_ ++;
			if( value1_ == 0 ){
				text_ = Config2_STR_DEFAULT;
				clean();
				createWindow();
			}
		}
		else if( type_ == TYPE_MANUAL ){
			// Drag scrolling for the manual's GUI scroll view.
			updateManualGUI();
		}
		else if( type_ == TYPE_CAT_NAME_FIRST || type_ == TYPE_CAT_NAME ){
			
		}
		else if( type_ == TYPE_CAT_SELECT ){
			
		}
		else if( type_ == TYPE_PLAYRECORD ){
			
		}
		else if( type_ == TYPE_ADVICE ){
			
			// Taps in the first 20 updates are ignored. A window whose advice has flag bit 1 set
			// cannot be closed by a tap here.
			if( Input.GetMouseButtonDown(0) && frame_ >= 20 && !BitUtil2.check( adviceData_.flag_, 1 ) ){
				SoundManager2.Instance.PlaySE( 54 );
				pop();
			}
		}
		else if( type_ == TYPE_TERMS_OF_USE ){
		}
		else if( type_ == TYPE_TERMS_OF_USE_NOTE ){
			
			// Leaves for the title scene on a tap, or on its own after 480 updates.
			if( Input.GetMouseButtonDown(0) || frame_ >= 480 ){
				
				apdat_.moveScene( AppData2.FORMID_TITLE );
			}
		}
		else if( type_ == TYPE_BILLING_RETURN ){
			
			// Ignores taps for the first 60 updates, then closes on a tap or on its own at 240.
			if( frame_ >= 60 ){
				if( Input.GetMouseButtonDown(0) || frame_ >= 240 ){
					
					pop();
				}
			}
		}
		else if( type_ == TYPE_BILLING_PURCHASEHISTORY ){
			updateManualGUI();
		}
		else if( type_ == TYPE_NODISP_SCREENSHOTWINDOW ){
			// While the Menu key is held, saves a screenshot named after the current millisecond
			// time; a tap closes the window instead.
			if( Input.GetKey( KeyCode.Menu ) ){
				Application.CaptureScreenshot( java.lang.System.currentTimeMillis()+".png");
			}
			else if( Input.GetMouseButtonDown(0) ){
				pop();
			}
		}
	}
	
	
	/// <summary>
	/// Computes the window size for type_, shrinks it while the main game form exists, centres it
	/// on the camera, then draws the backdrop, the frame and the type-specific content. Handlers
	/// call it again after clean to redraw.
	/// </summary>
	public void createWindow()
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		
		
		
		float width = 200.0f; 
		float height = 200.0f;
		// cat_num selects the frame style passed to createWindowBack: values below 3 use one set
		// of slice sizes, and every other value uses another.
		int cat_num = 4;
		
		if( type_ == TYPE_TEST_DIALOG ){
		 
			width = 200.0f; 
			height = 200.0f;
			cat_num = 3;
		}
		else if( type_ == TYPE_STAGE_INFO ){
		 
			width = 256.0f; 
			height = 304.0f;
			cat_num = 3;
		}
		else if( type_ == TYPE_SHOP_CONFIRM ){
		 
			width = 256.0f; 
			height = 360.0f; 
			cat_num = 4;
			
			// Category 0 has room for the cat parameter rows, so the window is 48 taller.
			if( value1_ == 0 ){
				height += 48;
			}
		}
		else if( type_ == TYPE_DIALOG || type_ == TYPE_DIALOG_INIT_SELECTBILLINGITEM ){
		 
			width = 256.0f;
			height = 160.0f;
			cat_num = 5;
		}
		else if( type_ == TYPE_DIALOG2 ){
		 
			width = 256.0f;
			height = 160.0f;
			cat_num = 5;
			
		}
		else if( type_ == TYPE_DIALOG2_RECOVER_HEART || 
			type_ == TYPE_DIALOG2_SELECT_AREA ||
			type_ == TYPE_DIALOG2_RETRY ||
			type_ == TYPE_DIALOG2_TERMSOFUSE ||
			type_ == TYPE_DIALOG2_SENDSAVEDATA ||
			type_ == TYPE_DIALOG2_QUITGAME ||
			type_ == TYPE_DIALOG2_RETURN_STAGE ||
			type_ == TYPE_DIALOG2_HEART0_MOVESHOP ){
			 
			width = 256.0f;
			height = 181.0f;
			cat_num = 5;
			
		}
		else if( type_ == TYPE_MAIN_PAUSE ){
		 
			
			width = 256.0f;
			height = 192.0f;
			cat_num = 3;
			
		}
		else if( type_ == TYPE_CONFIG ){
		 
			width = 256.0f;
			height = 304.0f;
			cat_num = 3;
		}
		else if( type_ == TYPE_MANUAL ){
		 
			width = 256.0f; 
			height = 400.0f;
			cat_num = 3;
		}
		else if( type_ == TYPE_CAT_NAME_FIRST || type_ == TYPE_CAT_NAME ){
			
			width = 256.0f;
			height = 200.0f; 
			cat_num = 3;
			
		}
		else if( type_ == TYPE_CAT_SELECT ){
			
			
			width = 256.0f;
			height = 314.0f; 
			cat_num = 3;
		}
		else if( type_ == TYPE_PLAYRECORD ){
			
			width = 256.0f;
			height = 360.0f; 
			cat_num = 3;
		}
		else if( type_ == TYPE_ADVICE ){
			
			width = 280.0f;
			cat_num = 1;
			
			// Line count is the number of "\n" characters plus one, with a minimum of 4; for
			// example, "a\nb" counts 2 and is raised to 4.
			float ch_textLineNum1 = 1;
			
			
			int ch1 = 0;
			while (true) {
				ch1 = adviceData_.explain_.IndexOf( "\n",  ch1);
				if(ch1 == -1) {
					break;
				}
				ch1 ++;
				ch_textLineNum1 ++;
			}
			
			if( ch_textLineNum1 < 4 ){
				ch_textLineNum1 = 4;
			}
			
			
			float noteUpperMargin = 12;
			float noteBtmMargin = 18;
			float charUpsideDown = 4;
			AdviceData adviceData = adviceData_;
			int adviceImg = adviceData.imgIndex_;
			Sprite sprite = apdat_.resAdvice_.img[adviceImg];
			// Height = note image height + 24 + 18 per line + 4 per gap between lines. A 100-pixel
			// image with 4 lines gives 100 + 24 + 72 + 12 = 208, and the 4-line adjustment below
			// adds 10 for 218.
			height = sprite.texture.height + noteUpperMargin*2 + noteBtmMargin * ch_textLineNum1 + charUpsideDown*(ch_textLineNum1-1);
			
			// Small extra padding for some line counts.
			if( ch_textLineNum1 == 3 ){
				height += 0;
			}
			else if( ch_textLineNum1 == 4 ){
				height += 10;
			}
			else if( ch_textLineNum1 == 5 ){
				height += 5;
			}
			else if( ch_textLineNum1 == 6 ){
				height += 0;
			}
			else if( ch_textLineNum1 == 7 ){
				height += 0;
			}
			
			
			AppData2.Log( "SubForm2.cs ch textLineNum = "+ch_textLineNum1 );
		}
		else if( type_ == TYPE_TERMS_OF_USE ){
			
			width = 280.0f;
			height = 158.0f;
			cat_num = 5;
			
		}
		else if( type_ == TYPE_TERMS_OF_USE_NOTE ){
			
			width = 280.0f;
			height = 250.0f;
			cat_num = 5;
			
		}
		else if( type_ == TYPE_SEND_SAVEDATA ){
			
			width = 280.0f;
			height = 224.0f;
			cat_num = 5;
			
		}
		else if( type_ == TYPE_BILLING_RETURN ){
			
			width = 280.0f;
			height = 160.0f;
			cat_num = 5;
		}
		else if( type_ == TYPE_BILLING_PURCHASEHISTORY ){
			
			width = 256.0f; 
			height = 400.0f;
			cat_num = 3;
		}
		else if( type_ == TYPE_NODISP_SCREENSHOTWINDOW ){
			
			width = 280.0f;
			height = 160.0f;
			cat_num = 5;
		}
		
		
		// Inside a game the window shrinks to three quarters; for example, 256 × 160 becomes 192 ×
		// 120.
		if( isMainFormExist ){
			width = width * 3 / 4;
			height = height * 3 / 4;
		}
		
		objList_ = new List<GameObject>();
		
		
		
		// Dividing pixels by 100 converts them to world units. The left-top corner sits half the
		// width left and half the height up from the viewport centre.
		Vector3 leftTop_worldPos = Camera.main.ViewportToWorldPoint(new Vector2( 0.5f, 0.5f ));
		Vector3 drawPos_leftTopPos = new Vector3( leftTop_worldPos.x - width/2/100, leftTop_worldPos.y + height/2/100, 0 );
		
		if( isMainFormExist ){
			// While the main form exists, the window moves up by 0.07 world units.
			drawPos_leftTopPos = new Vector3( drawPos_leftTopPos.x, drawPos_leftTopPos.y + 0.07f, drawPos_leftTopPos.z );
		}
		
		
		window_leftTopPos_world_ = new Vector3( drawPos_leftTopPos.x, drawPos_leftTopPos.y, drawPos_leftTopPos.z );
		window_width_ = width;
		window_height_ = height;
		
		
		// These two viewport points lie 10% beyond opposite screen corners, so the backdrop
		// overshoots every edge. The division by 0.32 treats the backdrop sprite as 0.32 world
		// units on a side.
		Vector3 gui_rt = Camera.main.ViewportToWorldPoint(new Vector2( 1.0f + 0.1f, 0 - 0.1f ));
		Vector3 gui_lb = Camera.main.ViewportToWorldPoint(new Vector2( 0 - 0.1f, 1.0f + 0.1f ));
		
		float ch_pos_x = gui_lb.x;
		float ch_pos_y = gui_lb.y;
		float ch_pos_z = 1;
		
		float ch_scale_x = (gui_rt.x - gui_lb.x) / 0.32f;
		float ch_scale_y = (gui_lb.y - gui_rt.y) / 0.32f;
		
		// The backdrop sits at z 0.8, and its colour is set to 20% opacity.
		GameObject bk_obj = getDrawObjSprite( gameObject, new Vector3( ch_pos_x, ch_pos_y, ch_pos_z - 0.2f ), new Vector3( ch_scale_x, ch_scale_y, 1 ), apdat_.resCom_.img[39], ref objList_ );
		bk_obj.GetComponent<SpriteRenderer>().color = new Color( 1,1,1, 0.2f );
		
		// The frame is drawn before the content, so its pieces come first in objList_.
		createWindowBack( cat_num, drawPos_leftTopPos, width, height );
		
		if( type_ == TYPE_TEST_DIALOG ){
			createWindow_TEST_DIALOG( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_STAGE_INFO ){
			createWindow_STAGE_INFO( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_SHOP_CONFIRM ){
			createWindow_SHOP_CONFIRM( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_DIALOG || type_ == TYPE_DIALOG_INIT_SELECTBILLINGITEM ){
			createWindow_DIALOG( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_DIALOG2 || 
			type_ == TYPE_DIALOG2_RECOVER_HEART ||
			type_ == TYPE_DIALOG2_SELECT_AREA ||
			type_ == TYPE_DIALOG2_RETRY ||
			type_ == TYPE_DIALOG2_TERMSOFUSE ||
			type_ == TYPE_DIALOG2_SENDSAVEDATA ||
			type_ == TYPE_DIALOG2_QUITGAME ||
			type_ == TYPE_DIALOG2_RETURN_STAGE ||
			type_ == TYPE_DIALOG2_HEART0_MOVESHOP ){
			createWindow_DIALOG2( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_MAIN_PAUSE ){
			createWindow_MAIN_PAUSE( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_CONFIG ){
			createWindow_Config2( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_MANUAL ){
			createWindow_MANUAL( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_CAT_NAME_FIRST || type_ == TYPE_CAT_NAME ){
			createWindow_CAT_NAME( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_CAT_SELECT ){
			createWindow_CAT_SELECT( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_PLAYRECORD ){
			createWindow_PLAYRECORD( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_ADVICE ){
			createWindow_ADVICE( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_TERMS_OF_USE ){
			createWindow_TERMS_OF_USE( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_TERMS_OF_USE_NOTE ){
			createWindow_TERMS_OF_USE_NOTE( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_SEND_SAVEDATA ){
			createWindow_SEND_SAVEDATA( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_BILLING_RETURN ){
			createWindow_BILLING_RETURN( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_BILLING_PURCHASEHISTORY ){
			createWindow_BILLING_PURCHASEHISTORY( drawPos_leftTopPos, width, height );
		}
		else if( type_ == TYPE_NODISP_SCREENSHOTWINDOW ){
			
		}
	}
	
	/// <summary>
	/// Draws a nine-slice frame. Piece ch1 goes to row ch1 / 3 and column ch1 % 3; corners keep
	/// scale 1, while edges and the centre stretch to fill the requested size. The height factor is
	/// 0.75 inside a game, and the width factor is 1 either way.
	/// </summary>
	private void createWindowBack( int windowType, Vector3 leftTopPos, float width, float height )
	{
		float bkBtmRight_width_scale = apdat_.isExistMainForm()?1f:1f;
		float bkBtmRight_height_scale = apdat_.isExistMainForm()?0.75f:1f;
		for( int ch1=0;ch1<9;ch1++ ){
			int ch3 = ch1 / 3;
			int ch4 = ch1 % 3;
			
			float ch5 = 0;
			float ch6 = 0;
			float scale_x = 1.0f;
			float scale_y = 1.0f;
			// Style below 3: 25-pixel borders and a 70-pixel middle piece. For width 256 the
			// middle column starts at 0.25 with scale (256 − 50) / 70 ≈ 2.94, and the right column
			// sits at 2.56 − 0.25 = 2.31.
			if( windowType < 3 ){
				if( ch4 == 1 ){
					ch5 = 0.25f * bkBtmRight_width_scale;
					scale_x = (width - 50*bkBtmRight_width_scale) / 70;
					
				}else if( ch4 == 2 ){
					ch5 = width/100 - 0.25f*bkBtmRight_width_scale;
				}
				
				if( ch3 == 1 ){
					ch6 = -0.25f*bkBtmRight_height_scale;
					scale_y = (height - 50*bkBtmRight_height_scale) / 70;
					
				}else if( ch3 == 2 ){
					ch6 = -height/100+0.25f*bkBtmRight_height_scale;
				}
			}
			else{
				// Other styles: 30-pixel sides, a 60-pixel top band and a 30-pixel middle piece.
				// For height 160 the middle row starts at −0.6 with scale (160 − 90) / 30 ≈ 2.33,
				// and the bottom row sits at −1.6 + 0.3 = −1.3.
				if( ch4 == 1 ){
					ch5 = 0.30f*bkBtmRight_width_scale;
					scale_x = (width - 60*bkBtmRight_width_scale) / 60;
					
				}else if( ch4 == 2 ){
					ch5 = width/100 - 0.30f*bkBtmRight_width_scale;
				}
				
				if( ch3 == 1 ){
					ch6 = -0.60f*bkBtmRight_height_scale;
					scale_y = (height - 90*bkBtmRight_height_scale) / 30;
					
				}else if( ch3 == 2 ){
					ch6 = -height/100+0.30f*bkBtmRight_height_scale;
				}
			}
			
			// Each style occupies nine consecutive sprites in resGUI_.img, starting at windowType
			// × 9.
			getDrawObjSprite( gameObject, new Vector3( leftTopPos.x + ch5, leftTopPos.y + ch6, leftTopPos.z ), new Vector3( scale_x, scale_y, 1 ), apdat_.resGUI_.img[windowType*9 + ch1], ref objList_ );
		}
	}
	
	private void createWindow_TEST_DIALOG( Vector3 leftTopPos, float width, float height )
	{
		// The three texts are centred on the window; the OK button is placed under the third text
		// and closes the window.
		getDrawObjText( gameObject, "メッセージ", new Vector3( leftTopPos.x + width/2/100, leftTopPos.y - 0.3f, leftTopPos.z ), 20, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		getDrawObjText( gameObject, text_, new Vector3( leftTopPos.x + width/2/100, leftTopPos.y - 0.8f, leftTopPos.z ), 12, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		getDrawObjText( gameObject, "ＯＫ", new Vector3( leftTopPos.x + width/2/100, leftTopPos.y - 1.6f, leftTopPos.z ), 12, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		getDrawObjSpriteButton( 0, gameObject, new Vector3( leftTopPos.x -0.25f + width/2/100, leftTopPos.y - 1.57f, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( 50/96f, 19/32.0f, 1 ), apdat_.resCom_.img[0], gameObject, "proc_pushButton_close", ref objList_ );
	}
	
	
	/// <summary>
	/// Stage details for the stage selected in save ints 9 and 10, which store 0-based indices; the
	/// title adds 1 to each.
	/// </summary>
	private void createWindow_STAGE_INFO( Vector3 leftTopPos, float width, float height )
	{
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = drawY;
		
		int areaNum = apdat_.save_.ints[9]+1;
		int stageNum = apdat_.save_.ints[10]+1;
		StageData stageData = apdat_.getStageData( areaNum, stageNum );
		
		ch3 = leftTopPos.x + width/2/100;
		ch4 = drawY + -0.24f;
		getDrawObjText( gameObject, "ステージ "+areaNum+"-"+stageNum, new Vector3( ch3, ch4, leftTopPos.z ), 20, TextAnchor.MiddleCenter, getTextColor(TEXTCOLORID_ENGINES), ref objList_ );
		
		ch4 = drawY - 0.48f;
		for(int ch5=0;ch5<3;ch5++ ){
			ch3 = drawX + 0.64f + 0.4f*ch5;
		}
		
		float star_sizeX = 0.5f;
		
		float star_imgW = 0.75f * star_sizeX;
		float ch_masu = 0.16f;
		
		// The star row is centred: it starts one star plus one gap plus half a star left of the
		// window's centre line.
		ch3 = leftTopPos.x + width/2/100 - star_imgW/2 - (star_imgW + ch_masu);
		ch4 = drawY - 0.48f - MANUAL_SPACE_H + 0.06f + 0.05f;
		
		// Each of the three stars stands for two points of starNum_ (see draw_star).
		draw_star( gameObject, ch3, ch4, leftTopPos.z - 0.2f, stageData.starNum_, 3, star_imgW, ch_masu, ref objList_, true, new Vector3( star_sizeX, star_sizeX, 1 ) );
		
		// The rival cat sprite exists only when the stage has rivals; Update animates it.
		if( stageData.rivalNum_ > 0 ){
			objRivalCat_ = getDrawObjSprite( gameObject, new Vector3( ch3+2-0.33f, ch4+0.02f-0.24f, leftTopPos.z - 0.2f ), new Vector3( 1, 1, 1 ), apdat_.resCat_.img[160], ref objList_ );
		}
		
		ch2 = drawY - 0.96f;
		ch3 = drawX + 0.16f;
		// Three rows: high score, maximum combo, and building height, which is stageNum_ × 3.
		numberObjAry_ = new NumberObj[3];
		for(int ch5=0;ch5<numberObjAry_.GetLength(0);ch5++ ){
			ch4 = ch2 + -0.32f*ch5;
			
			string str1 = string.Empty;
			
			if( ch5 == 0 ){
				str1 = "ハイスコア";
			}else if( ch5 == 1 ){
				str1 = "最大コンボ";
			}else if( ch5 == 2 ){
				str1 = "ビルの高さ";
			}
			
			getDrawObjText( gameObject, str1, new Vector3( ch3 + 0.48f, ch4, leftTopPos.z - 0.2f ), 16, TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_LIGHT_BLUE), ref objList_ );
			int number = 0;
			
			if( ch5 == 0 ){
				number = (int)stageData.highScore_;
			}else if( ch5 == 1 ){
				number = stageData.maxComboNum_;
			}else if( ch5 == 2 ){
				number = stageData.stageNum_ * 3;
			}
			
			// The third row's number moves 0.16 left, and an extra sprite from resCom_ at index
			// 218 is drawn at the same spot.
			float numX = ch3+2.11f+((ch5==2?-0.16f:0));
			
			numberObjAry_[ch5] = NumberObj._Instantiate( gameObject );
			numberObjAry_[ch5].setNumber( 1, new Vector3( numX, ch4+0.02f, leftTopPos.z - 0.2f ), (long)number, 10, 0, 2, false );
			
			if( ch5 == 2 ){
				int cur_mainGame_itemId = 218;
				getDrawObjSprite( gameObject, new Vector3( numX, ch4+0.02f, leftTopPos.z - 0.2f ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[cur_mainGame_itemId], ref objList_ );
			}
		}
		
		float arrowSpace1 = 0.26f;
		float arrowSpace2 = 0.32f + arrowSpace1;
		// Three item slots 0.58 apart; starting 0.74 left of centre puts the middle slot 0.16
		// right of it.
		ch3 = leftTopPos.x + width/2/100 - ( 0.48f + arrowSpace1 );
		ch4 = drawY - 1.6f - 0.32f;
		objAry_ = new GameObject[3];
		for(int ch5=0;ch5<3;ch5++ ){
			ch2 = ch3 + arrowSpace2 * ch5;
			
			objAry_[ch5] = getDrawObjSprite( gameObject, new Vector3( ch2, ch4, leftTopPos.z - 0.2f ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[36], ref objList_ );
			// The marker starts hidden; Update shows it once the slot's toggle becomes 1.
			objAry_[ch5].renderer.enabled = false;
			
			// An invisible button covers each slot and calls proc_pushButton_value1, 2 or 3 to
			// toggle that item.
			GameObject ch_obj = getDrawObjSpriteButton( 0, gameObject, new Vector3( ch2, ch4, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( 32/96f, 32/32.0f, 1 ), apdat_.resCom_.img[0], gameObject, "proc_pushButton_value"+(ch5+1), ref objList_ );
			ch_obj.renderer.enabled = false;
			ch_obj.GetComponent<SpriteButton>().off_image = apdat_.resCom_.img[0];
			
			int itemImg = 0;
			if( ch5 == 0 ){
				itemImg = 10;
			}else if( ch5 == 1 ){
				itemImg = 12;
			}else if( ch5 == 2 ){
				itemImg = 11;
			}
			
			getDrawObjSprite( gameObject, new Vector3( ch2, ch4, leftTopPos.z - 0.2f ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[itemImg], ref objList_ );
			
			// The number under each slot is the count of that item held.
			int numVal = ItemData.getMainGameItemNum( ch5 );
			GameObject numObj = getDrawObjNumber( gameObject, 1, numVal, new Vector3( ch2+0.16f, ch4-0.22f, leftTopPos.z - 0.3f ), 10, -0.01f, 0, false, ref objList_, 1 );
		}
		
		ch3 = leftTopPos.x + width/2/100 - 1.04f;
		ch4 = drawY - 2.15f - 0.32f;
		for(int ch5=0;ch5<2;ch5++ ){
			ch2 = ch3 + 1.12f*ch5;
			
			// Two buttons: start calls proc_pushButton_next, back calls proc_pushButton_close.
			getDrawObjSpriteButton( 0, gameObject, new Vector3( ch2, ch4, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( 96/96f, 32/32.0f, 1 ), apdat_.resCom_.img[0], gameObject, ch5==0?"proc_pushButton_next":"proc_pushButton_close", ref objList_ );
			string str1 = ch5==0?"スタート":"戻る";
			int text_color_id = ch5==0? TEXTCOLORID_BLUE: TEXTCOLORID_RED;
			
			getDrawObjText( gameObject, str1, new Vector3( ch2+0.48f, ch4-0.07f, leftTopPos.z - 0.2f ), 18, TextAnchor.UpperCenter, getTextColor(text_color_id), ref objList_ );
		}
	}
	
	
	/// <summary>
	/// Shop item details for ShopForm.itemList_[value1_][value2_]: icon, name, explanation, cat
	/// parameters for category 0, prices and buy buttons. The arrow buttons change value2_ and
	/// redraw.
	/// </summary>
	private void createWindow_SHOP_CONFIRM( Vector3 leftTopPos, float width, float height )
	{
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;
		float ch6 = 0;
		float ch7 = 0;
		
		ItemData itemData = ShopForm.itemList_[value1_][value2_];
		
		
		// Vertical anchors. ch_y6 and ch_y7 place the prices and buttons when no parameter rows
		// are shown; ch_y9 and ch_y10 sit lower to make room for them.
		float drawSerif = drawY - 0.48f;//48
   		
   		float ch_y3 = drawSerif -0.48f;
   		
   		float ch_y4 = ch_y3 - 0.16f;
   		
   		float ch_y5 = ch_y4 -0.4f + 0.08f;
   		
   		float ch_y6 = ch_y5 -0.64f;
   		
   		float ch_y7 = ch_y6 - 1.02f + 0.4f;
   		
   		float ch_y8 = ch_y5 -0.48f;
   		
   		float ch_y9 = ch_y8 -0.64f;
   		
   		float ch_y10 = ch_y9 - 1.02f + 0.4f;
   		
		

		ch5 = leftTopPos.x + width/2/100;
		ch6 = drawSerif + 0.32f;
		getDrawObjText( gameObject, "詳細", new Vector3( ch5, ch6, drawZ-MANUAL_SPACE_H ), 16, TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_DARK_GREEN), ref objList_ );
		
		ch1 = drawX + width/2/100;
		ch2 = drawY - 0.48f; 
		ch7 = 1.0f;
		for(int ch8=0;ch8<2;ch8++ ){
			// These x values do not include drawX: with ch7 = 1 they are −0.82 and 0.50 for the
			// left and right arrows.
			ch5 = -ch7/2 - 0.32f + (0.32f+ch7) * ch8;
			ch6 = ch2 - 0.16f;
			// The arrows call proc_pushButton_value1 and value2, which step to the previous or
			// next item with wrap-around.
			getDrawObjSpriteButton( SPRITEBUTTON_ID_SELECTBUTTON_32, gameObject, new Vector3( ch5, ch6, drawZ-MANUAL_SPACE_H ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[16+ch8], gameObject, "proc_pushButton_value"+(ch8+1), ref objList_ );
		}
		
		ch5 = ch1 - 0.32f;
		ch6 = ch2;
		int iconImg = ShopForm.getIconImgId(itemData, false);
		Sprite iconSprite = null;
		
		Vector3 ch_vec1;
		ch_vec1 = new Vector3();
		// The icon range picks the sprite sheet and offset: below 100 the common sheet, below 200
		// the cat sheet (or common sprite 37 for a secret cat), otherwise the common sheet again.
		if( itemData.icon_ < 100 ){
			iconSprite = apdat_.resCom_.img[iconImg];
			
			float iconOffX = MANUAL_SPACE_H + (itemData.id_ == ItemData.data_item03_.id_? -0.02f: 0);
			ch_vec1 = new Vector3( iconOffX, 0.06f, 0 );
		}
		else if( itemData.icon_ < 200 ){
			float ch_y2 = 0;
			if( itemData.isSecretCat() ){
				iconSprite = apdat_.resCom_.img[37];
				ch_y2 += 0.05f;
			}else{
				iconSprite = apdat_.resCat_.img[iconImg];
			}
			ch_vec1 = new Vector3( 0.24f + ch_y2, 0 - 0.1f, 0 );
		}
		else{
			iconSprite = apdat_.resCom_.img[iconImg];
			ch_vec1 = new Vector3( MANUAL_SPACE_H, 0.01f, 0 );
		}

		getDrawObjSprite( gameObject, new Vector3( ch5 + 0.22f+ch_vec1.x-0.14f, ch_y3+0.26f+ch_vec1.y, drawZ-0.2f ), new Vector3( 1, 1, 1 ), iconSprite, ref objList_ );
		
		ch5 = ch1 - 0.64f;
		ch6 = ch_y4;
		// The name is drawn in red when the coins are not enough for the coin price.
		int text_color_id = apdat_.chPayMoney(itemData.getPriceCoin())? TEXTCOLORID_LIGHT_BLUE: TEXTCOLORID_RED;
		string nameStr = itemData.isSecretCat()? "???" : itemData.name_;
		getDrawObjText( gameObject, nameStr, new Vector3( ch5 + 0.64f, ch6-0.04f, leftTopPos.z-0.2f ), 16, TextAnchor.UpperCenter, getTextColor(text_color_id), ref objList_ );
		
		getDrawObjText( gameObject, itemData.explain_, new Vector3( ch1, ch_y5, drawZ-0.2f ), 12, TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_DARK_GREEN), ref objList_ );
		
		// Category 0 lists each cat parameter with its star rating.
		if( value1_ == 0 ){
			ch2 = ch1 - 0.64f;
   			ch3 = ch_y8;
   			
   			 
   			ch5 = ch2;
   			ch6 = ch3;
   			CatData catData2 = itemData.getCatData();
			for(int ch8=0;ch8<CatData.PARAM_NAME.GetLength(0);ch8++ ){
				ch5 = ch2 + 0.08f;
				ch6 = ch3 - 0.05f - 0.14f *ch8;
				getDrawObjText( gameObject, CatData.PARAM_NAME[ch8], new Vector3( ch5, ch6, drawZ-0.2f ), 12, TextAnchor.UpperLeft, getTextColor(TEXTCOLORID_DARK_GREEN), ref objList_ );
				draw_star( gameObject, ch5+MANUAL_SPACE_IMG, ch6, drawZ-0.2f, CatData.getParamStarNum(catData2.param_[ch8]), 3, 0.12f, 0, ref objList_, false, new Vector3( 0.5f, 0.5f, 1 ) );
			}
		}
		

		// A secret cat shows a single message in place of prices and buy buttons.
		if( itemData.isSecretCat() ){
			ch5 = drawX + width/100/2;
			ch6 = value1_ == 0? ch_y9: ch_y6;
			getDrawObjText( gameObject, "おさんぽ中です", new Vector3( ch5, ch6-0.02f, drawZ-0.2f ), 12, TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_LIGHT_BLUE), ref objList_ );
		}
		else{
			
			ch2 = drawX + 0.16f;
   			ch3 = value1_ == 0? ch_y9: ch_y6;

			// 2 × 2 grid: row 0 is coins and row 1 is cash; column 0 holds the label and column 1
			// the amount.
			for(int ch8=0;ch8<2;ch8++ ){
				for(int ch9=0;ch9<2;ch9++ ){
   					ch6 = ch2 + 2.08f*ch9;
   					ch7 = ch3 - 0.28f*ch8;
					if( ch9 == 0 ){
						string str1 = ch8==0?"コイン":"現金";
						getDrawObjText( gameObject, str1, new Vector3( ch6+0.48f, ch7-0.02f, drawZ-0.2f ), 12, TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_LIGHT_BLUE), ref objList_ );
					}
					else{
						int moneyVal = ch8==0? itemData.getPriceCoin() : itemData.getPriceEn();
						int num_color_id = 0;
						if( ch8 == 0 ){
							num_color_id = apdat_.chPayMoney(itemData.getPriceCoin())?TEXTCOLORID_BLUE: TEXTCOLORID_RED;
						}else{
							num_color_id = TEXTCOLORID_BLUE;
						}
						
						// A cash price of −1 is shown as a text label instead of a number.
						if( ch8 == 1 && moneyVal == -1 ){
							getDrawObjText( gameObject, "価格を見に行く", new Vector3( ch6, ch7-0.02f, drawZ-MANUAL_SPACE_H ), 12, TextAnchor.UpperRight, getTextColor(TEXTCOLORID_DEFAULT), ref objList_ );
						}
						else{
							int img_num_type_id = ch8==0? 3 : 2;
							GameObject numObj = getDrawObjNumber( gameObject, num_color_id, moneyVal, new Vector3( ch6, ch7, drawZ-MANUAL_SPACE_H ), 10, 0, 2, false, ref objList_, img_num_type_id );
							if( ch8 == 1 ){
								// The cash number is marked according to whether the server
								// reports the item as sold out.
								numObj.GetComponent<NumberObj>().setAllPoint( itemData.isSoldOutInServer() );
							}
						}
					}
				}
			}
			
			ch2 = drawX + 0.25f;
   			ch3 = value1_==0? ch_y10: ch_y7;
			// Three buttons: buy with coins (next), buy with cash (next2), and back (close).
			for(int ch8=0;ch8<3;ch8++ ){
				ch5 = ch2;
   				ch6 = ch3;
				string str1 = string.Empty;
				
				int btn_color_id = 0;
				string str3 = string.Empty;
				
				if( ch8 == 0 ){
					str1 = "ｺｲﾝで購入";
					
					ch5 = ch2;
   					ch6 = ch3;
					btn_color_id = TEXTCOLORID_BLUE;
					str3 = "proc_pushButton_next";
				}
				else if( ch8 == 1 ){
					str1 = "現金で購入";
					
					ch5 = ch2 + 1.12f;
   					ch6 = ch3;
					btn_color_id = TEXTCOLORID_BLUE;
					str3 = "proc_pushButton_next2";
				}
				else if( ch8 == 2 ){
					str1 = "戻る";
					
					ch5 = ch2 + 1.04f - 0.48f;
					ch6 = ch3 - 0.4f;
					
					btn_color_id = TEXTCOLORID_RED;
					str3 = "proc_pushButton_close";
				}
				
				GameObject btnObj = getDrawObjSpriteButton( 0, gameObject, new Vector3( ch5, ch6, drawZ-0.2f ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[0], gameObject, str3, ref objList_ );
				// A sold-out payment method gets a grey overlay and default-coloured text. The
				// button still works, and the handlers check sold-out themselves.
				if( ( ch8 == 0 && itemData.isSoldOut() ) || ( ch8 == 1 && itemData.isSoldOutInServer() ) ){
					GameObject kesu_obj = getDrawObjSprite( gameObject, new Vector3( ch5, ch6, drawZ-0.3f ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[0], ref objList_ );
					kesu_obj.GetComponent<SpriteRenderer>().color = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
				}
				
				if( ( ch8 == 0 && itemData.isSoldOut() ) || ( ch8 == 1 && itemData.isSoldOutInServer() ) ){
					btn_color_id = TEXTCOLORID_DEFAULT;
				}
				
				getDrawObjText( gameObject, str1, new Vector3( ch5+0.48f, ch6-0.08f, leftTopPos.z-0.2f ), 16, TextAnchor.UpperCenter, getTextColor(btn_color_id), ref objList_ );
			}
		}
	}
	
	/// <summary>
	/// Simple message window with one OK button.
	/// </summary>
	private void createWindow_DIALOG( Vector3 leftTopPos, float width, float height )
	{
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;
		float ch6 = 0;
		float ch7 = 0;
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.14f -0.02f;
		getDrawObjText( gameObject, "メッセージ", new Vector3( ch5, ch6, drawZ ), 20, TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_ENGINES), ref objList_ );
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.48f -0.02f;
		GameObject ch7_obj = getDrawObjText( gameObject, text_, new Vector3( ch5, ch6-0.29f, drawZ ), 18, TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_ENGINES), ref objList_ );
		// The helper set UpperCenter, so the anchor is switched to MiddleCenter here to centre
		// multi-line messages on that point.
		ch7_obj.guiText.anchor = TextAnchor.MiddleCenter;
		
		ch6 = drawY - 1.1f;  
		
		float ch8 = 96;
		float ch9 = 32;
		
		
		// The purchase notice calls proc_pushButton_next2 so the purchase continues after OK;
		// every other message just closes.
		string str1 = type_==TYPE_DIALOG_INIT_SELECTBILLINGITEM? "proc_pushButton_next2": "proc_pushButton_close";
		
		getDrawObjSpriteButton( 0, gameObject, new Vector3( drawX + width/2/100 - ch8/2/100, ch6, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[0], gameObject, str1, ref objList_ );
		getDrawObjText( gameObject, "ＯＫ", new Vector3( drawX + width/2/100, ch6-0.07f, drawZ ), 18, TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_BLUE), ref objList_ );
	}
	
	/// <summary>
	/// Two-button confirmation. The button labels depend on type_, and the terms variant adds an
	/// image.
	/// </summary>
	private void createWindow_DIALOG2( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float x = 0;//描画位置 X
		float drawY1 = 0;//描画位置 Y
		float ch7 = 0;
		
		x = drawX + width/2/100;
		drawY1 = drawY - 0.16f;
		getDrawObjText( gameObject, "メッセージ", new Vector3( x, drawY1, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_ENGINES), ref objList_ );
		 
		x = drawX + width/2/100;
		drawY1 = drawY - 0.85f*bkBtmRight_height_scale;
		
		GameObject ch_serif = getDrawObjText( gameObject, text_, new Vector3( x, drawY1, drawZ ), (int)(17*bkBtmRight_height_scale), TextAnchor.MiddleCenter, getTextColor(TEXTCOLORID_ENGINES), ref objList_ );
		ch_serif.guiText.lineSpacing = 1.4f;
		ch_serif.guiText.anchor = TextAnchor.MiddleCenter;
		
		if( type_ == TYPE_DIALOG2_TERMSOFUSE ){
			float setumeiimag_width = 1.9f;
			
			float btnX = drawX + width/100/2 - setumeiimag_width / 2;
			
			
			float ch6 = drawY - 1.1f*bkBtmRight_height_scale;
			 
			
			// Index 0 is skipped, so only one sprite is drawn: the cat at 0.8 scale, right of
			// centre.
			for( int ch5=0;ch5<2;ch5++ ){
				if( ch5 == 0 ){
					continue;
				}
				
				x = btnX + setumeiimag_width * ch5;
				 
				
				
				
				Sprite sprite = ch5==0? apdat_.resGame_.img[4] : apdat_.resCat_.img[0];
				float lr_reverse = ch5==0? -1.0f: 1.0f;
				float draw_yadd = ch5==0? 0.0f: 0.05f;
				float draw_xadd = 0.0f;
				float imgScale = 0.8f;
				getDrawObjSprite( gameObject, new Vector3( x, ch6+draw_yadd+draw_xadd, drawZ-0.2f ), new Vector3( lr_reverse*imgScale, 1*imgScale, 1 ), sprite, ref objList_ );
			}
		}
		
		
		float wnd_width = 96*bkBtmRight_height_scale;//ボタンサイズ
		float wnd_height = 32*bkBtmRight_height_scale;
		
		
		 
		// The button pair is centred. With scale 1 the left button starts 1.04 left of centre and
		// the right one 0.08 right of it, each 0.96 wide, so both outer edges are 1.04 from
		// centre.
		x = drawX + width/100/2 - ( wnd_width/100 + 0.08f );
		 
		// The buttons sit 0.57 (times the scale) above the bottom edge.
		drawY1 = drawY - ( height/100 - 0.57f*bkBtmRight_height_scale );
		
		for(int ch5=0;ch5<2;ch5++ ){
			
			string str1 = ch5==0? "ＯＫ": "戻る";
			if( type_ == TYPE_DIALOG2_TERMSOFUSE ){
				str1 = ch5==0? "遊ぶ": "利用規約";
			}else if( type_ == TYPE_DIALOG2_SELECT_AREA ){
				str1 = ch5==0? "ＯＫ": "キャンセル";
			}else if( type_ == TYPE_DIALOG2_RETURN_STAGE ){
				str1 = ch5==0? "ＯＫ": "キャンセル";
			}
			
			
			ch1 = x + (wnd_width/100+0.16f*bkBtmRight_height_scale)*ch5;
			
			// The left button confirms through proc_pushButton_next; the right one calls
			// proc_pushButton_close.
			getDrawObjSpriteButton( 0, gameObject, new Vector3( ch1, drawY1, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( wnd_width/96, wnd_height/32, 1 ), apdat_.resCom_.img[0], gameObject, ch5==0? "proc_pushButton_next": "proc_pushButton_close", ref objList_ );
			
			int text_color_id = ch5==0? TEXTCOLORID_BLUE: TEXTCOLORID_RED;
			getDrawObjText( gameObject, str1, new Vector3( ch1+wnd_width/2/100, drawY1-0.07f*bkBtmRight_height_scale, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(text_color_id), ref objList_ );
		}
	}
	 
	/// <summary>
	/// Pause menu: a 2 × 2 grid of buttons plus a back button.
	/// </summary>
	private void createWindow_MAIN_PAUSE( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float drawX1 = 0;//描画位置 X
		float drawY1 = 0;//描画位置 Y
		float ch7 = 0;
		
		drawX1 = drawX + width/2/100;
		drawY1 = drawY - 0.14f;
		getDrawObjText( gameObject, "ポーズ", new Vector3( drawX1, drawY1, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		 
		ch2 = drawX + 0.16f;
		ch3 = drawY - 0.48f;
		 
		for(int ch5=0;ch5<4;ch5++ ){
			 
			// Column is ch5 % 2 and row is ch5 / 2; the buttons call proc_pushButton_value1 to
			// value4 for settings, retry, area select and manual.
			ch1 = ch2 + ( ch5 % 2 ) * 1.12f * bkBtmRight_height_scale;
			ch7 = ch3 + ( ch5 / 2 ) * -0.4f * bkBtmRight_height_scale;
			string str1 = string.Empty;
			if( ch5 == 0 ){
				str1 = "設定";
			}else if( ch5 == 1 ){
				str1 = "リトライ";
			}else if( ch5 == 2 ){
				str1 = "エリア選択";
			}else if( ch5 == 3 ){
				str1 = "遊び方";
			}
			
			getDrawObjSpriteButton( 0, gameObject, new Vector3( ch1, ch7, drawZ - MANUAL_SPACE_H ), new Vector3( 96*bkBtmRight_height_scale/96, 32*bkBtmRight_height_scale/32, 1 ), apdat_.resCom_.img[0], gameObject, "proc_pushButton_value"+(ch5+1), ref objList_ );
			getDrawObjText( gameObject, str1, new Vector3( ch1 + 0.48f*bkBtmRight_height_scale, ch7-0.08f*bkBtmRight_height_scale, drawZ-0.2f ), (int)(16*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		}
		
		
		float ch8 = 96*bkBtmRight_height_scale;
		float ch9 = 32*bkBtmRight_height_scale;
		getDrawObjSpriteButton( 0, gameObject, new Vector3( leftTopPos.x + width/2/100 - ch8/2/100, leftTopPos.y - 1.44f*bkBtmRight_height_scale, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( ch8/96, ch9/32, 1 ), apdat_.resCom_.img[0], gameObject, "proc_pushButton_close", ref objList_ );
		getDrawObjText( gameObject, "戻る", new Vector3( leftTopPos.x + width/2/100, leftTopPos.y - 1.44f*bkBtmRight_height_scale-0.07f*bkBtmRight_height_scale, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
	}
	
	
	/// <summary>
	/// Settings window: a row of ON/OFF buttons per setting, a message line and a back button.
	/// </summary>
	private void createWindow_Config2( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float x = 0;//描画位置 X
		float drawY1 = 0;//描画位置 Y
		float ch7 = 0;
		
		x = drawX + width/2/100;
		drawY1 = drawY - 0.14f;
		getDrawObjText( gameObject, "設定", new Vector3( x, drawY1, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		 
		
		ch2 = drawX + 0.16f;
   		ch3 = drawY - 0.48f;
   		
   		objAry_ = new GameObject[8];
   		 
   		for(int ch5=0;ch5<3;ch5++ ){
			x = ch2;
			drawY1 = ch3 + ch5 * -0.48f * bkBtmRight_height_scale;
			
			string label = string.Empty;
			int saveIndex = 0;
			if( ch5 == 0 ){
				// The setting values live in save ints 22, 23 and 24, the values of these type
				// constants; setTouchConfig2 uses the same slots.
				saveIndex = TYPE_TERMS_OF_USE;
				label = "バイブ";
				
			}else if( ch5 == 1 ){
				saveIndex = TYPE_TERMS_OF_USE_NOTE;
				label = "ＢＧＭ";
				
			}else if( ch5 == 2 ){
				saveIndex = TYPE_SEND_SAVEDATA;
				label = "効果音";
				
			}else if( ch5 == 3 ){
				saveIndex = TYPE_BILLING_RETURN;
				label = "ｺﾝﾄﾛｰﾗｰ";
				
			}
   			// A setting counts as ON only when its saved value is exactly 1.
   			bool isOn = apdat_.save_.ints[saveIndex] == 1;
   			getDrawObjText( gameObject, label, new Vector3( x + 0.48f*bkBtmRight_height_scale, drawY1-0.08f*bkBtmRight_height_scale, drawZ-0.2f ), 16, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
			
			float ch_x = x + 1.12f*bkBtmRight_height_scale;
   			float ch_y = drawY1;
			for(int ch6=0;ch6<2;ch6++ ){
				float btnX = ch_x + 0.56f*bkBtmRight_height_scale*ch6;
				float btnY = ch_y;
				string str1 = string.Empty;
					
				if( ch5 == 0 || ch5 == 1 || ch5 == 2 ){
					str1 = ch6==0? "ON": "OFF";
				}else{
					str1 = ch6==0? "ネコ": "画面";
				}
				
				// Button number = row × 2 + column, and the callback is value(number + 1). For
				// example, the BGM OFF button is number 3, so it calls proc_pushButton_value4 and
				// setTouchConfig2(4).
				int btnId = ch5*2+ch6;
				// The button matching the current state gets sprite 15 and default-coloured text;
				// the other gets sprite 14 and grey text.
				int img1 = isOn && ch6==0 || !isOn && ch6==1? 15: 14;
				GameObject imgObj = getDrawObjSpriteButton( SPRITEBUTTON_ID_Config2_BUTTON, gameObject, new Vector3( btnX, btnY, drawZ - MANUAL_SPACE_H ), new Vector3( 1*bkBtmRight_height_scale, 1*bkBtmRight_height_scale, 1 ), apdat_.resCom_.img[img1], gameObject, "proc_pushButton_value"+(btnId+1), ref objList_ );
				imgObj.renderer.enabled = true;
				int str1_colorId = isOn && ch6==0 || !isOn && ch6==1? TEXTCOLORID_DEFAULT: TEXTCOLORID_GRAY;
				getDrawObjText( gameObject, str1, new Vector3( btnX + 0.2f*bkBtmRight_height_scale, btnY-0.08f*bkBtmRight_height_scale, drawZ-0.3f ), (int)(16*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(str1_colorId), ref objList_ );
			}
		}

		x = drawX + width/2/100;
   		drawY1 = drawY - 1.89f*bkBtmRight_height_scale;
   		// Shows text_: the default help text, or the message for the last setting touched.
   		GameObject ch_serif = getDrawObjText( gameObject, text_, new Vector3( x, drawY1-0.29f*bkBtmRight_height_scale, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		ch_serif.guiText.anchor = TextAnchor.MiddleCenter;
		
		drawY1 = drawY - 2.56f*bkBtmRight_height_scale;
		
		float ch8 = 96*bkBtmRight_height_scale;
		float ch9 = 32*bkBtmRight_height_scale;
		
		
		getDrawObjSpriteButton( 0, gameObject, new Vector3( leftTopPos.x + width/2/100 - ch8/2/100, drawY1, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( ch8/96, ch9/32, 1 ), apdat_.resCom_.img[0], gameObject, "proc_pushButton_close", ref objList_ );
		getDrawObjText( gameObject, "戻る", new Vector3( leftTopPos.x + width/2/100, drawY1-0.07f*bkBtmRight_height_scale, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
	}
	
	
	/// <summary>
	/// Draws only the title and two buttons; the scrolling manual itself comes from OnGUI.
	/// </summary>
	private void createWindow_MANUAL( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float x = 0;//描画位置 X
		float drawY1 = 0;//描画位置 Y
		float ch7 = 0;
		
		x = drawX + width/2/100;
		drawY1 = drawY - 0.14f;
		getDrawObjText( gameObject, "遊び方", new Vector3( x, drawY1, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		
		float wnd_width = 96*bkBtmRight_height_scale;//ボタンサイズ
		float wnd_height = 32*bkBtmRight_height_scale;
		
		
		x = drawX + width/100/2 - ( wnd_width/100 + 0.08f );
		 
		drawY1 = drawY - 3.52f*bkBtmRight_height_scale + 0.04f * bkBtmRight_height_scale;
		
		for(int ch5=0;ch5<2;ch5++ ){
			
			string str1 = ch5==0? "戻る": "利用規約";
			
			
			ch1 = x + (wnd_width/100+0.16f*bkBtmRight_height_scale)*ch5;
			
			// Back calls proc_pushButton_close; the terms button calls proc_pushButton_next, which
			// opens the terms page and leaves the window open.
			getDrawObjSpriteButton( 0, gameObject, new Vector3( ch1, drawY1, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( wnd_width/96, wnd_height/32, 1 ), apdat_.resCom_.img[0], gameObject, ch5==0? "proc_pushButton_close": "proc_pushButton_next", ref objList_ );
			
			int text_color_id = ch5==0? TEXTCOLORID_BLUE: TEXTCOLORID_RED;
			getDrawObjText( gameObject, str1, new Vector3( ch1+wnd_width/2/100, drawY1-0.07f*bkBtmRight_height_scale, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(text_color_id), ref objList_ );
		}
	}
	
	
	/// <summary>
	/// Shows catData_'s icon and name with two buttons whose labels and actions differ between the
	/// first-time and renaming variants.
	/// </summary>
	private void createWindow_CAT_NAME( Vector3 leftTopPos, float width, float height )
	{
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;
		float ch6 = 0;
		float ch7 = 0;
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.14f;
		
		string str1 = type_==TYPE_CAT_NAME_FIRST? "名前を変更しますか？" : "この名前にしますか？";
		
		
		getDrawObjText( gameObject, str1, new Vector3( ch5, ch6, drawZ ), 20, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		
		ch2 = drawY - 0.48f;
   		
   		
   		// ch1 is still 0 here, so the icon and name are placed at absolute x values around 0.
   		ch5 = ch1 - 0.32f;
   		ch6 = ch2;
   		CatData catData2 = catData_;
		Sprite iconSprite = null;
		
		Vector3 ch_vec1;
		ch_vec1 = new Vector3();
		iconSprite = apdat_.resCat_.img[ResourceCat.TAB*catData2.id_];
		ch_vec1 = new Vector3( 0.24f, 0 - 0.1f, 0 );
		
		getDrawObjSprite( gameObject, new Vector3( ch5 + 0.22f+ch_vec1.x-0.14f, ch6-0.32f+ch_vec1.y+MANUAL_SPACE_H, drawZ-0.2f ), new Vector3( 1, 1, 1 ), iconSprite, ref objList_ );


		ch5 = ch1 - 0.64f;
			
		ch6 = ch2 - 0.64f;
		
		// Only the renaming variant puts a button over the name, wired to proc_pushButton_next.
		if( type_ == TYPE_CAT_NAME ){
			GameObject ch8 = getDrawObjSpriteButton( 0, gameObject, new Vector3( ch5+0.64f-0.48f, ch6+0.04f, drawZ-0.2f ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[0], gameObject, "proc_pushButton_next", ref objList_ );
		}
		
		getDrawObjText( gameObject, catData2.name_, new Vector3( ch5 + 0.64f, ch6-0.04f, leftTopPos.z-0.2f ), 16, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
			
			
		
		ch3 = drawX + 0.25f;
		ch4 = drawY - 1.48f;

		
		// Left button is next and right is close. In the first-time variant, close opens a
		// renaming window instead of closing (see proc_pushButton_close).
		for(int ch9=0;ch9<2;ch9++ ){
			ch5 = ch3 + 1.12f * ch9;
			ch6 = ch4;
			string str4 = string.Empty;
			if( type_ == TYPE_CAT_NAME_FIRST ){
				str4 = ch9==0? "スタート": "名前変更";
			}else{
				str4 = ch9==0? "ＯＫ": "戻る";
			}
			
			int text_color_id = ch9==0? TEXTCOLORID_LIGHT_BLUE: TEXTCOLORID_RED;
			
			GameObject btnObj = getDrawObjSpriteButton( 0, gameObject, new Vector3( ch5, ch6, drawZ-0.2f ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[0], gameObject, ch9==0?"proc_pushButton_next":"proc_pushButton_close", ref objList_ );
			getDrawObjText( gameObject, str4, new Vector3( ch5+0.48f, ch6-0.08f, leftTopPos.z-0.2f ), 16, TextAnchor.UpperCenter, getTextColor(text_color_id), ref objList_ );
		}
	}
	
	/// <summary>
	/// Shows catDataList_[value1_] with arrows to cycle through owned cats, its explanation,
	/// parameter stars and an OK button.
	/// </summary>
	private void createWindow_CAT_SELECT( Vector3 leftTopPos, float width, float height )
	{
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;//描画位置
		float ch6 = 0;//描画位置
		float ch7 = 0;
		
		// value1_ must be a valid index into catDataList_; the arrow handlers keep it in range
		// with modulo.
		CatData catData2 = catDataList_[value1_];
		
		ch5 = leftTopPos.x + width/2/100;
		ch6 = drawY + -0.16f;
		
		getDrawObjText( gameObject, "ネコを選んでください", new Vector3( ch5, ch6, drawZ-MANUAL_SPACE_H ), 16, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
   		
   		ch1 = drawX + width/2/100;
		ch2 = drawY + -0.48f; 
		
		ch7 = 1.0f;
		for(int ch8=0;ch8<2;ch8++ ){
   			
   			ch5 = -ch7/2 - 0.32f + (0.32f+ch7) * ch8;
   			ch6 = ch2 -0.16f;
			getDrawObjSpriteButton( SPRITEBUTTON_ID_SELECTBUTTON_32, gameObject, new Vector3( ch5, ch6, drawZ-MANUAL_SPACE_H ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[16+ch8], gameObject, "proc_pushButton_value"+(ch8+1), ref objList_ );
		}

		ch5 = ch1 - 0.32f;
		ch6 = ch2;
		Sprite iconSprite = null;
		
		Vector3 ch_vec1;
		ch_vec1 = new Vector3();
		iconSprite = apdat_.resCat_.img[ResourceCat.TAB*catData2.id_];
		ch_vec1 = new Vector3( 0.24f, 0 - 0.1f, 0 );
		
		getDrawObjSprite( gameObject, new Vector3( ch5 + 0.22f+ch_vec1.x-0.14f, ch6-0.32f+ch_vec1.y+MANUAL_SPACE_H, drawZ-0.2f ), new Vector3( 1, 1, 1 ), iconSprite, ref objList_ );


		ch5 = ch1 - 0.64f;
		ch6 = ch2 - 0.64f;
		getDrawObjText( gameObject, catData2.name_, new Vector3( ch5 + 0.64f, ch6-0.04f, leftTopPos.z-0.2f ), 16, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
			
		
		ch6 = ch2 - 0.64f - 0.32f;
		ItemData itemData = null;
		
		// Uses the first item whose catDataId_ matches; without a match no explanation is drawn.
		for(int ch8=0;ch8<apdat_.itemData_.GetLength(0);ch8++ ){
			if( apdat_.itemData_[ch8].catDataId_ == catData2.id_ ){
				itemData = apdat_.itemData_[ch8];
				break;
			}
		}
		
		if( itemData != null ){
			getDrawObjText( gameObject, itemData.explain_, new Vector3( ch1, ch6, drawZ-0.2f ), 12, TextAnchor.UpperCenter, getTextColor(TEXTCOLORID_DARK_GREEN), ref objList_ );
		}
   			
		ch3 = ch2 - 0.64f - 0.32f - 0.48f;
		ch2 = ch1 - 0.64f;
   			
   		ch5 = ch2;
   		ch6 = ch3;
		for(int ch8=0;ch8<CatData.PARAM_NAME.GetLength(0);ch8++ ){
			ch5 = ch2 + 0.08f;
			ch6 = ch3 - 0.05f - 0.14f *ch8;
			getDrawObjText( gameObject, CatData.PARAM_NAME[ch8], new Vector3( ch5, ch6, drawZ-0.2f ), 12, TextAnchor.UpperLeft, getTextColor(), ref objList_ );
			draw_star( gameObject, ch5+MANUAL_SPACE_IMG, ch6, drawZ-0.2f, CatData.getParamStarNum(catData2.param_[ch8]), 3, 0.12f, 0, ref objList_, false, new Vector3( 0.5f, 0.5f, 1 ) );
		}

		ch2 = drawX + width/100/2 - 0.48f;
   		ch3 = drawY - ( height/100 - 0.16f  ) + 0.46f;
		// The loop runs once, so only the OK button is created.
		for(int ch8=0;ch8<1;ch8++ ){
			ch5 = ch2 + 1.12f * ch8;
   			ch6 = ch3;
			string str4 = ch8==0? "ＯＫ": "戻る";
			int text_color_id = ch8==0? TEXTCOLORID_LIGHT_BLUE: TEXTCOLORID_RED;
			GameObject btnObj = getDrawObjSpriteButton( 0, gameObject, new Vector3( ch5, ch6, drawZ-0.2f ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[0], gameObject, ch8==0?"proc_pushButton_next":"proc_pushButton_close", ref objList_ );
			getDrawObjText( gameObject, str4, new Vector3( ch5+0.48f, ch6-0.08f, leftTopPos.z-0.2f ), 16, TextAnchor.UpperCenter, getTextColor(text_color_id), ref objList_ );
		}
	}
	
	
	/// <summary>
	/// Play record: owned cats in a centred row and four totals from save ints 26 to 29.
	/// </summary>
	private void createWindow_PLAYRECORD( Vector3 leftTopPos, float width, float height )
	{
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;//描画位置
		float ch6 = 0;//描画位置
		float ch7 = 0;
		
		CatData catData2 = apdat_.catData_[0];
		
		ch5 = leftTopPos.x + width/2/100;
		ch6 = drawY - 0.14f;
		
		getDrawObjText( gameObject, "プレイ記録", new Vector3( ch5, ch6, drawZ ), 20, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
   		
   		ch1 = drawX + width/2/100;
		ch2 = drawY + -0.48f; 
		
		ch7 = 1.0f;
		
		ch5 = ch1 - 0.32f;
		ch6 = ch2;
		Sprite iconSprite = null;
		
		Vector3 ch_vec1;
		ch_vec1 = new Vector3();
		iconSprite = apdat_.resCat_.img[ResourceCat.TAB*catData2.id_];
		ch_vec1 = new Vector3( 0.24f, 0 - 0.1f, 0 );
		
		float ch_pos_x = ch5 + 0.22f+ch_vec1.x-0.14f;
		float ch_pos_y = ch6-0.32f+ch_vec1.y+MANUAL_SPACE_H - 0.15f;
				
		List<CatData> catDataList = new List<CatData>();
		for(int ch8=0;ch8<apdat_.catData_.GetLength(0);ch8++ ){
			if( apdat_.catData_[ch8].state_ == 1 ){
				catDataList.Add( apdat_.catData_[ch8] );
			}
		}
		
		int neko_num = catDataList.Count;
		float ch_pos_x_space = 0.4f;
		// Centres n icons spaced 0.4 apart; for 3 cats the start moves 0.4 left, giving offsets
		// −0.4, 0 and +0.4.
		ch_pos_x = ch_pos_x - ch_pos_x_space * (neko_num - 1) / 2.0f;
		for(int ch8=0;ch8<neko_num;ch8++ ){
			float ch_pos_x2 = ch_pos_x + ch_pos_x_space * ch8;
			iconSprite = apdat_.resCat_.img[ResourceCat.TAB*catDataList[ch8].imgIndex_];
			getDrawObjSprite( gameObject, new Vector3( ch_pos_x2, ch_pos_y, drawZ-0.2f ), new Vector3( 1, 1, 1 ), iconSprite, ref objList_ );
		}
		
		
		string[] msg1 = new string[]{
			"最高スコア",
			"最大合計ｺﾝﾎﾞ",
			"獲得コイン",
			"プレイ回数",
		};
		
   		float ch_x = drawX + 0.16f;
   		float ch_y = drawY - 0.48f - 1.04f;
		float ch_y_space = 0.32f;
		
		for(int ch8=0;ch8<msg1.GetLength(0);ch8++ ){
			
			float ch3_x = ch_x;
			float ch3_y = ch_y - ch8 * ch_y_space;
			int text_color_id = 0;
			int number = 0;
			string str1 = msg1[ch8];
			if( ch8 == 0 ){
				number = apdat_.save_.ints[26];
			}
			else if( ch8 == 1 ){
				number = apdat_.save_.ints[27];
			}
			else if( ch8 == 2 ){
				number = apdat_.save_.ints[28];
			}
			else if( ch8 == 3 ){
				number = apdat_.save_.ints[29];
			}
			
			
			for(int ch9=0;ch9<2;ch9++ ){
				
				ch5 = ch3_x + 2.16f*ch9;
				ch6 = ch3_y;
				
				if( ch9 == 0 ){
					getDrawObjText( gameObject, str1, new Vector3( ch5, ch6, drawZ-MANUAL_SPACE_H ), 16, TextAnchor.UpperLeft, getTextColor(), ref objList_ );
				}
				else{
					// These number displays are created with NumberObj._Instantiate and are not
					// added to objList_.
					NumberObj numObj = NumberObj._Instantiate( gameObject );
					numObj.setNumber( 1, new Vector3( ch5, ch6+0.03f, drawZ-MANUAL_SPACE_H ), (long)number, 10, 0, 2, false );
				}
			}
		}
		
		
		float wnd_width = 96;
		float wnd_height = 32;
		getDrawObjSpriteButton( 0, gameObject, new Vector3( leftTopPos.x + width/2/100 - wnd_width/2/100, leftTopPos.y - 3.12f, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( 1, 1, 1 ), apdat_.resCom_.img[0], gameObject, "proc_pushButton_close", ref objList_ );
		getDrawObjText( gameObject, "戻る", new Vector3( leftTopPos.x + width/2/100, leftTopPos.y - 3.12f-0.07f, drawZ ), 18, TextAnchor.UpperCenter, getTextColor(), ref objList_ );
	}
	
	
	/// <summary>
	/// Advice window: the note image with its explanation text beneath. It has no buttons; Update
	/// closes it on a tap.
	/// </summary>
	private void createWindow_ADVICE( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;//描画位置
		float ch6 = 0;//描画位置
		float ch7 = 0;
		
		float noteUpperMargin = 0.18f;//メモ上端余白
		
		AdviceData adviceData = adviceData_;
		Sprite sprite = apdat_.resAdvice_.img[adviceData.imgIndex_];
		
		float ch_noteHeight = sprite.texture.height / 100.0f;
		
		
		
		
		// The note is 1.94 world units wide (times the scale), centred horizontally.
		ch5 = drawX + width/2/100 - 1.94f*bkBtmRight_height_scale/2;
		ch6 = drawY - noteUpperMargin*bkBtmRight_height_scale;
		
		getDrawObjSprite( gameObject, new Vector3( ch5, ch6, drawZ-MANUAL_SPACE_H ), new Vector3( 1 * bkBtmRight_height_scale, 1 * bkBtmRight_height_scale, 1.0f * bkBtmRight_height_scale ), apdat_.resAdvice_.img[adviceData.imgIndex_], ref objList_ );
		
		
		ch5 = drawX + width/2/100;
		// The text starts 0.06 below the bottom of the image: the top margin plus the image
		// height, both scaled.
		ch6 = drawY - ( noteUpperMargin*bkBtmRight_height_scale + ch_noteHeight*bkBtmRight_height_scale ) - 0.06f;
		
		Debug.Log( "SubForm2.cs createWindow_ADVICE() dy = "+ch6+", imgH = "+ch_noteHeight );
		
		GameObject ch7_obj = getDrawObjText( gameObject, 
			adviceData.explain_, new Vector3( ch5, ch6, drawZ  ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, 
				getTextColor(), ref objList_ );
				
		ch7_obj.guiText.anchor = TextAnchor.UpperCenter;
	
	}
	
	/// <summary>
	/// Two wide buttons: one opens the terms page and one accepts and continues.
	/// </summary>
	private void createWindow_TERMS_OF_USE( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;
		float ch6 = 0;
		float ch7 = 0;
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.14f -0.02f;
		getDrawObjText( gameObject, "メッセージ", new Vector3( ch5, ch6, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		
		
		float ch8 = 236 * bkBtmRight_height_scale;
		float ch9 = 32 * bkBtmRight_height_scale;
		
		ch1 = drawX + width/100/2 - ch8/100/2;
		ch2 = drawY - height/100 + 0.9f + MANUAL_SPACE_H;
		
		for(int ch10=0;ch10<2;ch10++ ){
			string str1 = ch10==0? "利用規約を読む(必読)" : "規約に同意して進む";
			ch5 = ch1;
			ch6 = ch2 - 0.42f * ch10;
			
			// The scale factor cancels (236s / 246s), so the button is always 236/246 of the
			// sprite's width and full height. The first button calls proc_jumpTermsOfUse and the
			// second proc_pushButton_next.
			getDrawObjSpriteButton( SPRITEBUTTON_ID_SHOP_MENU2, gameObject, new Vector3( ch5, ch6, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( ch8/(246 * bkBtmRight_height_scale), ch9/(32 * bkBtmRight_height_scale), 1 ), apdat_.resCom_.img[38], gameObject, ch10==0? "proc_jumpTermsOfUse" : "proc_pushButton_next", ref objList_ );
			getDrawObjText( gameObject, str1, new Vector3( ch5+ch8/100/2, ch6-0.07f*bkBtmRight_height_scale, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		}
	}
	
	
	/// <summary>
	/// Note window; Update leaves it for the title scene after a tap or 480 updates.
	/// </summary>
	private void createWindow_TERMS_OF_USE_NOTE( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;
		float ch6 = 0;
		float ch7 = 0;
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.14f -0.02f;
		getDrawObjText( gameObject, "メッセージ", new Vector3( ch5, ch6, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		
		float ch_y = -0.49f * bkBtmRight_height_scale;
		
		
		
		
		
		
		ch5 = drawX + width/2/100;
		// The offset is scaled twice: with a scale of 0.75, −0.49 becomes −0.276.
		ch6 = drawY + ch_y*bkBtmRight_height_scale;
		
		// text_ is replaced with this fixed ten-line text before drawing, so a value set by the
		// caller is not shown.
		text_ = "バンジージャンプネコ\nバンジージャンプネコ\nバンジージャンプネコ\nバンジージャンプネコ\nバンジージャンプネコ\nバンジージャンプネコ\nバンジージャンプネコ\nバンジージャンプネコ\nバンジージャンプネコ\nバンジージャンプネコ\n";
		
		GameObject ch_serif = getDrawObjText( gameObject, text_, new Vector3( ch5, ch6, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
	}
	
	/// <summary>
	/// Save-data sending: one wide button showing the money amount and the owned cats, a back
	/// button, and an extra receive button when a debug flag is on.
	/// </summary>
	private void createWindow_SEND_SAVEDATA( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		

		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;
		float ch6 = 0;
		float ch7 = 0;
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.14f -0.02f;
		getDrawObjText( gameObject, "セーブデータ送信", new Vector3( ch5, ch6, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.36f-0.14f;
		getDrawObjText( gameObject, "送る内容を選んでください", new Vector3( ch5, ch6, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		float ch_width = 265;
		float ch_height = 57;
		
		float ch8 = 235;
		float ch9 = 80;
		
		ch1 = drawX + width/2/100 - ch8/2/100;
		ch2 = drawY - 0.62f-0.2f;
		
		// The loop runs once, so there is one save slot, whose button calls proc_pushButton_next.
		for(int ch10=0;ch10<1;ch10++ ){
			ch5 = ch1;
			ch6 = ch2 - ch9/100 * ch10;
			
			
			// The sprite scales to 235 × 80 pixels from 265 × 57.
			GameObject ch_moveBaseObj = getDrawObjSpriteButton( SPRITEBUTTON_ID_SHOP_MENU, gameObject, new Vector3( ch5, ch6, drawZ-MANUAL_SPACE_H ), new Vector3( ch8/ch_width, ch9/ch_height, 1 ), apdat_.resCom_.img[123], gameObject, "proc_pushButton_next", ref objList_ );
			
			for(int ch11=0;ch11<2;ch11++ ){
				float textX = ch5 + 0.2f;
				float textY = ch6 - 0.53f * ch11;
				if( ch11 == 0 ){
					getDrawObjText( gameObject, "セーブデータ1", new Vector3( textX-0.07f, textY-MANUAL_SPACE_H, leftTopPos.z - 0.2f ), 16, TextAnchor.UpperLeft, getTextColor(TEXTCOLORID_LIGHT_BLUE), ref objList_ );
					GameObject ch_obj = getDrawObjNumber( gameObject, 1, (int)apdat_.getMoney(), new Vector3( textX+2, textY-0.07f, drawZ-0.2f ), 10, -0.01f, 2, false, ref objList_ );
				}else{
					
					Sprite iconSprite = null;
					List<CatData> catDataList = new List<CatData>();
					for(int ch12=0;ch12<apdat_.catData_.GetLength(0);ch12++ ){
						if( apdat_.catData_[ch12].state_ == 1 ){
							catDataList.Add( apdat_.catData_[ch12] );
						}
					}
					int neko_num = catDataList.Count;
					float ch_pos_x_space = 0.4f;
					// The cat icons are centred on the window centre, 0.4 apart, in the same way
					// as in createWindow_PLAYRECORD.
					float ch_pos_x = drawX + width/2/100 - ( ch_pos_x_space * (neko_num-1) ) / 2.0f;
					for(int ch12=0;ch12<neko_num;ch12++ ){
						float ch_pos_x2 = ch_pos_x + ch_pos_x_space * ch12;
						iconSprite = apdat_.resCat_.img[ResourceCat.TAB*catDataList[ch12].imgIndex_];
						getDrawObjSprite( gameObject, new Vector3( ch_pos_x2, textY, drawZ-0.2f ), new Vector3( 1, 1, 1 ), iconSprite, ref objList_ );
					}
				}
			}
		}
			
		float ch_width2 = 96 * bkBtmRight_height_scale;
		float ch_height2 = 32 * bkBtmRight_height_scale;
		
		ch1 = drawX + width/2/100 - ch_width2/2/100;
		ch2 = drawY - ( height/100 - 0.5f ) * bkBtmRight_height_scale;
		getDrawObjSpriteButton( 0, gameObject, new Vector3( ch1, ch2, leftTopPos.z - MANUAL_SPACE_H ),
			new Vector3( ch_width2/96, ch_height2/32, 1 ), apdat_.resCom_.img[0],
			gameObject, "proc_pushButton_close", ref objList_ );
				
		getDrawObjText( gameObject, "戻る", new Vector3( drawX + width/2/100, ch2-0.07f*bkBtmRight_height_scale, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		
		
		
		
		
		// The debug receive button sits below the window and calls proc_pushButton_next2, which
		// sends with false.
		if( Config.DEBUG_CMD || Config.DEBUG_SCREENSHOT ){
			ch_width2 = 200f;
			ch_height2 = 32f;
			
			ch1 = drawX + width/2/100 - ch_width2/2/100;
			ch2 = drawY - ( height/100 + MANUAL_SPACE_H );
			
			getDrawObjSpriteButton( SPRITEBUTTON_ID_SHOP_MENU2, gameObject, new Vector3( ch1, ch2, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( ch_width2/(246 * bkBtmRight_height_scale), ch_height2/(32 * bkBtmRight_height_scale), 1 ), apdat_.resCom_.img[38], gameObject, "proc_pushButton_next2", ref objList_ );
			getDrawObjText( gameObject, "セーブデータを受信", new Vector3( ch1+ch_width2/2/100, ch2-0.07f*bkBtmRight_height_scale, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		}
		
	}
	
	/// <summary>
	/// Purchase-restored notice with three fixed icons. It has no buttons; Update closes it after a
	/// tap or 240 updates.
	/// </summary>
	private void createWindow_BILLING_RETURN( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		

		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;
		float ch6 = 0;
		float ch7 = 0;
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.14f -0.02f;
		getDrawObjText( gameObject, "メッセージ", new Vector3( ch5, ch6, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.36f-0.14f;
		getDrawObjText( gameObject, "以前に購入していたものが\n届きました", new Vector3( ch5, ch6, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		
		float ch_width = 120;
		
		
		ch1 = drawX + width/2/100 - ch_width/2/100 -0.25f;
		ch2 = drawY - 1.11f;
		
		for(int ch8=0;ch8<3;ch8++ ){
			// Icons are 0.6 apart, each shifted by the offset ShopForm.getIconOffPos gives for its
			// item.
			ch5 = ch1 + ch_width/2/100 * ch8;
			ch6 = ch2;
			
			ItemData ch_itemData = null;
			if( ch8 == 0 ){
				ch_itemData = apdat_.itemData_[0];
			}
			else if( ch8 == 1 ){
				ch_itemData = ItemData.data_item00_;
			}
			else if( ch8 == 2 ){
				ch_itemData = ItemData.data_item03_;
			}
			
			Vector3 ch_vec3 = ShopForm.getIconOffPos(ch_itemData);
			
			ch5 += ch_vec3.x;
   			ch6 += ch_vec3.y;
			Sprite iconSprite = null;
			if( ch8 == 0 ){
				iconSprite = apdat_.resCat_.img[ResourceCat.TAB*apdat_.catData_[0].imgIndex_];
			}
			else if( ch8 == 1 ){
				iconSprite = apdat_.resCom_.img[12];
			}
			else if( ch8 == 2 ){
				iconSprite = apdat_.resCom_.img[109];
			}
			
			getDrawObjSprite( gameObject, new Vector3( ch5, ch6, drawZ-0.2f ), new Vector3( 1, 1, 1 ), iconSprite, ref objList_ );
		}
		
	}
	
	/// <summary>
	/// Purchase history: a title and back button; the list itself is drawn by OnGUI.
	/// </summary>
	private void createWindow_BILLING_PURCHASEHISTORY( Vector3 leftTopPos, float width, float height )
	{
		bool isMainFormExist = apdat_.isExistMainForm();
		float bkBtmRight_height_scale = isMainFormExist?0.75f:1f;
		
		
		float drawX = leftTopPos.x;
		float drawY = leftTopPos.y;
		float drawZ = leftTopPos.z;
		
		
		float ch1 = 0;
		float ch2 = 0;
		float ch3 = 0;
		float ch4 = 0;
		
		float ch5 = 0;
		float ch6 = 0;
		float ch7 = 0;
		
		ch5 = drawX + width/2/100;
		ch6 = drawY - 0.14f;
		getDrawObjText( gameObject, "購入履歴", new Vector3( ch5, ch6, drawZ ), (int)(20*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
		
		
		float wnd_width = 96*bkBtmRight_height_scale;
		float wnd_height = 32*bkBtmRight_height_scale;
		getDrawObjSpriteButton( 0, gameObject, new Vector3( leftTopPos.x + width/2/100 - wnd_width/2/100, leftTopPos.y - 3.52f*bkBtmRight_height_scale, leftTopPos.z - MANUAL_SPACE_H ), new Vector3( wnd_width/96, wnd_height/32, 1 ), apdat_.resCom_.img[0], gameObject, "proc_pushButton_close", ref objList_ );
		getDrawObjText( gameObject, "戻る", new Vector3( leftTopPos.x + width/2/100, leftTopPos.y - 3.52f*bkBtmRight_height_scale-0.07f*bkBtmRight_height_scale, drawZ ), (int)(18*bkBtmRight_height_scale), TextAnchor.UpperCenter, getTextColor(), ref objList_ );
	}
	
	
	
	/// <summary>
	/// Converts 0–255 channels to Unity's 0–1 range; (255, 128, 0) gives (1, 0.502, 0).
	/// </summary>
	public static Color getColorOfRGB( int r, int g, int b )
	{
		return new Color(r/255.0f, g/255.0f, b/255.0f);
	}
	
	
	/// <summary>
	/// Called by close and back buttons. Special TYPE_DIALOG actions and a few types return early;
	/// every other path plays the close sound and pops.
	/// </summary>
	public void proc_pushButton_close()
	{
		
		if( type_ == TYPE_DIALOG ){
			if( procId_ == PROCID_GAMECLOSE ){
				
				
				// Requests quit and then still pops the window.
				Application.Quit();
				
				pop();
				return;
			}else if( procId_ == PROCID_VERSIONUP ){
				
				// Opens the store page for an update, then requests quit.
				string url = "market://details?id=net.welmelia.android.catjump";
				Application.OpenURL( url );
				
				
				Application.Quit();
				
				pop();
				return;
			}else if( procId_ == PROCID_RECOVERHEART ){
				
				// Refills stamina to its maximum before closing.
				apdat_.recoverStamina( AppData2.getStaminaMax(), true );
				
				if( SoundManager2.Instance != null ){
					SoundManager2.Instance.PlaySE( 55 );
				}
				
				
				pop();
				return;
			}
		}
		
		if( type_ == TYPE_STAGE_INFO ){
			
		}
		else if( type_ == TYPE_SHOP_CONFIRM ){
			
		}
		else if( type_ == TYPE_CAT_NAME_FIRST ){
			
			// The first-time name window stays open underneath, and a renaming window opens on top
			// of it.
			SubForm2 dialog = _Instantiate(SubForm2.TYPE_CAT_NAME);
			dialog.catData_ = catData_;
			dialog.createWindow();
			push( dialog.gameObject, gameObject );
			return;
		}
		else if( type_ == TYPE_CAT_NAME ){
			
		}
		else if( type_ == TYPE_TERMS_OF_USE ){
			
			// The terms window stays open after the page opens.
			Application.OpenURL( Config.URL_TERMSOFUSE );
			return;
		}
		else if( type_ == TYPE_DIALOG2_TERMSOFUSE ){
			
			Application.OpenURL( Config.URL_TERMSOFUSE );
			return;
		}
		else if( type_ == TYPE_DIALOG2_SENDSAVEDATA ){
			
		}
		else if( type_ == TYPE_DIALOG2_QUITGAME ){
			
		}
		else if( type_ == TYPE_DIALOG2_RETURN_STAGE ){
			
		}
		else if( type_ == TYPE_CONFIG ){
			// Settings are written to save data when the window closes.
			apdat_.saveGame();
		}
		
		SoundManager2.Instance.PlaySE( 54 );
		
		pop();
	}
	
	
	/// <summary>
	/// Confirm action for each type. It always plays sound 51 first; some branches also play 54 or
	/// go through pop.
	/// </summary>
	public void proc_pushButton_next()
	{
		
		SoundManager2.Instance.PlaySE( 51 );
		
		
		if( type_ == TYPE_STAGE_INFO ){
			
			// With no stamina left, the stage window is replaced by a dialog offering the shop.
			if( apdat_.getStamina() == 0 ){
				
				pop();
				SubForm2 dialog = SubForm2._Instantiate(SubForm2.TYPE_DIALOG2_HEART0_MOVESHOP);
				dialog.text_ = "ハートがなくなりました。\nショップで購入しますか？";
				dialog.createWindow();
				push( dialog.gameObject, gameObject );
				
				return;
			}
			
			StageForm.getInstance().changeState( 0 );
			
			// Copies the chosen item toggles to save ints 11 to 13 and uses up one of each
			// selected item.
			for(int ch1=0;ch1<3;ch1++ ){
				apdat_.save_.ints[11 + ch1] = ary1_[ch1];
				if( ary1_[ch1] == 1 ){
					ItemData.useMainGameItemNum( ch1 );
				}
			}
			
			StageData stageData = apdat_.getSelectStageData();
			stageData.changeState(2);
			
			
			// Spends one stamina, adds one to the play count in save int 29 and saves before
			// switching to the game scene.
			apdat_.useStamina(1);
			apdat_.save_.ints[29] ++;
			apdat_.saveGame();
			
			
			apdat_.moveScene(AppData2.FORMID_GAME);
		}
		else if( type_ == TYPE_SHOP_CONFIRM ){
			// proc_buy runs after pop; it uses this instance's fields, and any dialog it opens is
			// pushed after this window has left the stack.
			pop();
			
			// proc_buy reads itemData_ for the price and the purchase, so it is set to the same
			// item first.
			itemData_ = ShopForm.itemList_[value1_][value2_];
			proc_buy(itemData_, 0);
		}
		else if( type_ == TYPE_DIALOG2_RECOVER_HEART ){
			
			SoundManager2.Instance.PlaySE( 54 );
			pop();
		}
		else if( type_ == TYPE_DIALOG2_SELECT_AREA ){
			
			apdat_.moveSceneNotFade( AppData2.FORMID_AREA );
		}
		else if( type_ == TYPE_DIALOG2_RETRY ){
			
			GameManager.getInstance().retry();
			SoundManager2.Instance.PlaySE( 54 );
			// Retry closes every open window, not just this one.
			apdat_.pop_AllSubForm();
		}
		else if( type_ == TYPE_DIALOG2_SENDSAVEDATA ){
			pop();
			
			form.SpForm.getInstance().proc_sendSaveData(true);
		}
		else if( type_ == TYPE_DIALOG2_QUITGAME ){
			
			Application.Quit();
		}
		else if( type_ == TYPE_DIALOG2_RETURN_STAGE ){
			
			apdat_.moveSceneNotFade( AppData2.FORMID_STAGE );
		}
		else if( type_ == TYPE_DIALOG2_HEART0_MOVESHOP ){
			
			apdat_.moveScene( AppData2.FORMID_SHOP );
		}
		else if( type_ == TYPE_CAT_NAME_FIRST ){
			
			apdat_.saveGame();
			SoundManager2.Instance.PlaySE( 54 );
			pop();
		}
		else if( type_ == TYPE_CAT_NAME ){
			
			apdat_.saveGame();
			SoundManager2.Instance.PlaySE( 54 );
			pop();
		}
		else if( type_ == TYPE_CAT_SELECT ){
			
			// Selects the cat by its id, not by its list position.
			apdat_.setSelectCatData(catDataList_[value1_].id_);
			SoundManager2.Instance.PlaySE( 54 );
			pop();
		}
		else if( type_ == TYPE_TERMS_OF_USE ){
			
			// Sets save int 33 to 1 and saves before moving to scene 0.
			apdat_.save_.ints[33] = 1;
			apdat_.saveGame();
			
			
			apdat_.moveScene( 0 );
		}
		else if( type_ == TYPE_DIALOG2_TERMSOFUSE ){
			
			apdat_.save_.ints[33] = 1;
			apdat_.saveGame();
			
			
			apdat_.moveScene( 0 );
		}
		else if( type_ == TYPE_SEND_SAVEDATA ){
			
			pop();
			// The save-data window is replaced by a confirmation dialog.
			SubForm2 dialog = _Instantiate(TYPE_DIALOG2_SENDSAVEDATA);
			dialog.text_ = "セーブデータ1を送信します";
			dialog.createWindow();
			push( dialog.gameObject, gameObject );
		}
		else if( type_ == TYPE_MANUAL ){
			
			Application.OpenURL( Config.URL_TERMSOFUSE );
		}
	}
	
	
	/// <summary>
	/// Second confirm action: cash purchase, the continuation of the purchase notice, or the debug
	/// receive.
	/// </summary>
	public void proc_pushButton_next2()
	{
		
		SoundManager2.Instance.PlaySE( 51 );
		
		if( type_ == TYPE_SHOP_CONFIRM || type_ == TYPE_DIALOG_INIT_SELECTBILLINGITEM ){
			
			// The notice window received value1_ and value2_ from proc_buy, so it resolves the
			// same item again here.
			itemData_ = ShopForm.itemList_[value1_][value2_];
			
			// A shop window does nothing when the server reports the item sold out; the notice
			// window goes on regardless.
			if( type_ == TYPE_SHOP_CONFIRM && itemData_.isSoldOutInServer() ){
				
			}
			else{
			
				pop();
				// On the notice path the notice bit is now set, so proc_buy goes straight to the
				// billing request.
				proc_buy(itemData_, 1);
			}
		}else if( type_ == TYPE_SEND_SAVEDATA ){
			pop();
			form.SpForm.getInstance().proc_sendSaveData(false);
		}
	}
	
	
	/// <summary>
	/// First value button: toggles an item, steps to the previous shop item or cat, opens settings,
	/// or sets the BGM... the first setting option, depending on type_.
	/// </summary>
	public void proc_pushButton_value1()
	{
		Debug.Log( "SubForm2.cs proc_pushButton_value1() ch1 type_ = "+type_ );
		
		if( type_ == TYPE_STAGE_INFO ){
			int itemValue = ItemData.getMainGameItemNum(0);
			if( itemValue > 0 ){
				// 1 − x flips between 0 and 1; it does nothing when none of that item is held.
				ary1_[0] = 1 - ary1_[0];
			}
		}
		else if( type_ == TYPE_SHOP_CONFIRM ){
			int maxNum = ShopForm.itemList_[value1_].Count;
			// Steps back with wrap-around: with 5 items, index 0 becomes (0 − 1 + 5) % 5 = 4. The
			// window is then rebuilt.
			value2_ = (value2_ + -1 + maxNum ) % maxNum;
				
			
			clean();
			
			createWindow();
		}
		else if( type_ == TYPE_MAIN_PAUSE ){
			
			// Settings open on top of the pause menu, which stays open.
			SubForm2 ch_subForm2 = _Instantiate( SubForm2.TYPE_CONFIG );
			ch_subForm2.createWindow();
		    push( ch_subForm2.gameObject, gameObject );
		}
		else if( type_ == TYPE_CONFIG ){
			// Button 1 is the vibration ON button.
			setTouchConfig2( 1 );
		}
		else if( type_ == TYPE_CAT_SELECT ){
			int max_index = catDataList_.Count;
			value1_ = ( value1_ + -1 + max_index ) % max_index;
				
			
			clean();
			
			createWindow();
		}
	}
	
	
	/// <summary>
	/// Second value button: toggles item 1, steps forward, opens the retry prompt, or turns
	/// vibration off.
	/// </summary>
	public void proc_pushButton_value2()
	{
		Debug.Log( "SubForm2.cs proc_pushButton_value2() ch1" );
		
		if( type_ == TYPE_STAGE_INFO ){
			int itemValue = ItemData.getMainGameItemNum(1);
			if( itemValue > 0 ){
				ary1_[1] = 1 - ary1_[1];
			}
		}
		else if( type_ == TYPE_SHOP_CONFIRM ){
			int maxNum = ShopForm.itemList_[value1_].Count;
			// Steps forward with wrap-around: with 5 items, index 4 becomes (4 + 1 + 5) % 5 = 0.
			value2_ = (value2_ + 1 + maxNum ) % maxNum;
				
			
			clean();
			
			createWindow();
		}
		else if( type_ == TYPE_MAIN_PAUSE ){
			
			// The retry prompt opens on top of the pause menu.
			SubForm2 ch_subForm2 = _Instantiate( SubForm2.TYPE_DIALOG2_RETRY );
			ch_subForm2.text_ = "リトライしますか？\nハートは消費されません";
			ch_subForm2.createWindow();
		    push( ch_subForm2.gameObject, gameObject );
		}
		else if( type_ == TYPE_CONFIG ){
			setTouchConfig2( 2 );
		}
		else if( type_ == TYPE_CAT_SELECT ){
			int max_index = catDataList_.Count;
			value1_ = ( value1_ + 1 + max_index ) % max_index;
				
			
			clean();
			
			createWindow();
		}
	}
	
	
	/// <summary>
	/// Third value button: toggles item 2, opens the area-select prompt, or turns BGM on.
	/// </summary>
	public void proc_pushButton_value3()
	{
		Debug.Log( "SubForm2.cs proc_pushButton_value3() ch1" );
		
		if( type_ == TYPE_STAGE_INFO ){
			int itemValue = ItemData.getMainGameItemNum(2);
			if( itemValue > 0 ){
				ary1_[2] = 1 - ary1_[2];
			}
		}
		else if( type_ == TYPE_MAIN_PAUSE ){
			
			SubForm2 ch_subForm2 = _Instantiate( SubForm2.TYPE_DIALOG2_SELECT_AREA );
			ch_subForm2.text_ = "エリア選択画面へ戻りますか？\nハートは戻りません";
			ch_subForm2.createWindow();
		    push( ch_subForm2.gameObject, gameObject );
		}
		else if( type_ == TYPE_CONFIG ){
			setTouchConfig2( 3 );
		}
	}
	
	
	/// <summary>
	/// Fourth value button: opens the manual from pause, or turns BGM off in settings.
	/// </summary>
	public void proc_pushButton_value4()
	{
		Debug.Log( "SubForm2.cs proc_pushButton_value4() ch1" );
		
		if( type_ == TYPE_MAIN_PAUSE ){
			
			SubForm2 ch_subForm2 = _Instantiate( SubForm2.TYPE_MANUAL );
			ch_subForm2.createWindow();
		    push( ch_subForm2.gameObject, gameObject );
		}
		else if( type_ == TYPE_CONFIG ){
			setTouchConfig2( 4 );
		}
	}
	
	/// <summary>
	/// Buttons 5 to 8 only act in settings: 5 and 6 turn sound effects on and off, and 7 and 8
	/// choose the control mode.
	/// </summary>
	public void proc_pushButton_value5()
	{
		Debug.Log( "SubForm2.cs proc_pushButton_value5() ch1" );
		
		if( type_ == TYPE_CONFIG ){
			setTouchConfig2( 5 );
		}
	}
	
	public void proc_pushButton_value6()
	{
		Debug.Log( "SubForm2.cs proc_pushButton_value6() ch1" );
		
		if( type_ == TYPE_CONFIG ){
			setTouchConfig2( 6 );
		}
	}
	
	public void proc_pushButton_value7()
	{
		Debug.Log( "SubForm2.cs proc_pushButton_value7() ch1" );
		
		if( type_ == TYPE_CONFIG ){
			setTouchConfig2( 7 );
		}
	}
	
	public void proc_pushButton_value8()
	{
		Debug.Log( "SubForm2.cs proc_pushButton_value8() ch1" );
		
		if( type_ == TYPE_CONFIG ){
			setTouchConfig2( 8 );
		}
	}
	
	
	
	/// <summary>
	/// Creates a sprite child at a world position and scale, registers it in objList when the list
	/// is not null, and returns it.
	/// </summary>
	public static GameObject getDrawObjSprite(
		GameObject parent,//親
		Vector3 pos,
		Vector3 scale,
		Sprite sprite,
		ref List<GameObject> objList
	){
		GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/DrawObj/DrawObjSprite"));
		
		obj.layer = parent.layer;
		obj.transform.position = pos;
		obj.transform.localScale = scale;
		
		
		SpriteRenderer objSpriteRenderer = obj.GetComponent<SpriteRenderer>();
		objSpriteRenderer.sprite = sprite;
		
		// The position is set before parenting; assigning transform.parent keeps world position,
		// so the child stays where it was placed.
		obj.transform.parent = parent.transform;
		if( objList != null ){
			objList.Add(obj);
		}
		
		
		return obj;
	}
	
	
	/// <summary>
	/// Creates a GUIText child. GUIText is positioned in viewport space, so the world position is
	/// converted to viewport x and y, and the prefab's own z is kept.
	/// </summary>
	public static GameObject getDrawObjText(
		GameObject parent,
		string str,
		Vector3 pos,
		int fontSize,
		TextAnchor textAnchor,
		Color color,
		ref List<GameObject> objList
	){
		GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/DrawObj/DrawObjText"));
		
		obj.layer = parent.layer;
		
		GUIText guiText = obj.guiText;
		guiText.text = str;
		
		Vector3 ch_viewPos = Camera.main.WorldToViewportPoint(pos);
		
		obj.transform.position = new Vector3( ch_viewPos.x, ch_viewPos.y, obj.transform.position.z );
		guiText.fontSize = fontSize;
		guiText.anchor = textAnchor;
		guiText.color = color;
		
		obj.transform.parent = parent.transform;
		if( objList != null ){
			objList.Add(obj);
		}
		
		
		return obj;
	}
	
	
	/// <summary>
	/// Creates a button child from the prefab for buttonId. The SpriteButton is given a target
	/// object and method name, so exeMethodName must exactly match a public method on exeObject,
	/// such as "proc_pushButton_close".
	/// </summary>
	public static GameObject getDrawObjSpriteButton(
		int buttonId,
		GameObject parent,
		Vector3 pos,
		Vector3 scale,
		Sprite sprite,
		GameObject exeObject,
		string exeMethodName,
		ref List<GameObject> objList
	){
		GameObject obj = null;
		
		obj = (GameObject)Object.Instantiate(Resources.Load(SPRITEBUTTON_PREFABS_PATH[buttonId]));
		
		obj.layer = parent.layer;
		obj.transform.position = pos;
		obj.transform.localScale = scale;
		
		
		SpriteRenderer objSpriteRenderer = obj.GetComponent<SpriteRenderer>();
		objSpriteRenderer.sprite = sprite;
		
		
		SpriteButton objSpriteButton = obj.GetComponent<SpriteButton>();
		objSpriteButton.ExeObject = exeObject;
		objSpriteButton.ExeMethodName = exeMethodName;
		
		obj.transform.parent = parent.transform;
		if( objList != null ){
			objList.Add(obj);
		}
		
		
		return obj;
	}
	
	
	/// <summary>
	/// Shorter overload that passes 0 as the number type.
	/// </summary>
	public static GameObject getDrawObjNumber(
		GameObject parent,
		int numberSpriteId,
		int number,
		Vector3 pos,
		int digitMax,
		float padding,
		int anchor,
		bool isDispZero,
		ref List<GameObject> objList
	){
		return getDrawObjNumber(parent, numberSpriteId,number, pos, digitMax,padding,anchor, isDispZero, ref objList, 0 );
	}
	
	
	/// <summary>
	/// Creates a NumberObj child, initializes it and has it draw the number. The number is widened
	/// to long for setNumber.
	/// </summary>
	public static GameObject getDrawObjNumber(
		GameObject parent,
		int numberSpriteId,
		int number,
		Vector3 pos,
		int digitMax,
		float padding,
		int anchor,
		bool isDispZero,
		ref List<GameObject> objList,
		int type
	){
		GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/DrawObj/NumberObj"));
		
		NumberObj numObj = (NumberObj)obj.GetComponent("NumberObj");
		numObj.init();
		
		obj.gameObject.layer = parent.layer;
		numObj.setNumber( numberSpriteId,pos, (long)number, digitMax,padding,anchor, isDispZero, type );
		
		obj.transform.parent = parent.transform;
		if( objList != null ){
			objList.Add(obj);
		}
		
		
		return obj;
	}
	
	
	/// <summary>
	/// Overload that draws the stars at scale 1.
	/// </summary>
	public static void draw_star( GameObject parent, float dx, float dy, float dz, int starNum, int maxStarNum, float width, float ma, ref List<GameObject> objList, bool isBig )
	{
		draw_star( parent, dx, dy, dz, starNum, maxStarNum, width, ma, ref objList, isBig, new Vector3( 1, 1, 1 ) );
	}
	
	
	/// <summary>
	/// Each star covers two points. For starNum 3 of 3: star 0 gets 3 (full), star 1 gets 1 (half)
	/// and star 2 gets max(−1, 0) = 0 (empty). Stars are placed width + ma apart.
	/// </summary>
	public static void draw_star( GameObject parent, float dx, float dy, float dz, int starNum, int maxStarNum, float width, float ma, ref List<GameObject> objList, bool isBig, Vector3 scale )
	{
		for(int ch1=0;ch1<maxStarNum;ch1++ ){
			int ch3 = UtilGame.clampMin( starNum - ch1*2, 0 );
			int img1 = 0;
			int img2 = 0;
			if( isBig ){
				if( ch3 >= 2 ){
					img1 = 140;
				}else if( ch3 == 1 ){
					img1 = 141;
					img2 = 142;
				}else{
					img1 = 142;
				}
			}else{
				if( ch3 >= 2 ){
					img1 = 143;
				}else if( ch3 == 1 ){
					img1 = 144;
					img2 = 145;
				}else{
					img1 = 145;
				}
			}
			
			float ch4 = dx + ch1 * (width + ma);
			float ch5 = dy;
			// A half star is an empty star with a half-filled star 0.1 in front of it.
			if( ch3 == 1 ){
				for(int ch6=0;ch6<2;ch6++ ){
					getDrawObjSprite( parent, new Vector3( ch4, ch5, dz-MANUAL_SPACE_H*ch6 ), scale, AppData2.getInstance().resCom_.img[ch6==0?img2:img1], ref objList );
				}
			}else{
				getDrawObjSprite( parent, new Vector3( ch4, ch5, dz ), scale, AppData2.getInstance().resCom_.img[img1], ref objList );
			}
		}
	}
	
	
	
	/// <summary>
	/// True only when obj_SubForm2 is the last entry of the shared stack; an empty stack gives
	/// false.
	/// </summary>
	public bool isTopForm(GameObject obj_SubForm2)
	{
		if( SubForm2Stack_.Count == 0 ){
			 
			return false;
		}
		
		
		return SubForm2Stack_[SubForm2Stack_.Count-1].Equals( obj_SubForm2 );
	}
	
	 
	/// <summary>
	/// Appends the window as the new top and refreshes the touch flags. updateTouchData does not
	/// read the parent argument.
	/// </summary>
	public static void push( GameObject obj_SubForm2, GameObject prarentForm )
	{
		SubForm2Stack_.Add( obj_SubForm2 );
		updateTouchData( prarentForm );
	}
	
	/// <summary>
	/// Removes the top stack entry whichever window calls it, unregisters this window from
	/// AppData2, destroys it and refreshes the touch flags for the windows that remain.
	/// </summary>
	public void pop()
	{
		 
		if( SubForm2Stack_.Count > 0 ){
			SubForm2Stack_.RemoveAt( SubForm2Stack_.Count - 1 );
		}
		
		
		apdat_.pop_touchForm(this);
		
		
		delete();
		
		updateTouchData( null );
	}
	
	
	/// <summary>
	/// Passes true for the top window and false for all the others.
	/// </summary>
	public static void updateTouchData( GameObject prarentForm )
	{
		for (int i = 0; i < SubForm2Stack_.Count; i++) {
			GameObject subForm2 = SubForm2Stack_[i];
			if(i == SubForm2Stack_.Count - 1) {
				setTouchData( subForm2, true);
			} else {
				setTouchData( subForm2, false);
			}
		}
	}
	 
	public static void setTouchData( GameObject obj_SubForm2_, bool isTouch )
	{
		// Null entries are skipped.
		if( obj_SubForm2_ == null ){
			
			return;
		}
		

	}
	
	
	public static Color getTextColor()
	{
		return getTextColor(TEXTCOLORID_DEFAULT);
	}
	
	/// <summary>
	/// The id must be between 0 and 17; there is no range check.
	/// </summary>
	public static Color getTextColor(int textColorId)
	{
		return TEXTCOLOR[textColorId];
	}
	
	
	/// <summary>
	/// Applies a settings button. For index 4: row (4 − 1) / 2 = 1 (BGM) and on-flag 1 − (3 % 2) =
	/// 0, so BGM volumes go to 0 and save int 23 becomes 0. Then the message is updated, the
	/// countdown starts and the window is redrawn.
	/// </summary>
	public void setTouchConfig2( int touchConfig2Index )
	{
		bool isChange = false;
		int configId = (touchConfig2Index - 1) / 2;
		int onValue = 1 - (touchConfig2Index - 1) % 2;
		
		text_ = Config2_STR[touchConfig2Index - 1];
		
		int saveIndex = 0;
		if( configId == Config2_VIBE ){
			saveIndex = TYPE_TERMS_OF_USE;
		}
		else if( configId == Config2_BGM ){
			saveIndex = TYPE_TERMS_OF_USE_NOTE;
			// ON uses volume 0.5 for BGM and 0.07 for the second BGM channel; OFF sets both to 0.
			SoundManager2.Instance.SetBGMVolume( onValue == 1? 0.5f: 0f );
			SoundManager2.Instance.SetBGM2Volume( onValue == 1? 0.07f: 0f );
		}
		else if( configId == Config2_SE ){
			saveIndex = TYPE_SEND_SAVEDATA;
			SoundManager2.Instance.SetSEVolume( onValue == 1? 0.5f: 0f );
		}
		else if( configId == Config2_CONTROL ){
			saveIndex = TYPE_BILLING_RETURN;
		}
		
		// Compares with the stored value before overwriting it, so the sound plays only on an
		// actual change.
		isChange = !( apdat_.save_.ints[saveIndex] == onValue );
		apdat_.save_.ints[saveIndex] = onValue;
		
		// Update counts this up and restores the default message when it reaches 0, after 150
		// updates.
		value1_ = -150;
		
		if( isChange ){
			SoundManager2.Instance.PlaySE( 50 );
		}
		
		// A full redraw moves the highlight to the new state.
		clean();
		createWindow();
	}
	
	
	/// <summary>
	/// Back action: TYPE_DIALOG windows carrying a special action ignore it; every other window
	/// pops.
	/// </summary>
	public void back()
	{
		if( type_ == TYPE_DIALOG ){
			if( procId_ == PROCID_GAMECLOSE || procId_ == PROCID_VERSIONUP || procId_ == PROCID_RECOVERHEART ){
				return;
			}
		}
		
		pop();
	}
	 
	 public void proc_jumpTermsOfUse()
	 {
	 	Application.OpenURL( Config.URL_TERMSOFUSE );
	 }
	 
	 /// <summary>
	 /// Checks the purchase terms and then either pays with coins or starts the real-money flow.
	 /// The price and the purchase use the itemData_ field, so callers set it to the same item
	 /// before calling.
	 /// </summary>
	 private void proc_buy(ItemData itemData, int payType)
	{
		bool isBuyTerm = chBuyTerm( itemData, payType );
		Debug.Log( "SubForm2.cs proc_buy() ch1 chBuyTerm( itemData, payType ) = "+isBuyTerm );
		
		if( isBuyTerm ){
			
			
			// Coin payment: subtracts the coin price, then records the purchase.
			if( payType == 0 ){
				apdat_.addMoney(-itemData_.getPriceCoin());
				itemData_.buy(true);
			}
			else if( payType == 1 ){
				
				
				
				
				// The first cash purchase only sets bit 2 of save int 32 and shows a notice whose
				// OK button calls proc_pushButton_next2 and so comes back here. Later calls skip
				// the notice.
				if( BitUtil2.check( apdat_.save_.ints[32], 2 ) == false ){
					apdat_.save_.ints[32] = BitUtil2.on(apdat_.save_.ints[32], 2);
					SubForm2 dialog = _Instantiate(SubForm2.TYPE_DIALOG_INIT_SELECTBILLINGITEM);
					dialog.text_ = "ちびっこは、保護者の方に\n確認してから購入するように\nしてくださいね。";
					dialog.value1_ = value1_;
					dialog.value2_ = value2_;
					dialog.createWindow();
					push( dialog.gameObject, AppData2.getInstance().getTopForm().gameObject );
					return;
				}
				
				BillingData ch2_billingData = BillingData.getRestBillingDataFormItemData(itemData);
				// Nothing happens when the server reports the item sold out.
				if( itemData.isSoldOutInServer() ){
					
					return;
				}
				// Without billing data for the item, or when the listener reports billing
				// unsupported, a connection-error dialog is shown instead of a purchase.
				if( ch2_billingData == null || 
					( MyGoogleIABEventListener.getInstance() != null && !MyGoogleIABEventListener.getInstance().isBillingSupport() ) ){
					
					apdat_.pushConnectErrorDialog();
				}else if( MyGoogleIABEventListener.getInstance() != null ){
					MyGoogleIABEventListener.getInstance().proc_buyGoodsRealMoney( ch2_billingData );
				}
			}
		}
	}
	
	/// <summary>
	/// Cash purchases always pass here. Coin purchases fail with a message dialog when the item is
	/// sold out or the coins are too few.
	/// </summary>
	private bool chBuyTerm(ItemData itemData, int payType)
	{
		if( payType == 1 ){
			
			return true;
		}
		
		
		if( itemData.isSoldOut() ){
			
			SubForm2 dialog = SubForm2._Instantiate(SubForm2.TYPE_DIALOG);
			dialog.text_ = "売り切れです";
			dialog.createWindow();
			push( dialog.gameObject, gameObject );
		   	return false;
		}
		
		
		if( !apdat_.chPayMoney(itemData_.getPriceCoin()) ){
			
			SubForm2 dialog = SubForm2._Instantiate(SubForm2.TYPE_DIALOG);
			dialog.text_ = "コインが不足しています";
			dialog.createWindow();
			push( dialog.gameObject, gameObject );
			return false;
		}
		
		return true;
	}
	
	// getStrHeight
	public float getStrHeight(string str)
	{
		// The string is not read: the height always assumes 4 lines, 0.15 × 4 + 0 × 3 = 0.6.
		int lineNum = 4;
		
		int fontSize = MANUAL_FONT_SIZE;
		int lineSpace = MANUAL_FONT_LINESPACE;
		
		float ch3 = (fontSize/100.0f*lineNum);
		if( lineNum > 0 ){
			
			ch3 += (lineSpace/100.0f*(lineNum-1));
		}
		
		return ch3;
	}
	
	
	/// <summary>
	/// Builds the manual rows in order. Some text indices get an image row just before them; for
	/// example, index 2 gets image 13 and then text 2. Finally the heights are added up.
	/// </summary>
	public void init_manual()
	{
		manualList_ = new List<float[]>();
		
		
		for(int ch1=0;ch1<MANUAL_DATA_STR_SPACE.GetLength(0);ch1++ ){
			if( ch1 == 0 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[1],
					1,
				} );
			}else if( ch1 == 2 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[13],
					13,
				} );
			}else if( ch1 == 5 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[3],
					3,
				} );
			}else if( ch1 == 7 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[2],
					2,
				} );
			}else if( ch1 == 8 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[4],
					4,
				} );
			}else if( ch1 == 9 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[5],
					5,
				} );
			}else if( ch1 == 18 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[7],
					7,
				} );
			}else if( ch1 == 20 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[8],
					8,
				} );
			}else if( ch1 == 22 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[9],
					9,
				} );
			}else if( ch1 == 24 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[11],
					11,
				} );
			}else if( ch1 == 27 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[12],
					12,
				} );
			}else if( ch1 == 29 ){
				manualList_.Add( new float[]{
					0,
					MANUALIMG_SPACE[10],
					10,
				} );
			}
			
			
			// Each text row stores kind 1, its height from MANUAL_DATA_STR_SPACE and the index
			// into MANUAL_DATA_STR.
			manualList_.Add( new float[]{
				1,
				MANUAL_DATA_STR_SPACE[ch1],
				ch1,
			} );
		}
		
		
		manualTotalHeight_ = 0;
		for(int ch1=0;ch1<manualList_.Count;ch1++ ){
			float[] ch2 = manualList_[ch1];
			manualTotalHeight_ += ch2[1];
		}
	}
	
	
	/// <summary>
	/// One row for each billing entry marked as purchased, each 0.66 high; when there are none, a
	/// single message row with id −1 is added.
	/// </summary>
	public void init_billing_purchaseHistory()
	{
		chObjectList_ = new List<object[]>();
		
		
		for(int ch1=0;ch1<apdat_.billingData_.GetLength(0);ch1++ ){
			BillingData ch_billingData = apdat_.billingData_[ch1];
			if( ch_billingData.getIsPurchase() ){
				chObjectList_.Add( new object[]{
					ch_billingData.id_,
					0.66f,
					ch_billingData.name_,
					ch_billingData.purchaseTimeStr_,
				} );
			}
		}
		
		if( chObjectList_.Count == 0 ){
			chObjectList_.Add( new object[]{
				-1,
				0.66f,
				"購入情報はありません",
				string.Empty,
			} );
		}
		
		chObjectTotalHeight_ = 0;
		for(int ch1=0;ch1<chObjectList_.Count;ch1++ ){
			object[] ch2 = chObjectList_[ch1];
			// Unboxing works because every height was stored as a float literal; any other numeric
			// type here would throw an InvalidCastException.
			chObjectTotalHeight_ += (float)ch2[1];
		}
	}
	
	/// <summary>
	/// Shared scroll offset: GUI.BeginScrollView writes it back and updateManualGUI moves it for
	/// drag and inertia.
	/// </summary>
	private Vector2 posScroll = Vector2.zero;
	/// <summary>
	/// Draws the scrolling list for the manual and purchase-history types; Unity may call it
	/// several times per frame.
	/// </summary>
	private void OnGUI()
	{
		if( type_ == TYPE_MANUAL ){
			drawManualGUI(window_leftTopPos_world_, window_width_, window_height_);
		}
		else if( type_ == SubForm2.TYPE_BILLING_PURCHASEHISTORY ){
			drawChObjectGUI(window_leftTopPos_world_, window_width_, window_height_);
		}
	}
	
	/// <summary>
	/// Lays out a 200 × 290 virtual-pixel scroll view, scaled by unitX = Screen.width / 320; on a
	/// 640-pixel-wide screen it is 400 × 580. The base height grows by 4/3 when the base width is
	/// 240.
	/// </summary>
	public void drawManualGUI(Vector3 leftTopPos_world, float width, float height)
	{
		float ch_baseW = CameraManager.getInstance().BaseScreenWidth;
		float ch_baseH = CameraManager.getInstance().BaseScreenHeight;
		if( ch_baseW == 240 ){
			ch_baseH *= (4/3.0f);
		}
		
		float unitX = (Screen.width/320.0f);
		float wndWidthPixel = 200*unitX;
		float wndHeightPixel = 290*unitX;
		
		
		
		float wndMarginX = -5*unitX;
		float wndMarginY = -10*unitX;
		
		Vector3 leftTopPos1 = new Vector3( (Screen.width-wndWidthPixel)/2 + wndMarginX, ch_baseH*unitX/2 - wndHeightPixel/2 + wndMarginY, 0 );
		
		GUI.skin = gui_skin;
		
		gui_skin.label.normal.textColor = getTextColor();
		gui_skin.label.fontSize = (int)(MANUAL_FONT_SIZE*unitX);
		
		
		float wndWidth = 200;
		float rect_w = wndWidth+12;
		
		float rect2_w = wndWidth+12-22;
		rect_w *= unitX;
		rect2_w *= unitX;
		
		Rect posScrollRect = new Rect(leftTopPos1.x, leftTopPos1.y, rect_w, wndHeightPixel);
		// The content rectangle is 22 units narrower than the view to leave room for the
		// scrollbar; its height is the total row height × unitX × 100.
		Rect contentScrollRect = new Rect(leftTopPos1.x, leftTopPos1.y, rect2_w, manualTotalHeight_*unitX*100);
		
		posScroll = GUI.BeginScrollView (posScrollRect, posScroll, contentScrollRect);
		
		
		float drawX = leftTopPos1.x;
		float drawY = leftTopPos1.y;
		
		float drawImgX = 0;
		float drawImgY = 0;
		float drawImgW = 0;
		float drawImgH = 0;
		
		for(int ch1=0;ch1<manualList_.Count;ch1++ ){
			float[] ch2 = manualList_[ch1];
			int id1 = (int)ch2[0];
			
			float ch4 = ch2[1]*unitX*100;
			
			if( id1 == MANUAL_ID_IMG ){
				int drawImgId = (int)ch2[2];
				// The title logo has a fixed size of 194 × 85.5 virtual pixels.
				if( drawImgId == MANUALIMG_TITLELOGO ){
					
					drawImgW = 194 * unitX;
					drawImgH = 85.51816f * unitX;
					
					drawImgX = drawX + -5*unitX;
					drawImgY = drawY + 0;
					
					Rect drawRect = new Rect( drawImgX, drawImgY, drawImgW, drawImgH ); 
					GUI.DrawTexture( drawRect, AppData2.getInstance().resTitle_.img[0].texture );
				}else{
					int img_mm_index = MANUALIMG_IMG[drawImgId];
					
					drawImgW = AppData2.getInstance().resAdvice_.img[img_mm_index].texture.width * unitX;
					drawImgH = AppData2.getInstance().resAdvice_.img[img_mm_index].texture.height * unitX;
					
					drawImgX = drawX + 0*unitX;
					drawImgY = drawY + 0;
					
					Rect drawRect = new Rect();
					// Images narrower than 60 pixels after scaling are centred in a
					// 194-virtual-pixel column.
					if(drawImgW < 60){
						drawRect = new Rect( drawX + 194 * unitX/2 - drawImgW/2, drawImgY, drawImgW, drawImgH ); 
					}else{
						drawRect = new Rect( drawImgX, drawImgY, drawImgW, drawImgH ); 
					}
					GUI.DrawTexture( drawRect, AppData2.getInstance().resAdvice_.img[img_mm_index].texture );
				}
				
				drawY += ch4;
			}else if( id1 == MANUAL_ID_TEXT ){
				int drawId = (int)ch2[2];
				
				GUI.Label(new Rect (drawX, drawY, wndWidthPixel, ch4), MANUAL_DATA_STR[drawId]);
				
				
				drawY += ch4;
			}else if( id1 == MANUAL_ID_SPACE ){
				drawY += ch4;
			}
		}
		
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// Same scroll layout as drawManualGUI, with two label columns of half the window width each.
	/// </summary>
	public void drawChObjectGUI(Vector3 leftTopPos_world, float width, float height)
	{
		float ch_baseW = CameraManager.getInstance().BaseScreenWidth;
		float ch_baseH = CameraManager.getInstance().BaseScreenHeight;
		if( ch_baseW == 240 ){
			ch_baseH *= (4/3.0f);
		}
		
		float unitX = (Screen.width/320.0f);
		float wndWidthPixel = 200*unitX;
		float wndHeightPixel = 290*unitX;
		
		
		
		float wndMarginX = -5*unitX;
		float wndMarginY = -10*unitX;
		
		Vector3 leftTopPos1 = new Vector3( (Screen.width-wndWidthPixel)/2 + wndMarginX, ch_baseH*unitX/2 - wndHeightPixel/2 + wndMarginY, 0 );
		
		GUI.skin = gui_skin;
		
		gui_skin.label.normal.textColor = getTextColor();
		gui_skin.label.fontSize = (int)(MANUAL_FONT_SIZE*unitX);
		
		
		float wndWidth = 200;
		float rect_w = wndWidth+12;
		
		float rect2_w = wndWidth+12-22;
		rect_w *= unitX;
		rect2_w *= unitX;
		
		Rect posScrollRect = new Rect(leftTopPos1.x, leftTopPos1.y, rect_w, wndHeightPixel);
		Rect contentScrollRect = new Rect(leftTopPos1.x, leftTopPos1.y, rect2_w, chObjectTotalHeight_*unitX*100);
		
		posScroll = GUI.BeginScrollView (posScrollRect, posScroll, contentScrollRect);
		
		
		float drawX = leftTopPos1.x;
		float drawY = leftTopPos1.y;
		
		float drawImgX = 0;
		float drawImgY = 0;
		float drawImgW = 0;
		float drawImgH = 0;
		
		for(int ch1=0;ch1<chObjectList_.Count;ch1++ ){
			object[] ch2 = chObjectList_[ch1];
			// The first element must be a boxed int and the second a boxed float, or the casts
			// throw.
			int id1 = (int)ch2[0];
			string txt1 = (string)ch2[2];
			string txt2 = (string)ch2[3];
			float ch4 = (float)ch2[1];
			
			ch4 *= unitX*100;
			
			GUI.Label(new Rect (drawX, drawY, wndWidthPixel/2, ch4), txt1);
			GUI.Label(new Rect (drawX+wndWidthPixel/2, drawY, wndWidthPixel/2, ch4), txt2);
			
			
			
			drawY += ch4;
		}
		
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// While the button is held, moves the scroll by the finger or mouse delta × INERTIA_POWER and
	/// keeps that delta as inertia. After release, inertia shrinks toward 0 and is added each
	/// frame.
	/// </summary>
	public void updateManualGUI()
	{
		if( Input.GetMouseButton(0) ){
			float ch2 = 0;
			// With touches present, only a moving first touch gives a delta; otherwise the mouse
			// delta since the previous sample is used.
			if (Input.touchCount > 0) {
		        // Assuming we have at least one touch
		        var Touch = Input.touches[0];
		        // Checking if the touch phase says it's moving the finger
		        if (Touch.phase == TouchPhase.Moved) {
		        	ch2 = Touch.deltaPosition.y;
		        }
		    }else{
		    	// The first sample after a press only records the position, since a zero old
		    	// position means none is stored yet.
		    	if( mouse_old_pos != Vector2.zero ){
		    		ch2 = Input.mousePosition.y - mouse_old_pos.y;
		    	}
				mouse_old_pos = Input.mousePosition;
		    }
		    
		    inertia = ( ch2 );
		    
		    posScroll.y += ( ch2*INERTIA_POWER );
		}else{
			// Each frame inertia shrinks by dt × (|inertia| + 1). From 10 at dt 0.016 it becomes
			// 9.824; when time is paused a fixed 1/60 replaces dt.
			if (inertia > 0)
			{
				if (Time.timeScale == 0)
				{
					const float FPS = 60.0f;
					const float pow = 1.0f / FPS;
					inertia -= (pow)*(Mathf.Abs(inertia)+1.0f);
				}
				else
				{
					inertia -= Time.deltaTime*(Mathf.Abs(inertia)+1.0f);
				}
				
				// Clamps so the decay never overshoots past zero.
				if (inertia <= 0) inertia = 0;
				
			}
			if (inertia < 0)
			{
				
				if (Time.timeScale == 0)
				{
					const float FPS = 60.0f;
					const float pow = 1.0f / FPS;
					inertia += (pow)*(Mathf.Abs(inertia)+1.0f);
				}
				else
				{
					inertia += Time.deltaTime*(Mathf.Abs(inertia)+1.0f);
				}
				
				
				if( inertia >= 0) inertia = 0;
			}
			
			posScroll.y += inertia;
			
		}
		// Clears the stored mouse position so the next press starts without a jump.
		if( Input.GetMouseButtonUp(0) ){
			mouse_old_pos = Vector2.zero;
		}
	}
	
	
	
}
