using System.Linq;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The park's hotel dishes, fish slots and events, from a new game.
	public class ParkServiceEventTests
	{
		const string Url = "http://127.0.0.1:8781";
		// The inn four cells up: its dish command lists the dishes open for its kind (the one open
		// from the start, not the one needing a caught fish); taking it sets it.
		[Fact]
		public void TheInnOffersItsOpenDishAndSetsIt()
		{
			string[] d = Dumps(Play.Run("park", NewGame + K("UpArrow", 5, 4) + K("Return", 5, 6) + "dump\n" + K("Return") + "dump\n", Play.NewDir(), Url));
			Assert.Contains("\"民宿\"", d[0]);
			Assert.Contains("\"塩焼き\"", d[0]);
			Assert.DoesNotContain("\"天ぷら\"", d[0]);
			Assert.Contains("\"現在の料理\"", d[1]);
			Assert.Contains("(87.8,383,1,1) \"塩焼き\"", d[1]);
		}

		// The pond (two up, one right): a pond's change-fish screen has three kinds' slots; a kind
		// added takes one and adds its share to the pond's 人気, 環境 and 知名度; taken out again
		// (its slot, はい), it frees the slot and takes its share back.
		[Fact]
		public void APondStocksUpToThreeKindsOfFish()
		{
			string[] d = Dumps(Play.Run("park", NewGame + K("UpArrow", 5, 2) + K("RightArrow") + K("Return", 10) + K("DownArrow") + K("Return", 10)
				+ "dump\n" + K("Return", 10, 2) + "dump\n" + K("Return", 10) + K("LeftArrow") + K("Return", 10) + "dump\n", Play.NewDir(), Url));
			Assert.Contains("\"3種追加できます\"", d[0]);
			Assert.Contains("(87.8,383,1,1) \"フナ\"", d[1]);
			Assert.Contains("\"2種追加できます\"", d[1]);
			Assert.Contains("(188.9,845.9,1,1) \"1\"", d[1]);
			Assert.Contains("\"3種追加できます\"", d[2]);
			Assert.Contains("(188.9,845.9,1,1) \"0\"", d[2]);
		}

		// Month 7, week 3: the card shop comes; Return buys the focused card (20,000円), the right
		// soft key closes it. Month 8, week 1: the steward tells of the four-monthly rankings.
		[Fact]
		public void TheCardShopSellsACardAndTheStewardAnnouncesTheFourMonthlyRanking()
		{
			string[] d = Dumps(Play.Run("park", NewGame + "wait 105\nkey Return\nkey Return\nkey Return\nwait 115\nkey Return\nwait 2850\ndump\n"
				+ K("Return") + "dump\ntap 577 36\nwait 370\n" + string.Concat(Enumerable.Repeat("wait 20\ndump\n", 8)), Play.NewDir(), Url));
			Assert.Contains("\"1枚 20,000円  所持金 300,000円\"", d[0]);
			Assert.Contains("(516,377.7,1,1) \"×1\"", d[0]);
			Assert.Contains("\"280,000円\"", d[1]);
			Assert.Contains("(516,377.7,1,1) \"×2\"", d[1]);
			Assert.DoesNotContain("カードショップ", d[2]);
			Assert.Contains(d.Skip(2), x => x.Contains("\"ランキングの更新があります\""));
		}
	}
}
