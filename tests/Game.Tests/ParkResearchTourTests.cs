using System;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The park's research to its end and its bonus (tours), then a tour: refused for money, made,
	// its details and its end, and the tour the research opened announced. All from one new game.
	public class ParkResearchTourTests
	{
		const string Url = "http://127.0.0.1:8760";

		// 研究 ▸ 水質調査 funded (100,000円: the money and the research's state shown), the news of
		// week 2, then ten weeks to its end.
		static readonly string Research = Soft2 + K("DownArrow") + K("Return", 20, 3) + "dump\ntap 577 36\nwait 200\n" + K("Return", 20) + "wait 2100\n";
		// The end window; the bonus opens tour making. The pond (right, up twice), 散歩ツアー for
		// six months (300,000円: too dear), then three months (150,000円) and 決定.
		static readonly string Tour = "dump\n" + K("Return", 20) + "dump\n" + K("RightArrow") + K("UpArrow", 5, 2) + K("Return", 20)
			+ K("DownArrow") + K("RightArrow") + "dump\n" + K("LeftArrow") + K("DownArrow") + K("Return", 20) + "dump\n";
		// The pond again: its tour's details, 終了 chosen; the new tour's two pages; the pond's
		// commands; the research list (the menu keeps its focus on 研究).
		static readonly string Details = K("Return", 20) + "wait 50\n" + K("Return", 20) + "dump\n" + K("RightArrow") + K("Return", 20) + "wait 50\n"
			+ "dump\n" + K("Return", 20) + "dump\n" + K("Return", 20) + K("Return", 20) + "dump\n" + Soft2 + Soft2 + K("Return", 20) + "dump\n";

		static readonly Lazy<string[]> D = new Lazy<string[]>(() =>
			Dumps(Play.Run("park", ToMap + Research + Tour + Details, Play.NewDir(), Url)));

		[Fact]
		public void AResearchPaidToItsEndLevelsUpAndItsBonusOpensTourMaking()
		{
			string[] d = D.Value;
			Assert.Contains("\"200,000円\"", d[0]);
			Assert.Contains("\"研究中\"", d[0]);
			Assert.Contains("\"新しいイベントです\"", d[1]);
			Assert.Contains("\"ツアーを選んでください\"", d[2]);
			Assert.Contains("\"水質調査 Lv1\"", d[9]);
			Assert.Contains("\"費用 600,000円\"", d[9]);
		}

		[Fact]
		public void ATourDearerThanTheMoneyIsRefused()
		{
			string d = D.Value[3];
			Assert.Contains("\"6ヶ月\"", d);
			Assert.Contains("\"300,000円\"", d);
			Assert.Contains("\"お金が足りません\"", d);
			Assert.DoesNotContain("\"決定\"", d);
		}

		[Fact]
		public void ATourForThreeMonthsOnThePondIsPaidAndOpens()
		{
			string d = D.Value[4];
			Assert.Contains("\"50,000円\"", d);
			Assert.Contains("\"「散歩ツアー」が開催され\"", d);
		}

		[Fact]
		public void TheToursDetailsShowItAndEndingItFreesThePond()
		{
			string[] d = D.Value;
			Assert.Contains("\"散歩ツアー\"", d[5]);
			Assert.Contains("\"ツアーを終了して閉じる\"", d[5]);
			Assert.Contains("\"釣りに行く\"", d[8]);
			Assert.DoesNotContain("\"ツアーを終了して閉じる\"", d[8]);
		}

		[Fact]
		public void TheTourTheResearchAllowsIsAnnouncedOnceItsFishIsCaught()
		{
			string[] d = D.Value;
			Assert.Contains("\"フナを1匹釣ると\"", d[6]);
			Assert.Contains("\"新しいツアー釣りツアーが\"", d[7]);
		}

		// A research whose end has no window to show (no end rows) still runs its bonus: tours open.
		[Fact]
		public void AResearchEndingWithNoWindowStillRunsItsBonus()
		{
			Host.Runner r = Host.Games.Start("park", Play.NewDir());
			r.Output = null;
			r.Run(new System.IO.StringReader(ToMap));
			appli.resource.AppData ap = appli.resource.AppData.getInstance();
			ap.researchList[0].endScript = new int[0][];
			r.Run(new System.IO.StringReader(Research));
			Assert.Equal(1, ap.player.openResearch[0][1]);
			Assert.Equal(appli.resource.AppData.YES, ap.player.stateList[appli.obj.Player.STATE_TOUR_OPEN]);
		}
	}
}
