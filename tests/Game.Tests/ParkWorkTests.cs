using System.Linq;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The park's improvement works (finish, result, level-up, card), titles, guest events and the harvest list.
	public class ParkWorkTests
	{
		// 花畑カード on the wasteland right of the cursor (dump: the new panel's announcement), then
		// 行動 ▸ 作業 ▸ 花の手入れ there (dump: the work started and paid for).
		static readonly string Flower = ToMap + Soft2 + K("Return", 20, 4) + K("RightArrow", 10) + K("Return", 60) + "wait 200\ndump\n" + K("Return", 60) + "wait 30\n" + K("Return", 20);
		static readonly string FlowerWork = Flower + Soft2 + K("DownArrow", 5, 2) + K("Return", 20, 5) + "dump\n";

		[Fact]
		public void AFlowerFieldsWorkStartsRefusesASecondOneAndFinishesAWeekLater()
		{
			// 行動 ▸ 作業 again on the same tile, back to the map, then a week.
			string[] d = Dumps(Play.Run("park", FlowerWork + Soft2 + K("Return", 20, 4) + "dump\n" + Soft2 + "wait 450\ndump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"新パネル\"", d[0]);
			// With the flower field, its work opens: a second line says so.
			Assert.Contains("\"「花畑」が誕生しました\"", d[0]);
			Assert.Contains("\"新しい工事ができます\"", d[0]);
			Assert.Contains("\"299,000円\"", d[1]);
			Assert.Contains("\"花の手入れを開始しました\"", d[1]);
			Assert.Contains("\"花畑(工事中)\"", d[2]);
			Assert.Contains("\"すでに工事中です\"", d[2]);
			Assert.Contains("\"花の手入れが完了\"", d[3]);
			// The gain (300, times a random bonus) on the 人気 row.
			Assert.Matches("\\(550,430,1,1\\) \"\\+[0-9]+\"", d[3]);
		}

		[Fact]
		public void AWorkSavedUnfinishedFinishesAfterContinue()
		{
			// ｾｰﾌﾞ right after the start, then the title's continue and a week.
			string dir = Play.NewDir();
			Play.Run("park", FlowerWork + "tap 63 36\nwait 30\n", dir, "http://127.0.0.1:1");
			string d = Play.LastDump(Play.Run("park", "wait 100\n" + K("DownArrow") + K("Return", 600) + "dump\n", dir, "http://127.0.0.1:1"));
			Assert.Contains("\"花の手入れが完了\"", d);
		}

		[Fact]
		public void TheWorkEndRaisesThePanelsLevelAndMakesACard()
		{
			string[] d = Dumps(Play.Run("park", FlowerWork + "wait 450\n" + K("Return", 80) + "dump\n" + K("Return", 30) + "dump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"レベルアップ\"", d[2]);
			Assert.Contains("\"花畑2\"", d[2]);
			Assert.Contains("\"カードが発生しました\"", d[3]);
		}

		// The info office's first service (guests come for it), then the news.
		static readonly string Office = ToMap + K("Return", 20, 7) + Soft2 + K("Return", 20) + Soft2 + Soft2 + "wait 300\n" + K("Return", 20);

		[Fact]
		public void TheFirstTitleOpensWithGuestsAndIsGainedWithItsBonus()
		{
			// The title window and, at 10 guests, the title's window, its steward messages and prize.
			string[] d = Dumps(Play.Run("park", Office + "wait 1000\ndump\n" + Soft2 + "wait 1200\ndump\n" + K("Return", 1)
				+ "wait 45\ndump\nwait 30\ndump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"称号\"", d[0]);
			Assert.Contains("\"見習い園長\"", d[0]);
			Assert.Contains("\"新しいイベントです\"", d[1]);
			Assert.Contains("見習い園長」を取得しました\"", d[2]);
			Assert.Contains("\"100,000賞金\"", d[3]);
		}

		// 塩焼き set at the inn (four Ups from the office): the office's guests lodge there after their
		// stay and pay for it, on the inn's window (年間来客数) and in this year's money table (宿泊).
		[Fact]
		public void TheOfficesGuestsLodgeAtTheInnAndPayForItsDishes()
		{
			string dish = K("UpArrow", 5, 4) + K("Return", 20, 4) + K("Return", 20, 3) + Soft2 + Soft2;
			string money = Soft2 + K("DownArrow", 5, 3) + K("Return", 20) + K("DownArrow", 5, 2) + K("Return", 20) + K("RightArrow", 10, 2);
			string[] d = Dumps(Play.Run("park", Office + dish + "wait 1500\n" + K("Return", 20, 2) + "dump\n" + Soft2 + money + "dump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"年間来客数\"", d[0]);
			Assert.Matches("\"[1-9][0-9]*人\"", d[0]);
			Assert.Contains("\"今年\"", d[1]);
			Assert.Matches("\"宿泊\".*\n.*\"[1-9][0-9,]*円\"", d[1]);
		}

		// Guests keep coming; when the boy fans level up, the guest event for them (guest.txt) opens its talk.
		// Each round the cursor, off the office, closes a window, opens and closes the menu.
		[Fact]
		public void ALevelUpOfTheBoyFansBringsTheirGuestEvent()
		{
			string round = "wait 300\ndump\n" + K("Return") + "tap 577 36\nwait 5\n" + K("LeftArrow");
			string[] d = Dumps(Play.Run("park", Office + K("LeftArrow", 10, 2) + K("DownArrow", 10) + string.Concat(Enumerable.Repeat(round, 80)), Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains(d, x => x.Contains("\"カメラマン\"") && x.Contains("\"ありがとう、いい写真が撮\""));
		}

		[Fact]
		public void TheFlowerFieldsWeeklyHarvestShowsInTheHarvestList()
		{
			// Three weeks after the card, the menu's 収穫 row (added once something is harvested) and its list.
			string[] d = Dumps(Play.Run("park", Flower + "wait 600\n" + Soft2 + "dump\n" + K("DownArrow", 5, 3) + K("Return", 20) + "dump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("(66.5,220.8,1,1) \"収穫\"", d[1]);
			Assert.Contains("\"収穫数\"", d[2]);
			Assert.Contains("(71.8,377.7,1,1) \"花\"", d[2]);
			Assert.Contains("\"3個\"", d[2]);
		}
	}
}
