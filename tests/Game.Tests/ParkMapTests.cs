using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// The park: a new game with name entry, the map's time loop, its cursor and camera, save and
	// continue. The park needs no server; the address is one nothing listens on.
	public class ParkMapTests
	{
		const string Url = "http://127.0.0.1:8749";
		// Title: Start opens the keyboard on the park's name; the name typed is decided. Then the
		// welcome talk's two pages.
		const string NewGame = "wait 10\nkey Return\ntype 森の公園\nwait 5\nkey Return\nkey Return\n";
		// Hour 100 of the first week: three ranking windows; the next week: the news.
		const string ToWeek3 = "wait 105\nkey Return\nkey Return\nkey Return\nwait 115\nkey Return\nwait 215\n";
		// The top bar's week digit, cut from the digit row of the menu picture (week 1 at u 0.2, week 3 at 0.3).
		const string Week = "gui texture (220.8,10.6,26.6,31.9) (256x256 texture) uv=";

		static string[] Dumps(string output)
		{
			return output.Split("== frame").Skip(1).ToArray();
		}

		static string Line(string dump, string part)
		{
			return dump.Split('\n').First(l => l.Contains(part));
		}

		[Fact]
		public void NewGameOpensTheKeyboardOnTheParkNameAndTheTypedNameReachesTheMap()
		{
			string[] d = Dumps(Play.Run("park", "wait 10\nkey Return\ndump\ntype 森の公園\nwait 5\ndump\n", Play.NewDir(), Url));
			Assert.Contains("keyboard \"ｽｺﾔｶ自然公園\"", d[0]);
			Assert.Contains("\"ようこそ森の公園へ\"", d[1]);
			Assert.Contains("\"300,000円\"", d[1]);
		}

		[Fact]
		public void MapTimeRunsHoursIntoWeeksWithTheirEvents()
		{
			string[] d = Dumps(Play.Run("park", NewGame + "dump\nwait 105\ndump\nkey Return\nkey Return\nkey Return\nwait 115\ndump\nkey Return\nwait 215\ndump\n", Play.NewDir(), Url));
			Assert.Contains(Week + "(0.2,", d[0]);
			Assert.Contains("200位以内にﾗﾝｸｲﾝしました", d[1]);
			Assert.Contains("自然公園が開園しました", d[2]);
			Assert.Contains(Week + "(0.3,", d[3]);
		}

		[Fact]
		public void CursorAndCameraFollowTheKeysAndADrag()
		{
			string[] d = Dumps(Play.Run("park", NewGame + "wait 20\ndump\nkey DownArrow\nkey DownArrow\nkey DownArrow\nwait 20\ndump\n"
				+ "down 200 500\ndrag 210 500\ndrag 260 480\ndrag 300 460\ndrag 340 440\nup 340 440\nwait 20\ndump\n", Play.NewDir(), Url));
			const string cursor = "170.2,82.5) (256x256 texture) uv=(0,0.9,0.2,0.1)";
			const string tile = "(64x64 texture)";
			for (int i = 1; i < d.Length; i++)
			{
				Assert.NotEqual(Line(d[i - 1], cursor), Line(d[i], cursor));
				Assert.NotEqual(Line(d[i - 1], tile), Line(d[i], tile));
			}
		}

		[Fact]
		public void SaveFromTheMapsSoftKeyAndContinueAfterARestart()
		{
			string dir = Play.NewDir();
			string saved = Play.LastDump(Play.Run("park", NewGame + ToWeek3 + "tap 60 35\nwait 5\ndump\n", dir, Url));
			string continued = Play.LastDump(Play.Run("park", "wait 10\nkey Return\nwait 10\ndump\n", dir, Url));
			Assert.Contains("\"セーブしました\"", saved);
			Assert.Contains(Week + "(0.3,", continued);
			Assert.Contains("\"300,000円\"", continued);
			Assert.Contains("\"ｾｰﾌﾞ\"", continued);
			Assert.DoesNotContain("ようこそ", continued);
		}
	}
}
