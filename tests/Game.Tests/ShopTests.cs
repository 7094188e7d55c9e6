using System.IO;
using System.Text.RegularExpressions;
using Host;
using Prime31;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The cat-jump shop (area screen → shop button): coins, real money through the billing
	// stand-in (unpaid), and a purchase reported by a test's own call.
	// Taps avoid the spots where a window's button overlaps a shop button under it.
	public class ShopTests
	{
		// Launch, title start, the terms window's play button, the area screen's shop button.
		const string ToShopFirst = "wait 800\ntap 20 748\nwait 30\ntap 180 500\nwait 60\ntap 326 324\nwait 60\n";
		// Once the terms were accepted the title's start goes straight to the area screen.
		const string ToShop = "wait 800\ntap 20 748\nwait 60\ntap 326 324\nwait 60\n";
		// The first row, then the confirm window's coin button.
		const string BuyFirstRowWithCoins = "tap 56 820\nwait 30\ntap 40 300\nwait 30\ndump\n";

		// After the restart the cat shows as sold out, a tap on it gives the sold-out notice, and the
		// back button returns to the area screen.
		[Fact]
		public void CoinsBuyACatAndBothSurviveARestart()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			Play.Run("catjump", ToShopFirst, dir, Play.Url(s));
			AppData2 apdat = Load(dir);
			apdat.addMoney(500);
			apdat.saveGame();
			string bought = Play.LastDump(Play.Run("catjump", ToShop + BuyFirstRowWithCoins, dir, Play.Url(s)));
			string again = Play.Run("catjump", ToShop + "tap 56 820\nwait 30\ndump\ntap 280 560\nwait 30\ntap 168 324\nwait 60\ndump\n", dir, Play.Url(s));
			s.Stop();
			Assert.Contains("scene Area", Play.LastDump(again));
			again = again.Substring(0, again.LastIndexOf("== frame"));
			Assert.Contains("[ミケ]の\n購入が完了しました", bought);
			Assert.Contains("売り切れました", bought);
			Assert.Contains("scene Shop", Play.LastDump(again));
			Assert.Contains("売り切れました", Play.LastDump(again));
			Assert.Contains("\"売り切れです\"", Play.LastDump(again));
			apdat = Load(dir);
			Assert.Equal(210, apdat.getMoney());
			Assert.Equal(CatData.STATE_FINDED, apdat.itemData_[1].getCatData().state_);
		}

		// A cat dearer than the 10 coins of a new game: one refusal window, no coins taken.
		[Fact]
		public void AnItemTooDearIsRefusedOnce()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			string dump = Play.LastDump(Play.Run("catjump", ToShopFirst + BuyFirstRowWithCoins, dir, Play.Url(s)));
			s.Stop();
			Assert.Single(Regex.Matches(dump, "コインが不足しています"));
			Assert.Equal(10, Load(dir).getMoney());
		}

		// The heart (row 4 of the item tab) for real money: the list shows the store's price (120),
		// the parental notice comes first, then its OK buys at the store, which answers unpaid (user
		// cancelled): no window, no heart, the failure kept in the save.
		[Fact]
		public void RealMoneyShowsTheStorePriceThenFailsUnpaid()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			string[] dumps = Play.Dumps(Play.Run("catjump", ToShopFirst + "tap 320 932\nwait 10\ndump\ntap 56 478\nwait 30\ntap 380 440\nwait 30\ndump\ntap 280 560\nwait 30\ndump\n", dir, Play.Url(s)));
			s.Stop();
			Assert.Matches("common_221 \\S+\nsprite NumberObj2 common_222 \\S+\nsprite NumberObj2 common_220", dumps[0]);
			Assert.Contains("保護者の方に", dumps[1]);
			Assert.DoesNotContain("メッセージ", dumps[2]);
			AppData2 apdat = Load(dir);
			Assert.Equal(0, apdat.itemData_[7].haveNum_);
			Assert.Equal(MyGoogleIABEventListener.IABHELPER_USER_CANCELLED, apdat.save_.ints[SaveData2.SAVES_PURCHASEFAIL]);
		}

		// A purchase the store still holds (the test's own, made while no game listened) is found when
		// the shop opens: recorded with its order and, the heart being consumable, consumed.
		[Fact]
		public void AnOwnedPurchaseIsRecordedAndConsumedWhenTheShopOpens()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			new Runner(dir);
			GooglePurchase purchase = GoogleIAB.testPurchaseSucceeds("catjump.heart");
			Play.PointAt(s);
			Runner r = Games.Start("catjump", dir);
			r.Output = null;
			r.Run(new StringReader(ToShopFirst));
			s.Stop();
			Assert.Contains(r.Log, l => l.StartsWith("consumePurchaseSucceededEvent"));
			Assert.Equal(purchase.orderId, Load(dir).billingData_[0].orderId_);
		}

		// The store reports a purchase (the test's own call) to the listener of the Boot scene: the
		// heart is granted with its window, saved, and consumed at the store.
		[Fact]
		public void ATestsOwnPurchaseGrantsTheHeartAndConsumesIt()
		{
			string dir = Play.NewDir();
			Runner r = Games.Start("catjump", dir);
			r.Output = null;
			r.Frames(3);
			GoogleIAB.testPurchaseSucceeds("catjump.heart");
			r.Frames(2);
			Assert.Contains("ハートが回復しました!", r.Dump());
			AppData2 apdat = AppData2.getInstance();
			Assert.Equal(1, apdat.itemData_[7].haveNum_);
			Assert.False(apdat.billingData_[0].getIsPurchase());
			Assert.Contains(r.Log, l => l.StartsWith("consumePurchaseSucceededEvent"));
			// The purchase history (the debug menu's window) lists what is still owned: nothing.
			SubForm2 history = SubForm2._Instantiate(SubForm2.WINID_BUYLIST);
			history.createWindow();
			r.Frames(1);
			Assert.Contains("\"購入情報はありません\"", r.Dump());
			Assert.Equal(1, Load(dir).itemData_[7].haveNum_);
		}
	}
}
