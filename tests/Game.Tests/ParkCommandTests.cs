using System.Linq;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The park's map commands, info menus, fishing and net ranking, from a new game.
	public class ParkCommandTests
	{
		// The cursor to the wasteland right of the office.
		static readonly string ToWaste = ToMap + K("RightArrow");
		// The cursor up to the pond and its command list.
		static readonly string ToPond = ToWaste + K("UpArrow", 5, 3) + K("Return", 20);
		// Change fish: add フナ, back; feed 20 (all the stock), the count-up, then go fishing.
		static readonly string StockAndFeed = K("DownArrow") + K("Return", 20, 3) + Soft2 + K("DownArrow") + K("Return", 30)
			+ K("RightArrow", 3, 15) + K("DownArrow") + K("Return", 300) + "dump\n" + K("Return", 20, 2);
		static readonly string GoFishing = K("UpArrow", 5, 2) + K("Return", 30);
		// From the pond's command list: the news that comes on the map (wait for it), the fishing history, then the book.
		static readonly string HistoryAndBook = Soft2 + "wait 60\n" + Soft2 + Soft2 + K("DownArrow", 5, 4) + K("Return", 20) + K("DownArrow") + K("Return", 20)
			+ "dump\n" + Soft2 + Soft2 + K("Return", 20) + K("DownArrow", 5, 2) + K("Return", 20) + "dump\n";

		// Reaching the map updates the play score (units opened, the new game's フナ); the title's
		// net ranking sends it as the local high score and lists it, or shows the error text.
		[Fact]
		public void NetRankingFromTheTitleShowsTheScoreSentOrTheErrorText()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			Play.Run("park", ToMap, dir, Play.Url(s));
			const string ranking = "wait 100\ntap 110 77\nwait 600\ndump\n";
			string shown = Play.LastDump(Play.Run("park", ranking, dir, Play.Url(s)));
			s.Stop();
			string error = Play.LastDump(Play.Run("park", ranking, dir, Play.Url(s)));
			Assert.Contains("\"ネットランキング\"", shown);
			Assert.Contains("\"ｽｺﾔｶ自然公園  1位\"", shown);
			Assert.Contains("\"101000\"", shown);
			Assert.Contains("\"通信に失敗しました\"", error);
		}

		[Fact]
		public void ThePondsCommandsStockAndFeedItsFish()
		{
			string[] d = Dumps(Play.Run("park", ToPond + "dump\n" + StockAndFeed + "dump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"釣りに行く\"", d[0]);
			Assert.Contains("\"エサをまく\"", d[0]);
			// The feeding's result (its message is the pollution one at times), then 20 フナ in one kind.
			Assert.Contains("(239.4,297.9,1,1) \"エサをまく\"", d[1]);
			Assert.Contains("(409.6,933.7,1,1) \"20\"", d[2]);
		}

		// The place name at the top right of the fishing screen, beside what to press.
		[Fact]
		public void TheFishingScreenShowsItsPlaceName()
		{
			string d = Play.LastDump(Play.Run("park", ToPond + K("Return", 30) + "dump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("(595.8,10.6,1,1) \"池\"", d);
		}

		[Fact]
		public void ACaughtFishShowsInTheHistoryAndTheBook()
		{
			string pump = string.Concat(Enumerable.Repeat("key Return\ntap 577 36\n", 100));
			string[] d = Dumps(Play.Run("park", ToPond + StockAndFeed + GoFishing + "key Return\nwait 150\n" + pump + "wait 10\n" + HistoryAndBook, Play.NewDir(), "http://127.0.0.1:1"));
			string history = d[d.Length - 2], book = d[d.Length - 1];
			Assert.Contains("\"最近釣った魚\"", history);
			Assert.Contains("\"フナ\"", history);
			Assert.Contains("\"図鑑\"", book);
			// The new game's フナ (once, 0 cm) and this one.
			Assert.Contains("\"2回\"", book);
			Assert.DoesNotContain("\"0cm\"", book);
		}

		[Fact]
		public void ALostFishLeavesTheHistoryAndTheBookUnchanged()
		{
			string[] d = Dumps(Play.Run("park", ToPond + StockAndFeed + GoFishing + "key Return\nwait 1200\ndump\n" + K("Return") + Soft2 + HistoryAndBook, Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"逃げられた…\"", d[d.Length - 3]);
			Assert.Contains("\"何も釣っていません\"", d[d.Length - 2]);
			Assert.Contains("\"1回\"", d[d.Length - 1]);
			Assert.Contains("\"0cm\"", d[d.Length - 1]);
		}

		[Fact]
		public void TheInfoMenusShowTheRankingTheFansAndTheMoneyTable()
		{
			string info = Soft2 + K("DownArrow", 5, 3) + K("Return", 20);
			string[] d = Dumps(Play.Run("park", ToMap + info + K("Return", 20) + "dump\n" + K("Return", 20)
				+ Soft2 + K("Return", 20) + K("DownArrow") + K("Return", 20) + "dump\n" + K("Return", 20)
				+ Soft2 + K("Return", 20) + K("DownArrow", 5, 2) + K("Return", 20) + "dump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"漁師ランキング\"", d[0]);
			Assert.Contains("\"ｽｺﾔｶ自然公園\"", d[0]);
			Assert.Contains("\"子供 男性\"", d[1]);
			Assert.Contains("\"今週\"", d[2]);
			Assert.Contains("\"合計\"", d[2]);
		}

		[Fact]
		public void MoveInTheActionMenuGivesTheMapBack()
		{
			// 行動 ▸ 移動, then the cursor to the wasteland right of the office.
			string d = Play.LastDump(Play.Run("park", ToMap + Soft2 + K("DownArrow", 5, 2) + K("Return", 20) + K("DownArrow") + K("Return", 20) + K("RightArrow") + "dump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"荒地\"", d);
		}

		[Fact]
		public void TapsOnTheMenuRowsAndOnASettingSetTheirValues()
		{
			// ｼｽﾃﾑ in the map's menu and 設定 in its list (a first tap focuses the row, a second opens it), then バイブ's ON.
			const string taps = "tap 98 798\nwait 10\ntap 98 798\nwait 20\ntap 298 748\nwait 10\ntap 298 748\nwait 20\ntap 310 583\nwait 10\ndump\n";
			string d = Play.LastDump(Play.Run("park", ToMap + Soft2 + taps, Play.NewDir(), "http://127.0.0.1:1"));
			// The row's explanation (バイブ focused) and ON lit.
			Assert.Contains("\"使うか選びます\"", d);
			Assert.Contains("quad (250,542.6,143.6,37.7) color=#9FBDFFFF", d);
		}

		[Fact]
		public void WorkOnTheWastelandIsRefused()
		{
			string d = Play.LastDump(Play.Run("park", ToWaste + Soft2 + K("DownArrow", 5, 2) + K("Return", 20, 4) + "dump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"荒地は工事できません\"", d);
		}
	}
}
