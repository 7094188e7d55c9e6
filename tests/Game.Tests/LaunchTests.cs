/*
 * Runs the cat-jump game against a local test server and checks its launch. Two launches on one
 * save directory both reach the title and bring the save's first int to 2. A newer server version,
 * maintenance or a stopped server each end the launch on its own dialog.
 */
using Xunit;

namespace Game.Tests
{
	// The cat-jump launch (BootForm2 and SpForm's server checks).
	public class LaunchTests
	{
		const string ToTitle = "wait 1500\ndump\n";

		[Fact]
		public void LaunchPassesBothChecksReachesTheTitleAndCountsEachLaunch()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			string first = Play.Run("catjump", ToTitle, dir, Play.Url(s));
			string second = Play.Run("catjump", ToTitle, dir, Play.Url(s));
			s.Stop();
			Assert.Contains("scene Title", Play.LastDump(first));
			Assert.Contains("scene Title", Play.LastDump(second));
			// Both runs share dir, so the second loads the first's save; 2 means one count per
			// launch.
			Assert.Equal(2, Play.Load(dir).save_.ints[0]);
		}

		// A newer version, maintenance and no server each stop the launch with their dialog.
		[Fact]
		public void EachCheckOutcomeStopsTheLaunchWithItsDialog()
		{
			GameServer.Server s = Play.Server();
			s.Version = 103;
			string newer = Play.LastDump(Play.Run("catjump", ToTitle, Play.NewDir(), Play.Url(s)));
			// 102 lets the version check pass, so the maintenance flag alone decides this run.
			s.Version = 102;
			s.Maintenance = true;
			string maintenance = Play.LastDump(Play.Run("catjump", ToTitle, Play.NewDir(), Play.Url(s)));
			s.Stop();
			// The stopped server's address answers nothing, giving the communication error with
			// the scene still at Boot.
			string none = Play.LastDump(Play.Run("catjump", ToTitle, Play.NewDir(), Play.Url(s)));
			Assert.Contains("ｱﾌﾟﾘのﾊﾞｰｼﾞｮﾝｱｯﾌﾟを", newer);
			Assert.Contains("メンテナンス中です", maintenance);
			Assert.Contains("通信エラーが発生しました", none);
			Assert.Contains("scene Boot", none);
		}
	}
}
