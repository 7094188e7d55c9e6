using System;
using System.Linq;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The park: a new game with name entry, the map's time loop, its cursor and camera, save and
	// continue. The park needs no server; the address is one nothing listens on.
	public class ParkMapTests
	{
		const string Url = "http://127.0.0.1:8749";
		// Hour 100 of the first week: three ranking windows; the next week: the news.
		const string ToWeek3 = "wait 105\nkey Return\nkey Return\nkey Return\nwait 115\nkey Return\nwait 215\n";
		// The cursor starts on the info office: select it, page its warning talk, choose the service
		// command, add a service (the list); take the first one, and back twice (the right soft key).
		const string Services = "wait 5\nkey Return\nwait 5\nkey Return\nwait 3\nkey Return\nwait 3\nkey Return\nwait 3\nkey Return\nwait 3\nkey Return\nwait 3\n";
		const string Take = "key Return\nwait 3\n", Back = "tap 575 35\nwait 3\ntap 575 35\n";
		const string SetService = Services + Take + Back;
		// The top bar's week digit, cut from the digit row of the menu picture (week 1 at u 0.2, week 3 at 0.3).
		const string Week = "gui texture (220.8,10.6,26.6,31.9) (256x256 texture) uv=";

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

		// The office's service list holds the service open from the start; taking it sets it. Then
		// the weeks run and visitors come for it.
		[Fact]
		public void MapTimeRunsWeeksAndACarBringsVisitorsWhoPay()
		{
			string[] d = Dumps(Play.Run("park", NewGame + Services + "dump\n" + Take + "dump\n" + Back + "dump\nwait 100\ndump\nkey Return\nkey Return\nkey Return\nwait 115\ndump\nkey Return\nwait 250\ndump\n", Play.NewDir(), Url));
			Assert.Contains("\"釣り教室\"", d[0]);
			Assert.DoesNotContain("\"花の案内\"", d[0]);
			Assert.Contains("\"現在のサービス\"", d[1]);
			Assert.Contains("(87.8,383,1,1) \"釣り教室\"", d[1]);
			Assert.Contains("\"1種追加できます\"", d[1]);
			Assert.Contains(Week + "(0.2,", d[2]);
			Assert.Contains("\"300,000円\"", d[2]);
			Assert.Contains("200位以内にﾗﾝｸｲﾝしました", d[3]);
			Assert.Contains("自然公園が開園しました", d[4]);
			Assert.Contains(Week + "(0.3,", d[5]);
			// Four visitors at the service's 3,000 each.
			Assert.Contains("\"312,000円\"", d[5]);
		}

		[Fact]
		public void CursorAndCameraFollowTheKeysAndADrag()
		{
			string[] d = Dumps(Play.Run("park", NewGame + "wait 20\ndump\nkey UpArrow\nkey UpArrow\nkey UpArrow\nwait 20\ndump\n"
				+ "down 200 500\ndrag 210 500\ndrag 260 480\ndrag 300 460\ndrag 340 440\nup 340 440\nwait 20\ndump\n", Play.NewDir(), Url));
			const string cursor = "170.2,82.5) (256x256 texture) uv=(0,0.9,0.2,0.1)";
			const string tile = "(64x64 texture)";
			for (int i = 1; i < d.Length; i++)
			{
				Assert.NotEqual(Line(d[i - 1], cursor), Line(d[i], cursor));
				Assert.NotEqual(Line(d[i - 1], tile), Line(d[i], tile));
			}
		}

		// Two fingers on the map spread 200 pixels apart: a tile is drawn half as large again.
		[Fact]
		public void TwoFingersSpreadingZoomTheMapIn()
		{
			string[] d = Dumps(Play.Run("park", NewGame + "wait 20\ndump\npinch 320 600 100 300\nwait 20\ndump\n", Play.NewDir(), Url));
			const string tile = "212.8,106.4) (64x64 texture)", zoomed = "319.2,159.6) (64x64 texture)";
			Assert.Contains(tile, d[0]);
			Assert.Contains(zoomed, d[1]);
			Assert.DoesNotContain(tile, d[1]);
		}

		// The park camera's script (MyCamera, which also draws the toasts) draws the frame rate of the last second.
		[Fact]
		public void TheParkCameraDrawsTheFrameRate()
		{
			Assert.Contains("gui label (3,1,100,20) \"61.0\"", Play.LastDump(Play.Run("park", "wait 70\ndump\n", Play.NewDir(), Url)));
		}

		// Saved in the third week with visitors on the map and a car at the stop.
		[Fact]
		public void SaveFromTheMapsSoftKeyAndContinueAfterARestart()
		{
			string dir = Play.NewDir();
			string[] saved = Dumps(Play.Run("park", NewGame + SetService + ToWeek3 + "wait 135\ndump\ntap 60 35\nwait 5\ndump\n", dir, Url));
			string continued = Play.LastDump(Play.Run("park", "wait 10\nkey Return\nwait 3\ndump\n", dir, Url));
			const string human = "42.6,63.8) (64x64 texture)", car = "79.8,31.9) (64x64 texture)";
			Func<string, string, int> count = (dump, part) => dump.Split('\n').Count(l => l.Contains(part));
			Assert.Contains("\"セーブしました\"", saved[1]);
			Assert.Equal(Line(saved[0], Week), Line(continued, Week));
			Assert.Equal(Line(saved[0], "円\""), Line(continued, "円\""));
			Assert.NotEqual(0, count(continued, human));
			Assert.Equal(count(saved[0], human), count(continued, human));
			Assert.Equal(count(saved[0], car), count(continued, car));
			Assert.DoesNotContain("ようこそ", continued);
		}
	}
}
