/*
 * Pop-up windows over the map: talk, OK or yes/no dialogs, news, announcements, and information
 * lists for fans, harvest, money, ranking, gear, titles, research, the card shop, presents and
 * card use. The static create methods fill a private instance with its winType_ and either paged
 * text from setText or rows_, which holds indexes into the player's arrays. Each frame, process
 * reads keys from the MyCanvas singleton, may change the player's money, cards, research or gear,
 * and returns a RETURN_STATE_* code. draw then picks a dialog, text or two-column list layout from
 * the same fields. focus_, top_, page_ and ask_ are shared by both, so draw shows whatever process
 * last left.
 */
using System.Collections.Generic;
using mySystem.ui;
using appli.obj;
using appli.script;
using appli.surface;

// ==================================================
// [内容]
//  マップ上のポップアップウィンドウ(会話・ダイアログ・新聞・イベント・各種情報・ショップ).
//  AppData.subEvent に積まれ、先頭の1つだけが process / draw される.
// ==================================================

namespace appli.resource
{
	/// <summary>
	/// The constructor is private, so every window comes from a create method, and winType_ selects
	/// the branch taken in both process and draw.
	/// </summary>
	public class EventWindow
	{
		// process の戻り値.
		public const int RETURN_STATE_THIS = 0;
		public const int RETURN_STATE_END = 1;
		/// <summary>
		/// YES and NO are only returned by WIN_DIALOG windows; the present and research questions
		/// are settled inside process and never reach the caller.
		/// </summary>
		public const int RETURN_STATE_DIALOG_YES = 2;
		public const int RETURN_STATE_DIALOG_NO = 3;

		// ダイアログの種類. OK は決定で RETURN_STATE_DIALOG_YES を返す.
		public const int DIALOG_TYPE_OK = 0;
		public const int DIALOG_TYPE_YES_NO = 1;

		// createEventWindow(4引数) の種類. 3引数は evMsgList の添字(EVENT_TYPE_MESSAGE).
		private const int EVENT_TYPE_MESSAGE = 0;
		public const int EVENT_TYPE_GET_RANKING = 1;
		public const int EVENT_TYPE_OPEN_SERVICE = 2;
		public const int EVENT_TYPE_OPEN_DISH = 3;
		/// <summary>
		/// These values also index eventTitle, which gives an announcement its default title in
		/// drawText, so the two must stay in the same order.
		/// </summary>
		public const int EVENT_TYPE_OPNE_PANEL = 4;

		// ファン一覧. LOCK は見るだけ、UP_DOWN は増えた分を加えて見せる.
		public const int FUN_LIST_MODE_LOCK = 0;
		public const int FUN_LIST_MODE_UP_DOWN = 1;

		/// <summary>charID of the steward sheep (talk data row "0,ヒツジ,…").</summary>
		public const int TALK_CHAR_HITUJI = 0;

		// ウィンドウの種類.
		private const int WIN_TALK = 0;
		private const int WIN_DIALOG = 1;
		private const int WIN_NEWS = 2;
		private const int WIN_EVENT = 3;
		private const int WIN_FUN_LIST = 4;
		private const int WIN_HARVEST = 5;
		private const int WIN_MONEY = 6;
		private const int WIN_CHANGE_ITEM = 7;
		private const int WIN_RANKING = 8;
		private const int WIN_TITLE = 9;
		private const int WIN_RESEARCH = 10;
		private const int WIN_CARD_SHOP = 11;
		private const int WIN_PRESENT = 12;
		private const int WIN_USE_CARD = 13;

		/// <summary>
		/// When setText splits text into pages, each page holds at most this many lines; 9 wrapped
		/// lines become pages of 4, 4 and 1.
		/// </summary>
		private const int PAGE_LINES = 4;		// 1ページの行数
		private const int LINE_CHARS = 12;		// 1行の全角文字数
		/// <summary>
		/// Lists that are not drawn whole show this many rows, starting at top_.
		/// </summary>
		private const int LIST_ROWS = 6;		// 一覧の表示行数
		private const int CARD_SHOP_PRICE = 20000;	// ｶｰﾄﾞ1枚の値段
		private const int RESEARCH_DAYS = 10;		// 研究費を何日で払い込むか

		private static readonly string[] eventTitle = { "お知らせ", "ランクイン", "新サービス", "新料理", "新パネル" };
		private static readonly string[] moneyTitle = { "今週", "今月", "今年" };
		/// <summary>
		/// tableName[i] labels row i of each moneyTable period, so a table can have no more rows
		/// than these ten names.
		/// </summary>
		private static readonly string[] tableName = { "漁協", "宿泊", "研究", "工事", "釣り", "ツアー", "その他", "来客", "エサ", "資材" };
		/// <summary>
		/// Indexed by item type, 0 to Item.TYPE_ALL_NUM - 1, in the gear window.
		/// </summary>
		private static readonly string[] itemTypeName = { "ルアー", "ロッド", "リール", "ライン" };

		/// <summary>proExeNum_ of the map once closed; negative keeps the current state.</summary>
		public int afterExeNum = -1;
		/// <summary>Focused button of a yes/no question: AppData.YES or AppData.NO.</summary>
		public int dialogFocus_ = AppData.YES;
		/// <summary>Map image shown above an announcement (EVENT_TYPE_*), or -1.</summary>
		public int eventOpenPanelType = -1;

		/// <summary>
		/// Both singletons are fetched once, when the window is built.
		/// </summary>
		private MyCanvas gc_ = MyCanvas.getInstance();
		private AppData ap_ = AppData.getInstance();

		private int winType_;
		/// <summary>
		/// Its meaning depends on winType_: the DIALOG_TYPE_* for dialogs, the EVENT_TYPE_* for
		/// announcements, and the FUN_LIST_MODE_* for the fan list.
		/// </summary>
		private int subType_;
		private string title_ = string.Empty;
		/// <summary>
		/// setText always leaves at least one page here, so draw can index pages_[page_] for every
		/// window that went through it.
		/// </summary>
		private List<string[]> pages_ = new List<string[]>();
		private int page_ = 0;
		private bool ask_ = false;		// 確認のはい/いいえを出している
		/// <summary>
		/// These are indexes into the player array the list shows, kept only for entries that
		/// passed the factory's filter. The list is built once at creation and is not refreshed
		/// afterwards.
		/// </summary>
		private List<int> rows_ = new List<int>();
		/// <summary>
		/// In row lists this is an index into rows_. In the money and ranking windows it is the
		/// period or category, 0 to 2. In the gear window it is the item type.
		/// </summary>
		private int focus_ = 0;
		private int top_ = 0;
		private int[][] list_;
		/// <summary>
		/// These are kept so draw can show "(+n)" beside each fan count.
		/// </summary>
		private int[][] add_;
		/// <summary>
		/// The map chip whose presentFlag is cleared once the present is paid for.
		/// </summary>
		private MapChip2 present_;

		private EventWindow(int after, int winType)
		{
			afterExeNum = after;
			winType_ = winType;
		}

		//---------------------------
		// 生成
		//---------------------------
		public static EventWindow createTalkWindow(int after, int charID, string charName, string[] talk, string replace)
		{
			EventWindow ew = new EventWindow(after, WIN_TALK);
			// An empty name for the sheep's charID falls back to "ヒツジ"; any other character keeps
			// the name given, even an empty one.
			ew.title_ = (charID == TALK_CHAR_HITUJI && charName.Length == 0) ? "ヒツジ" : charName;
			ew.setText(talk, replace);
			return ew;
		}

		public static EventWindow createDialogWindow(int after, string text, int type, int focus)
		{
			EventWindow ew = new EventWindow(after, WIN_DIALOG);
			ew.subType_ = type;
			ew.dialogFocus_ = focus;
			ew.setText(new string[] { text }, string.Empty);
			return ew;
		}

		public static EventWindow createDialogWindow(int after, string text, int type)
		{
			return createDialogWindow(after, text, type, AppData.YES);
		}

		/// <summary>A dialogList message with its replace text: an OK dialog.</summary>
		public static EventWindow createDialogWindow(int after, string text, string replace)
		{
			// The three-argument overload has already run setText with no replacement. Calling
			// setText again clears pages_ and rebuilds them with the replace text.
			EventWindow ew = createDialogWindow(after, text, DIALOG_TYPE_OK);
			ew.setText(new string[] { text }, replace);
			return ew;
		}

		public static EventWindow createNewsWindow(int after, string title, string text, string replace)
		{
			EventWindow ew = new EventWindow(after, WIN_NEWS);
			// An empty title falls back to "新聞".
			ew.title_ = title.Length == 0 ? "新聞" : title;
			ew.setText(new string[] { text }, replace);
			return ew;
		}

		/// <summary>evMsgList[num] with its replace text.</summary>
		public static EventWindow createEventWindow(int after, int num, string replace)
		{
			EventWindow ew = new EventWindow(after, WIN_EVENT);
			ew.subType_ = EVENT_TYPE_MESSAGE;
			// メッセージの行は1つのウィンドウの行.
			ew.setText(new string[] { string.Join("\n", AppData.getInstance().evMsgList[num].msgList) }, replace);
			return ew;
		}

		/// <summary>An announcement (EVENT_TYPE_*) of text.</summary>
		public static EventWindow createEventWindow(int after, int type, string text, string replace)
		{
			EventWindow ew = new EventWindow(after, WIN_EVENT);
			ew.subType_ = type;
			ew.setText(new string[] { text }, replace);
			return ew;
		}

		/// <summary>Open tour: what it is called and costs. The tour is already set up by the caller.</summary>
		public static EventWindow createOpenTourWindow(int after, TourList tour)
		{
			EventWindow ew = new EventWindow(after, WIN_EVENT);
			ew.subType_ = EVENT_TYPE_MESSAGE;
			ew.title_ = "ツアー";
			// The text is built here in full, with the tour name in brackets, then a line with the
			// guest price and yen. There is no replace text.
			ew.setText(new string[] { "「" + tour.name + "」" + AppData.STRTBL[AppData.STR_GA_KAISAI] + "\n" + AppData.STRTBL[AppData.STR_RYOUKIN] + " " + MyCanvas.commaSeparate(tour.guestPrice) + AppData.STRTBL[AppData.STR_YEN] }, string.Empty);
			return ew;
		}

		/// <summary>funList rows [type][man, woman]; in UP_DOWN mode add is added to them now and shown.</summary>
		public static EventWindow createFunListWindow(int after, int mode, int[][] funList, int[][] add)
		{
			EventWindow ew = new EventWindow(after, WIN_FUN_LIST);
			ew.subType_ = mode;
			ew.list_ = funList;
			ew.add_ = add;
			// In UP_DOWN mode the caller's funList arrays are changed in place, stopping at the
			// shorter of the two arrays. For example, funList[0] = {10, 4} plus add[0] = {3, 0}
			// becomes {13, 4}, which draw shows as "13(+3)" and "4". draw shows "(+n)" whenever
			// add holds positive values, in either mode.
			if (mode == FUN_LIST_MODE_UP_DOWN && add != null)
			{
				for (int i = 0; i < funList.Length && i < add.Length; i++)
				{
					funList[i][0] += add[i][0];
					funList[i][1] += add[i][1];
				}
			}
			return ew;
		}

		public static EventWindow createHarvestWindow(int after)
		{
			EventWindow ew = new EventWindow(after, WIN_HARVEST);
			// Column 1 of a harvest row is its YES flag and column 0 is the count that draw shows.
			// Only flagged rows are listed.
			int[][] h = ew.ap_.player.harvestList;
			for (int i = 0; i < h.Length; i++)
			{
				if (h[i][1] == AppData.YES)
				{
					ew.rows_.Add(i);
				}
			}
			return ew;
		}

		public static EventWindow createMoneyTable(int after)
		{
			return new EventWindow(after, WIN_MONEY);
		}

		public static EventWindow createChangeItem(int after)
		{
			return new EventWindow(after, WIN_CHANGE_ITEM);
		}

		public static EventWindow createRankingWindow(int after)
		{
			return new EventWindow(after, WIN_RANKING);
		}

		/// <summary>The titles opened so far, starting at the one being aimed at.</summary>
		public static EventWindow createTitleWindow(int after)
		{
			EventWindow ew = new EventWindow(after, WIN_TITLE);
			for (int i = 0; i < ew.ap_.player.openTitle.Length; i++)
			{
				if (ew.ap_.player.openTitle[i] == AppData.YES)
				{
					// The list opens on the title being aimed at. If that title is not among the
					// opened ones, focus_ stays 0.
					if (i == ew.ap_.player.getTitleFocus)
					{
						ew.focus_ = ew.rows_.Count;
					}
					ew.rows_.Add(i);
				}
			}
			// Scrolling here makes a focused title beyond the first LIST_ROWS rows visible from
			// the first frame.
			ew.scrollToFocus();
			return ew;
		}

		public static EventWindow createResearchWindow(int after)
		{
			EventWindow ew = new EventWindow(after, WIN_RESEARCH);
			for (int i = 0; i < ew.ap_.player.openResearch.Length; i++)
			{
				// From their use in this file, the openResearch columns are: [0] opened flag, [1]
				// level, [2] daily amount (0 means not yet paid), and [3] the amount paid so far.
				if (ew.ap_.player.openResearch[i][0] == AppData.YES)
				{
					ew.rows_.Add(i);
				}
			}
			return ew;
		}

		/// <summary>The card shop sells the cards found so far, CARD_SHOP_PRICE each.</summary>
		public static EventWindow createCardShopWindow(int after)
		{
			EventWindow ew = new EventWindow(after, WIN_CARD_SHOP);
			for (int i = 0; i < ew.ap_.player.cardList.Length; i++)
			{
				if (ew.ap_.player.cardList[i][Player.CARD_STATE_FIND] == AppData.YES)
				{
					ew.rows_.Add(i);
				}
			}
			return ew;
		}

		/// <summary>
		/// A present on map: opening it costs STATE_PRESENT_OPEN_PRICE, gives one card at random
		/// and clears the chip's presentFlag; each opening makes the next cost 1000 more.
		/// </summary>
		public static EventWindow createPresentWindow(int after, MapChip2 map)
		{
			EventWindow ew = new EventWindow(after, WIN_PRESENT);
			ew.present_ = map;
			// ask_ makes process and draw treat the window as a yes/no question until SELECT is
			// pressed.
			ew.ask_ = true;
			ew.dialogFocus_ = AppData.YES;
			ew.setText(new string[] { "プレゼントを開けますか？\n" + MyCanvas.commaSeparate(ew.ap_.player.stateList[Player.STATE_PRESENT_OPEN_PRICE]) + AppData.STRTBL[AppData.STR_YEN] }, string.Empty);
			return ew;
		}

		/// <summary>Chooses the card to use (Player.useCardTypeFocus_; ERR_NUM when cancelled).</summary>
		public static EventWindow crerateUseCardWindow(int after)
		{
			EventWindow ew = new EventWindow(after, WIN_USE_CARD);
			// The choice is reset first, so closing with the soft key, or with SELECT on an empty
			// list, leaves ERR_NUM.
			ew.ap_.player.useCardTypeFocus_ = AppData.ERR_NUM;
			for (int i = 0; i < ew.ap_.player.cardList.Length; i++)
			{
				if (0 < ew.ap_.player.cardList[i][Player.CARD_STATE_HAVE_NUM])
				{
					ew.rows_.Add(i);
				}
			}
			return ew;
		}

		//---------------------------
		// 文章
		// replace はタブ区切り. 文中の \0 \1 … をその n 番目で置き換える.
		// \@ で改ページ、改行か \n で改行、長い行は折り返す.
		//---------------------------
		private void setText(string[] texts, string replace)
		{
			// Worked example: the replace text "Taro\t3" splits into {"Taro", "3"}, so "\0 has \1"
			// becomes "Taro has 3".
			string[] reps = replace.Split('\t');
			pages_.Clear();
			page_ = 0;
			for (int i = 0; i < texts.Length; i++)
			{
				string t = texts[i];
				// Only markers \0 to \9 are replaced. Replacement runs before the \n and \@
				// markers are handled, so replaced text that contains them also breaks lines and
				// pages.
				for (int k = 0; k < reps.Length && k < 10; k++)
				{
					t = t.Replace("\\" + k, reps[k]);
				}
				t = t.Replace("\\n", "\n");
				string[] pages = t.Split(new string[] { "\\@" }, System.StringSplitOptions.None);
				for (int p = 0; p < pages.Length; p++)
				{
					string[] lines = MyCanvas.toStrCustomArray(pages[p].Split('\n'), 99, LINE_CHARS);
					// The "l == 0" test makes an empty page still add one page with no lines.
					for (int l = 0; l < lines.Length || l == 0; l += PAGE_LINES)
					{
						int n = System.Math.Min(PAGE_LINES, lines.Length - l);
						string[] page = new string[n < 0 ? 0 : n];
						System.Array.Copy(lines, l, page, 0, page.Length);
						pages_.Add(page);
					}
				}
			}
			// This holds when texts is empty, so pages_ is never left empty by setText.
			if (pages_.Count == 0)
			{
				pages_.Add(new string[0]);
			}
		}

		//---------------------------
		// 処理
		//---------------------------
		public int process()
		{
			// Text windows only turn pages and end on the last page. A present whose question has
			// been answered shows its result (the card it gave, or the lack of money) and closes
			// the same way.
			if (winType_ == WIN_TALK || winType_ == WIN_NEWS || winType_ == WIN_EVENT || (winType_ == WIN_PRESENT && !ask_))
			{
				gc_.setSoftLabel(string.Empty, string.Empty);
				return nextPage() ? RETURN_STATE_END : RETURN_STATE_THIS;
			}
			// This branch handles every WIN_DIALOG and a present whose question is still open
			// (WIN_PRESENT with ask_, since the first branch took the case without ask_). It also
			// handles a research list whose question ask_ has raised.
			if (winType_ == WIN_DIALOG || winType_ == WIN_PRESENT || ask_)
			{
				gc_.setSoftLabel(string.Empty, string.Empty);
				// Multi-page dialog text is paged through first. The choice is only read on the
				// last page, which is also the only page draw shows buttons on.
				if (page_ < pages_.Count - 1)
				{
					nextPage();
					return RETURN_STATE_THIS;
				}
				if (winType_ == WIN_DIALOG && subType_ == DIALOG_TYPE_OK)
				{
					return gc_.getKeyD(MyCanvas.KEY_SELECT) ? RETURN_STATE_DIALOG_YES : RETURN_STATE_THIS;
				}
				// Either arrow flips the choice, since there are only two buttons.
				if (gc_.getKeyD(MyCanvas.KEY_LEFT) || gc_.getKeyD(MyCanvas.KEY_RIGHT))
				{
					dialogFocus_ = (dialogFocus_ == AppData.YES) ? AppData.NO : AppData.YES;
				}
				if (!gc_.getKeyD(MyCanvas.KEY_SELECT))
				{
					return RETURN_STATE_THIS;
				}
				if (winType_ == WIN_DIALOG)
				{
					return (dialogFocus_ == AppData.YES) ? RETURN_STATE_DIALOG_YES : RETURN_STATE_DIALOG_NO;
				}
				// ask_ is cleared before acting, so the present's result text, or the research
				// list, takes over from the next frame.
				ask_ = false;
				if (winType_ == WIN_PRESENT)
				{
					return openPresent();
				}
				if (dialogFocus_ == AppData.YES)
				{
					// NO does nothing but go back to the list. The cost was checked against
					// haveMoney when the question was raised.
					payResearch(rows_[focus_]);
				}
				return RETURN_STATE_THIS;
			}

			gc_.setSoftLabel(string.Empty, AppData.STRTBL[AppData.STR_MODORU]);
			// Soft key 2 closes every list window. For the gear window, the items chosen so far
			// are applied just as SELECT would.
			if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
			{
				if (winType_ == WIN_CHANGE_ITEM)
				{
					ap_.player.reflectionItemPow();
				}
				return RETURN_STATE_END;
			}
			if (winType_ == WIN_MONEY || winType_ == WIN_RANKING)
			{
				// 左右で 週/月/年、漁師/観光客/自然 を切り替える.
				if (gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
				{
					// Adding 2 modulo 3 steps back with wrap, so 0 goes to 2.
					focus_ = (focus_ + 2) % 3;
				}
				if (gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
				{
					focus_ = (focus_ + 1) % 3;
				}
				return gc_.getKeyD(MyCanvas.KEY_SELECT) ? RETURN_STATE_END : RETURN_STATE_THIS;
			}
			if (winType_ == WIN_FUN_LIST)
			{
				return gc_.getKeyD(MyCanvas.KEY_SELECT) ? RETURN_STATE_END : RETURN_STATE_THIS;
			}
			if (winType_ == WIN_CHANGE_ITEM)
			{
				return processChangeItem();
			}

			// 一覧: 上下で選ぶ.
			if (0 < rows_.Count)
			{
				if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
				{
					// Moving up from row 0 wraps to the last row, and moving down from the last
					// row wraps to 0.
					focus_ = (focus_ - 1 + rows_.Count) % rows_.Count;
				}
				if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
				{
					focus_ = (focus_ + 1) % rows_.Count;
				}
				scrollToFocus();
			}
			if (!gc_.getKeyD(MyCanvas.KEY_SELECT))
			{
				return RETURN_STATE_THIS;
			}
			// The harvest and title lists are only for viewing, and an empty list has nothing to
			// pick, so SELECT closes them.
			if (rows_.Count == 0 || winType_ == WIN_HARVEST || winType_ == WIN_TITLE)
			{
				return RETURN_STATE_END;
			}
			int idx = rows_[focus_];
			if (winType_ == WIN_USE_CARD)
			{
				ap_.player.useCardTypeFocus_ = idx;
				return RETURN_STATE_END;
			}
			if (winType_ == WIN_CARD_SHOP)
			{
				int[] card = ap_.player.cardList[idx];
				// One card is bought per SELECT, only if money covers CARD_SHOP_PRICE and the
				// count is below CARD_MAX. It is booked as outgoing money under TABLE_AOTHR. The
				// shop stays open for more purchases either way.
				if (CARD_SHOP_PRICE <= ap_.player.haveMoney && card[Player.CARD_STATE_HAVE_NUM] < Player.CARD_MAX)
				{
					ap_.player.haveMoney -= CARD_SHOP_PRICE;
					ap_.player.moneyTableAdd[Player.TABLE_AOTHR][Player.TABLE_MONEY_OUT] += CARD_SHOP_PRICE;
					card[Player.CARD_STATE_HAVE_NUM]++;
				}
				return RETURN_STATE_THIS;
			}
			// 研究: まだ払っていなければ残りの額を払うか聞く.
			int[] res = ap_.player.openResearch[idx];
			// The question is only raised when nothing has been paid yet (column 2 is 0) and the
			// remaining cost is affordable. Otherwise SELECT does nothing.
			if (res[2] == 0 && researchCost(idx) <= ap_.player.haveMoney)
			{
				ask_ = true;
				dialogFocus_ = AppData.YES;
			}
			return RETURN_STATE_THIS;
		}

		/// <summary>SELECT turns the page; true once SELECT is pressed on the last page.</summary>
		private bool nextPage()
		{
			// SELECT on a middle page advances the page and returns false. SELECT on the last page
			// returns true.
			if (!gc_.getKeyD(MyCanvas.KEY_SELECT))
			{
				return false;
			}
			if (page_ < pages_.Count - 1)
			{
				page_++;
				return false;
			}
			return true;
		}

		private void scrollToFocus()
		{
			// This keeps focus_ inside the LIST_ROWS rows starting at top_. For example, with top_
			// 0 and focus_ 6, top_ becomes 1; when focus_ wraps to 0, top_ returns to 0.
			if (focus_ < top_)
			{
				top_ = focus_;
			}
			if (top_ + LIST_ROWS <= focus_)
			{
				top_ = focus_ - LIST_ROWS + 1;
			}
		}

		private int researchCost(int idx)
		{
			// This is what is left to pay: a maxMoney of 30000 with 12000 paid gives 18000.
			return ap_.researchList[idx].maxMoney - ap_.player.openResearch[idx][3];
		}

		/// <summary>
		/// Pays what is left of the research at once; it is then put in day by day (column 2 is
		/// the daily amount, RESEARCH_DAYS days for the whole).
		/// </summary>
		private void payResearch(int idx)
		{
			int cost = researchCost(idx);
			ap_.player.haveMoney -= cost;
			ap_.player.moneyTableAdd[Player.TABLE_RESEACH][Player.TABLE_MONEY_OUT] += cost;
			// A non-zero column 2 marks the research as in progress, so it is not offered again.
			// For example, a maxMoney of 25000 gives 2500 a day, and a maxMoney of 5 gives 1.
			ap_.player.openResearch[idx][2] = System.Math.Max(1, ap_.researchList[idx].maxMoney / RESEARCH_DAYS);
		}

		private int openPresent()
		{
			// Answering NO closes the window without any cost.
			if (dialogFocus_ == AppData.NO)
			{
				return RETURN_STATE_END;
			}
			int price = ap_.player.stateList[Player.STATE_PRESENT_OPEN_PRICE];
			if (ap_.player.haveMoney < price)
			{
				// ask_ is already false, so this message is shown as plain text and the next
				// SELECT closes the window.
				setText(new string[] { "お金が足りません" }, string.Empty);
				return RETURN_STATE_THIS;
			}
			ap_.player.haveMoney -= price;
			ap_.player.moneyTableAdd[Player.TABLE_AOTHR][Player.TABLE_MONEY_OUT] += price;
			// The next present costs 1000 more, so 5000 becomes 6000.
			ap_.player.stateList[Player.STATE_PRESENT_OPEN_PRICE] += 1000;
			present_.presentFlag = AppData.NO;
			// The card is drawn from the game's card data, and the player's cardList is indexed
			// the same way. At CARD_MAX the card is still marked found, but its count stays.
			int card = gc_.getRandInt(ap_.cardList.Length);
			ap_.player.cardList[card][Player.CARD_STATE_FIND] = AppData.YES;
			if (ap_.player.cardList[card][Player.CARD_STATE_HAVE_NUM] < Player.CARD_MAX)
			{
				ap_.player.cardList[card][Player.CARD_STATE_HAVE_NUM]++;
			}
			setText(new string[] { "「" + ap_.cardList[card].name + "」が1" + AppData.STRTBL[AppData.STR_MAI_OKURAREMASITA] }, string.Empty);
			return RETURN_STATE_THIS;
		}

		/// <summary>UP/DOWN the kind of gear, LEFT/RIGHT the item of that kind among those held.</summary>
		private int processChangeItem()
		{
			if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
			{
				focus_ = (focus_ + Item.TYPE_ALL_NUM - 1) % Item.TYPE_ALL_NUM;
			}
			if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
			{
				focus_ = (focus_ + 1) % Item.TYPE_ALL_NUM;
			}
			// LEFT takes precedence when both LEFT and RIGHT are pressed.
			int step = gc_.getKeyDtoA(MyCanvas.KEY_LEFT) ? -1 : (gc_.getKeyDtoA(MyCanvas.KEY_RIGHT) ? 1 : 0);
			int[][] have = ap_.player.itemList[focus_];
			for (int i = 1; step != 0 && i < have.Length; i++)
			{
				// This searches in the step direction for the next held item of this type. Adding
				// have.Length * i keeps the value non-negative: with 5 items, current 0 and LEFT,
				// it tries 4, then 3. If no other item is held, the selection stays.
				int n = (ap_.player.stateList[focus_] + step * i + have.Length * i) % have.Length;
				if (have[n][Item.HAVE] == AppData.YES)
				{
					ap_.player.stateList[focus_] = n;
					break;
				}
			}
			if (gc_.getKeyD(MyCanvas.KEY_SELECT))
			{
				ap_.player.reflectionItemPow();
				return RETURN_STATE_END;
			}
			return RETURN_STATE_THIS;
		}

		//---------------------------
		// 描画
		//---------------------------
		public void draw(Graphics g)
		{
			if (winType_ == WIN_DIALOG)
			{
				// Pages before the last are drawn with the OK layout, so yes/no buttons appear
				// only on the last page.
				drawDialog(g, pages_[page_], page_ < pages_.Count - 1 ? DIALOG_TYPE_OK : subType_, dialogFocus_);
				return;
			}
			if (ask_)
			{
				// A present shows its own question page. The research question is built from the
				// focused row's remaining cost.
				drawDialog(g, winType_ == WIN_PRESENT ? pages_[page_] : new string[] { MyCanvas.commaSeparate(researchCost(rows_[focus_])) + AppData.STRTBL[AppData.STR_YEN] + "で研究しますか？" }, DIALOG_TYPE_YES_NO, dialogFocus_);
				return;
			}
			if (winType_ == WIN_TALK || winType_ == WIN_NEWS || winType_ == WIN_EVENT || winType_ == WIN_PRESENT)
			{
				drawText(g);
				return;
			}
			string title = string.Empty;
			// Every list layout below fills these rows and shares drawList, and only the matching
			// winType_ block adds to them.
			List<string[]> rows = new List<string[]>();	// {左, 右} の2列
			string foot = null;
			if (winType_ == WIN_FUN_LIST)
			{
				title = "ファン";
				// STR_FANS and STR_GENDER are comma lists indexed by fan type and by sex. Each fan
				// type gives two rows, one for men and one for women.
				string[] fans = MyCanvas.split(AppData.STRTBL[AppData.STR_FANS], ",");
				string[] sex = MyCanvas.split(AppData.STRTBL[AppData.STR_GENDER], ",");
				for (int i = 0; i < list_.Length; i++)
				{
					for (int s = 0; s < 2; s++)
					{
						string up = (add_ != null && 0 < add_[i][s]) ? "(+" + add_[i][s] + ")" : string.Empty;
						rows.Add(new string[] { fans[i] + " " + sex[s], list_[i][s] + up });
					}
				}
			}
			if (winType_ == WIN_HARVEST)
			{
				title = AppData.STRTBL[AppData.STR_HARVEST_NUM];
				foot = (rows_.Count == 0) ? AppData.STRTBL[AppData.STR_HARVEST_NOTHING] : null;
				for (int i = 0; i < rows_.Count; i++)
				{
					rows.Add(new string[] { PanelData.harvestNameList[rows_[i]], ap_.player.harvestList[rows_[i]][0] + AppData.STRTBL[AppData.STR_KO] });
				}
			}
			if (winType_ == WIN_MONEY)
			{
				title = moneyTitle[focus_];
				// Each row shows income minus spending for the chosen period. For example, 50000
				// in and 20000 out shows "30,000" in yen. The total is a long.
				long total = 0;
				int[][] table = ap_.player.moneyTable[focus_];
				for (int i = 0; i < table.Length; i++)
				{
					int net = table[i][Player.TABLE_MONEY_IN] - table[i][Player.TABLE_MONEY_OUT];
					// エサと資材は個数なので合計に入れない.
					bool count = (i == Player.TABLE_FOOD || i == Player.TABLE_WORK_POINT);
					if (!count)
					{
						total += net;
					}
					rows.Add(new string[] { tableName[i], MyCanvas.commaSeparate(net) + (count ? AppData.STRTBL[AppData.STR_KO] : AppData.STRTBL[AppData.STR_YEN]) });
				}
				rows.Add(new string[] { AppData.STRTBL[AppData.STR_GOUKEI], MyCanvas.commaSeparate(total) + AppData.STRTBL[AppData.STR_YEN] });
			}
			if (winType_ == WIN_RANKING)
			{
				title = Ranking.rankName[focus_];
				// 自分の順位を他の公園の並びに差し込む.
				int mine = ap_.player.rankingNum[focus_];
				int[] order = ap_.player.rankinList[focus_];
				for (int k = 0; k <= order.Length; k++)
				{
					if (k == mine)
					{
						rows.Add(new string[] { (k + 1) + "位", ap_.player.playerName });
					}
					if (k < order.Length)
					{
						rows.Add(new string[] { (rows.Count + 1) + "位", Player.rankinStrList[order[k]] });
					}
				}
				// A rank beyond the list, or ERR_NUM, is added at the bottom, with ERR_NUM shown
				// as "圏外".
				if (mine == AppData.ERR_NUM || order.Length < mine)
				{
					rows.Add(new string[] { (mine == AppData.ERR_NUM ? "圏外" : (mine + 1) + "位"), ap_.player.playerName });
				}
			}
			if (winType_ == WIN_CHANGE_ITEM)
			{
				title = "道具";
				for (int i = 0; i < Item.TYPE_ALL_NUM; i++)
				{
					Item item = ap_.player.getItemInfo(i);
					// The level shown is one higher than getItemLv returns.
					rows.Add(new string[] { itemTypeName[i], item.name + " Lv" + (ap_.player.getItemLv(i, ap_.player.stateList[i], ap_.player.getItemExp(i)) + 1) });
				}
			}
			if (winType_ == WIN_TITLE)
			{
				title = "称号";
				for (int i = 0; i < rows_.Count; i++)
				{
					int t = rows_[i];
					rows.Add(new string[] { ap_.titleList[t].name, ap_.player.getTitleList[t] == AppData.ERR_NUM ? string.Empty : "取得" });
				}
				if (0 < rows_.Count)
				{
					TitleList t = ap_.titleList[rows_[focus_]];
					bool aim = rows_[focus_] == ap_.player.getTitleFocus;
					// For the title being aimed at, the footer shows the current and required
					// amounts, as in "current/required", for both guests and money. Other titles
					// show only what is required.
					foot = AppData.STRTBL[AppData.STR_RAIKYAKUSU] + (aim ? ap_.player.getTitleTermGuest + "/" : string.Empty) + t.termGuest + " "
						+ (aim ? MyCanvas.commaSeparate(ap_.player.getTitleTermMoney) + "/" : string.Empty) + MyCanvas.commaSeparate(t.termMoney) + AppData.STRTBL[AppData.STR_YEN];
				}
			}
			if (winType_ == WIN_RESEARCH)
			{
				title = "研究";
				for (int i = 0; i < rows_.Count; i++)
				{
					int[] r = ap_.player.openResearch[rows_[i]];
					// The percent is the share already paid: 12000 of 30000 gives 40%. Max(1, …)
					// keeps a zero maxMoney from dividing by zero.
					rows.Add(new string[] { ap_.researchList[rows_[i]].name + " Lv" + r[1], (r[3] * 100 / System.Math.Max(1, ap_.researchList[rows_[i]].maxMoney)) + "%" });
				}
				if (0 < rows_.Count)
				{
					foot = (ap_.player.openResearch[rows_[focus_]][2] == 0) ? "費用 " + MyCanvas.commaSeparate(researchCost(rows_[focus_])) + AppData.STRTBL[AppData.STR_YEN] : "研究中";
				}
			}
			if (winType_ == WIN_CARD_SHOP || winType_ == WIN_USE_CARD)
			{
				title = AppData.STRTBL[AppData.STR_CARD];
				for (int i = 0; i < rows_.Count; i++)
				{
					rows.Add(new string[] { ap_.cardList[rows_[i]].name, "×" + ap_.player.cardList[rows_[i]][Player.CARD_STATE_HAVE_NUM] });
				}
				if (winType_ == WIN_CARD_SHOP)
				{
					title = "カードショップ";
					foot = "1枚 " + MyCanvas.commaSeparate(CARD_SHOP_PRICE) + AppData.STRTBL[AppData.STR_YEN] + "  所持金 " + MyCanvas.commaSeparate(ap_.player.haveMoney) + AppData.STRTBL[AppData.STR_YEN];
				}
				// An empty list replaces the shop's price footer with this message.
				if (rows_.Count == 0)
				{
					foot = "カードがありません";
				}
			}
			drawList(g, title, rows, foot);
		}

		/// <summary>Talk, news and announcement windows: the current page of text.</summary>
		private void drawText(Graphics g)
		{
			int w = 220;
			int h = 120;
			int type = AppData.WINDOW_TYPE_TALK;
			string title = title_;
			if (winType_ == WIN_NEWS)
			{
				w = 188;
				h = 190;
				type = AppData.WINDOW_TYPE_NEWS;
			}
			if (winType_ == WIN_EVENT)
			{
				title = (title_.Length == 0) ? eventTitle[subType_] : title_;
				if (0 <= eventOpenPanelType)
				{
					// An announcement with a map image is made taller, and its text moves down
					// below the image.
					h = 180;
				}
			}
			int[] pos = AppData.drawWindow(g, type, title, w, h, 0, null);
			// drawWindow returns the window's origin. The offset makes the following coordinates
			// relative to it, and it is reset to 0, 0 at the end so later drawing is not shifted.
			gc_.setOffsetPos(pos[0], pos[1]);
			// 1行目のベースライン. 枠の中身の箱の上端から少し下.
			int y = 48;
			if (winType_ == WIN_NEWS)
			{
				y = 72;
			}
			if (winType_ == WIN_EVENT && 0 <= eventOpenPanelType)
			{
				gc_.drawImage(g, ap_.getMapImg(eventOpenPanelType), w / 2 - 32, 36);
				y = 112;
			}
			gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
			string[] lines = pages_[page_];
			for (int i = 0; i < lines.Length; i++)
			{
				// Lines are 16 pixels apart from the first baseline.
				gc_.drawString(g, lines[i], 18, y + i * 16);
			}
			if (page_ < pages_.Count - 1)
			{
				// The down arrow appears only while more pages follow.
				AppData.smallTBMoveArrow(g, AppData.ARROW_TYPE_M, AppData.MOVE_TB_ARROW_BOTTOM, w / 2 - 4, h - 16, 0, true);
			}
			gc_.setOffsetPos(0, 0);
			GameView.addTouch(2);
		}

		/// <summary>An information window of two-column rows with the focus, paging arrows and a footer line.</summary>
		private void drawList(Graphics g, string title, List<string[]> rows, string foot)
		{
			int w = 221;
			// cursor windows highlight the focus_ row. The money and ranking windows use focus_
			// for the period instead, so nothing is highlighted in them.
			bool cursor = (winType_ == WIN_TITLE || winType_ == WIN_RESEARCH || winType_ == WIN_CARD_SHOP || winType_ == WIN_USE_CARD || winType_ == WIN_CHANGE_ITEM);
			// ファン・お金・ランキングは全部を1画面に出す.
			bool all = (winType_ == WIN_FUN_LIST || winType_ == WIN_MONEY || winType_ == WIN_RANKING || winType_ == WIN_CHANGE_ITEM);
			int pitch = all ? 13 : 16;
			int first = all ? 0 : top_;
			int count = all ? rows.Count : System.Math.Min(LIST_ROWS, rows.Count - top_);
			// This is a 30-pixel header, the rows, and 26 pixels for the footer. A scrolled list
			// is always sized for LIST_ROWS rows, giving 30 + 96 + 26 = 152.
			int h = 30 + (all ? rows.Count : LIST_ROWS) * pitch + 26;
			int[] pos = AppData.drawWindow(g, AppData.WINDOW_TYPE_NORMAL, title, w, h, 0, null);
			gc_.setOffsetPos(pos[0], pos[1]);
			if (winType_ == WIN_MONEY || winType_ == WIN_RANKING)
			{
				AppData.smallLRMoveArrow(g, AppData.ARROW_TYPE_M, AppData.MOVE_LR_ARROW_LR, 20, 6, w - 40, true);
			}
			if (cursor && 0 < rows.Count)
			{
				gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
				// The highlight sits at focus_ minus the first visible row, which matches the rows
				// drawn below.
				gc_.fillRect(g, 14, 30 + (focus_ - first) * pitch, w - 28, pitch);
			}
			gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
			for (int i = 0; i < count; i++)
			{
				string[] row = rows[first + i];
				// Each row's baseline is 2 pixels above the row's bottom edge. The right column is
				// right-aligned within w - 36.
				gc_.drawString(g, row[0], 18, 30 + (i + 1) * pitch - 2);
				gc_.drawAnchorString(g, row[1], 18, 30 + (i + 1) * pitch - 2, w - 36, 0, MyCanvas.ANCHOR_RIGHT);
			}
			// Scroll arrows appear only on scrolled lists that have more rows than fit.
			if (!all && LIST_ROWS < rows.Count)
			{
				AppData.smallTBMoveArrow(g, AppData.ARROW_TYPE_M, AppData.MOVE_TB_ARROW_TB, w / 2 - 4, 26, LIST_ROWS * pitch + 6, true);
			}
			if (foot != null)
			{
				gc_.drawAnchorString(g, foot, 0, h - 10, w, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
			}
			gc_.setOffsetPos(0, 0);
			// 見るだけの一覧はどこを触っても閉じる. 選ぶ一覧はパッドのキーで.
			if (!cursor || winType_ == WIN_TITLE)
			{
				GameView.addTouch(2);
			}
		}

		/// <summary>
		/// A message box of lines: DIALOG_TYPE_YES_NO shows はい/いいえ with focus (AppData.YES or
		/// NO) lit; DIALOG_TYPE_OK shows an OK button, or none when focus is negative (a notice
		/// such as "saving").
		/// </summary>
		public static void drawDialog(Graphics g, string[] lines, int type, int focus)
		{
			MyCanvas gc = MyCanvas.getInstance();
			int w = 200;
			// This is 56 pixels plus 16 per line, plus 24 for the button row unless no button is
			// shown. Two lines with yes/no give 56 + 32 + 24 = 112.
			int h = 56 + lines.Length * 16 + ((type == DIALOG_TYPE_OK && focus < 0) ? 0 : 24);
			int[] pos = AppData.drawWindow(g, AppData.WINDOW_TYPE_TALK, string.Empty, w, h, 0, null);
			gc.setOffsetPos(pos[0], pos[1]);
			gc.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
			for (int i = 0; i < lines.Length; i++)
			{
				gc.drawAnchorString(g, lines[i], 0, 48 + i * 16, w, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
			}
			int by = 40 + lines.Length * 16;
			if (type == DIALOG_TYPE_YES_NO)
			{
				string[] label = new string[2];
				// label has two slots indexed by AppData.YES and NO, so those values must be 0 and
				// 1. Slot 0 is drawn on the left.
				label[AppData.YES] = "はい";
				label[AppData.NO] = "いいえ";
				for (int i = 0; i < 2; i++)
				{
					int bx = (i == 0) ? 30 : w - 90;
					gc.setColor(g, (i == focus) ? MyCanvas.DEFAULT_CURSOR_COLOR : unchecked((int)0xffe0e0e0));
					gc.fillRect(g, bx, by, 60, 18);
					gc.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
					gc.drawAnchorString(g, label[i], bx, by + 15, 60, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
					// Each button is registered as a touch area, tagged with its index i in the
					// low bits.
					GameView.addTouch(g, 2, bx, by, 60, 18, 0x20000 | i);
				}
			}
			else if (0 <= focus)
			{
				gc.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
				gc.fillRect(g, w / 2 - 30, by, 60, 18);
				gc.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
				gc.drawAnchorString(g, "OK", w / 2 - 30, by + 15, 60, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
				GameView.addTouch(2);
			}
			gc.setOffsetPos(0, 0);
		}
	}
}
