/// <summary>
/// Describes one scripted event loaded from a tab-separated line: an id, a name, a type and two
/// small scripts, one of conditions and one of actions. Each script is a list of integer commands
/// whose first value is an opcode, matched against the TERM_* codes for conditions and the SCR_*
/// codes for actions. readScript builds the scripts, and checkScript tests whether a script
/// contains a given opcode. search finds an event in an array by id, and a shared string table is
/// filled separately from newline-separated text.
/// </summary>
public class EventData
{
        public int id_;
        public string name_;
        public int type_;
        /// <summary>
        /// Each row is one command: element 0 is a TERM_* opcode and any further elements are its
        /// arguments. execsScript_ has the same shape with SCR_* opcodes.
        /// </summary>
        public int[][] termsScript_;
        public int[][] execsScript_;

        /// <summary>
        /// Values compared with type_.
        /// </summary>
        public static int TYPE_SYSTEM = 0;
        public static int TYPE_ROUNDPLAY_ONE = 1;

        public const int TERM_NG = 0;
	public const int TERM_MONEY = 1;
	public const int TERM_HEART = 2;
	public const int TERM_COIN = 3;
	public const int TERM_EVENT = 4;
	public const int TERM_YEAR = 5;
	public const int TERM_MONTH = 6;
	public const int TERM_WEEK = 7;
	public const int TERM_HOUR = 8;
	public const int TERM_MONTHLIMIT = 9;
	public const int TERM_ADVICE_ACT = 10;
	public const int TERM_ADVICE_NUM_STAGESELECT = 11;
	public const int TERM_ADVICE_NUM_GAMESTART = 12;
	public const int TERM_ADVICE_GAMECLEAR = 13;
	public const int TERM_ADVICE_GAMECLEARALL = 14;
	public const int TERM_STAGE_STARTNUM = 15;
	public static int TERM_CONTESTCLEAR = 16;
	public static int TERM_AN_DATES = 17;
	public static int TERM_AN_DAY_WEEK = 18;
	public static int TERM_AN_DATES_1DIGIT = 19;
	public static int TERM_AN_MONTH_END = 20;
	public static int TERM_AN_DAY_WEEK_ANY = 21;
	public static int TERM_AN_MONTH = 22;
	public static int TERM_AN_YEAR = 23;
	public static int TERM_MANAGESTORE_ROOT = 24;
	public static int TERM_MANAGESTORE_NUM = 25;
	public static int TERM_PARTJOB_NUM = 26;
	public static int TERM_MANAGECLERK_NUM = 27;
	public static int TERM_MAYOR_EXIST = 28;
	public static int TERM_YEAR_RANKING = 29;
	public static int TERM_REPUTATION = 30;
	public static int TERM_ITEM_NUM = 31;
	public static int TERM_GOODS_NUM = 32;
	public static int TERM_GOODS_SET = 33;
	public static int TERM_TOP_SELL = 34;
	public static int TERM_TOP_COMENUM = 35;
	public static int TERM_SHELF_NUM = 36;
	public static int TERM_CUSTOMERGUST_NUM = 37;
	public static int TERM_ATTRACTION = 38;
	public static int TERM_CONTEST_WINNUM = 39;
	public static int TERM_POLICY_ACT = 40;
	public static int TERM_DEFICIT_CONTINUEMONTH = 41;
	public static int TERM_OPENINGHOURS_ACT = 42;
	public static int TERM_TRESURE_APPEAR_NUM = 43;
	public static int TERM_EXIST_RIVAL = 44;
	public static int TERM_BPHYSICAL_RATE = 45;

	public static int SCR_MONEY = 0;
	public static int SCR_HEART = 1;
	public static int SCR_COIN = 2;
	public static int SCR_EVENT = 3;
	public static int SCR_TALK = 4;
	public static int SCR_TALK_CHARA = 5;
	public static int SCR_NEWS = 6;
	public static int SCR_EVTMSG = 7;
	public static int SCR_DELAY = 8;
	public static int SCR_WAIT = 9;
	public static int SCR_FLAG_ON = 10;
	public static int SCR_FLAG_OFF = 11;
	public static int SCR_CHANGE_MAINFORM = 12;
	public static int SCR_CHANGE_TOWNFORM = 13;
	public static int SCR_RETURN_MAINSTATE = 14;
	public static int SCR_NEWOPEN = 15;
	public static int SCR_CLERKMANAGE = 16;
	public static int SCR_MOVE_REMOVAL = 17;
	public static int SCR_BREAKING_NEWS = 18;
	public static int SCR_RIVAL_APPEAR = 19;
	public static int SCR_CH_NEWCUSTOMERCOME = 20;
	public static int SCR_RIVALMANAGER_APPEAR = 21;
	public static int SCR_TAX_WINDOW = 22;
	public static int SCR_MENUOPEN = 23;
	public static int SCR_DISCOVEROPENINGHOURS = 24;
	public static int SCR_FULLCUSTOMER = 25;
	public static int SCR_SELLSTART_RANK = 26;
	public static int SCR_STORE_GUIDELINE_WINDOW = 27;
	public static int SCR_RANKUP_PRIZE_WINDOW = 28;
	public static int SCR_MENU_PROVIDE_WINDOW = 29;
	public static int SCR_INVITE_START_WINDOW = 30;
	public static int SCR_CHANGE_LAYOUT = 31;
	public static int SCR_SELECT_GETCHANCE = 32;
	public static int SCR_FADEOUT_TOWN = 33;
	public static int SCR_FADEIN_TOWN = 34;
	public static int SCR_FADEOUTRELEASE_TOWN = 35;
	public static int SCR_STAFF_BUDGE = 36;
	public static int SCR_DISCOVER_SHELF = 37;
	public static int SCR_DISCOVER_SHELFKEY = 38;
	public static int SCR_DISCOVER_TOWNTENANT = 39;
	public static int SCR_DISCOVER_GOODS = 40;
	public static int SCR_DISCOVER_ITEM = 41;
	public static int SCR_DISCOVER_ITEM_MULTIPLE = 42;
	public static int SCR_DISCOVER_MATERIAL = 43;
	public static int SCR_DISCOVER_GUEST = 44;
	public static int SCR_DISCOVER_CLERK = 45;
	public static int SCR_DISCOVER_GOODSCOMBI = 46;
	public static int SCR_DISCOVER_STOREFORM = 47;
	public static int SCR_DISCOVER_LAYOUT = 48;
	public static int SCR_DISCOVER_POLICY = 49;
	public static int SCR_DISCOVER_TROPHY = 50;

	/// <summary>
	/// Shared by all events; it stays null until loadStringTable is called.
	/// </summary>
	public static string[] stringTable_;

	public EventData() {
	}

	public EventData(string src) {
		load(src);
	}

	/// <summary>
	/// Fields in order: id, name, type, condition script, action script; each script column is
	/// parsed by readScript.
	/// </summary>
	public void load(string src) {
		int it = 0;
		string[] lines = StringUtil2.split(src, "\t");
		id_ = int.Parse(lines[it++]);
		name_ = lines[it++];
		type_ = int.Parse(lines[it++]);
		termsScript_ = readScript(lines[it++]);
		execsScript_ = readScript(lines[it++]);
	}

	/// <summary>
	/// Commands are separated by '&amp;' and arguments by ','. For example "1,500&amp;4,12" yields
	/// {{1,500},{4,12}}. A null or empty source returns a zero-length array rather than null, and
	/// any non-numeric token makes int.Parse throw.
	/// </summary>
	public static int[][] readScript(string source) {
		if (source == null || source.Length == 0) {
			return new int[0][];
		}

		string[] cols = StringUtil2.split(source, "&");
		int[][] ret = new int[cols.GetLength(0)][];
		for (int i = 0; i < cols.GetLength(0); i++) {
			string[] args = StringUtil2.split(cols[i], ",");
			ret[i] = new int[args.GetLength(0)];
			for (int j = 0; j < args.GetLength(0); j++) {
				ret[i][j] = int.Parse(args[j]);
			}
		}
		return ret;
	}

	/// <summary>
	/// True when any command's opcode equals scrId; arguments are never compared, and every row
	/// needs at least one element.
	/// </summary>
	public static bool checkScript(int[][] script, int scrId) {
		for (int i = 0; i < script.GetLength(0); i++) {
			if (script[i][0] == scrId) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A linear scan that returns the index of the first event with a matching id_, or -1 when none
	/// matches or the array is empty.
	/// </summary>
	public static int search(EventData[] events, int id) {
		for (int i = 0; i < events.GetLength(0); i++) {
			if (events[i].id_ == id) {
				return i;
			}
		}
		return -1;
	}

	public static void loadStringTable(string src) {
		stringTable_ = StringUtil2.split(src, "\n");
	}
}
