using System.Linq;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The park's gear window and unlock announcements, from a new game.
	public class ParkEventTests
	{
		// The pond: stock フナ, feed 20, go fishing; a catch leaves the pond's command list on 釣りに行く.
		static readonly string ToFishing = ToMap + K("RightArrow") + K("UpArrow", 5, 3) + K("Return", 20) + K("DownArrow") + K("Return", 20, 3) + Soft2
			+ K("DownArrow") + K("Return", 30) + K("RightArrow", 3, 15) + K("DownArrow") + K("Return", 300) + K("Return", 20, 2) + K("UpArrow", 5, 2) + K("Return", 30);
		static readonly string Catch = "key Return\nwait 150\n" + string.Concat(Enumerable.Repeat("key Return\ntap 577 36\n", 100)) + "wait 10\n";

		// 情報 ▸ 釣り ▸ 道具: the held gear of each kind with its level; with one item of a kind held,
		// right keeps it; select sets it and closes the window.
		[Fact]
		public void TheGearWindowShowsTheHeldGearAndClosesOnSelect()
		{
			string[] d = Dumps(Play.Run("park", ToMap + Soft2 + K("DownArrow", 5, 4) + K("Return", 20, 2) + K("RightArrow") + "dump\n" + K("Return", 20) + "dump\n", Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"道具\"", d[0]);
			Assert.Contains("\"ミノー Lv1\"", d[0]);
			Assert.Contains("\"竹竿 Lv1\"", d[0]);
			Assert.Contains("\"ナイロン糸 Lv1\"", d[0]);
			Assert.DoesNotContain("\"道具\"", d[1]);
		}

		// Two more フナ caught (3 with the new game's): the weeks after, behind the research talk,
		// the office's second service and then the inn's second dish are announced.
		[Fact]
		public void ThirdFunaCaughtAnnouncesANewServiceAndANewDish()
		{
			string[] d = Dumps(Play.Run("park", ToFishing + Catch + K("Return", 30) + Catch + Soft2 + string.Concat(Enumerable.Repeat("wait 60\ndump\ntap 577 36\nwait 5\n", 32)), Play.NewDir(), "http://127.0.0.1:1"));
			int service = System.Array.FindIndex(d, x => x.Contains("\"新しいサービス花の案内が\""));
			int dish = System.Array.FindIndex(d, x => x.Contains("\"民宿新しい料理天ぷらが作\""));
			Assert.True(0 < service && service < dish, "service " + service + " dish " + dish);
			Assert.Contains("\"新サービス\"", d[service]);
			Assert.Contains("\"新料理\"", d[dish]);
		}
	}
}
