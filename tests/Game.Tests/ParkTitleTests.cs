using System.Net.Http;
using Xunit;

namespace Game.Tests
{
	// The park's title (form.TitleForm) as the start program shows it: the intro, its buttons and
	// their touch effects, the site button, the Back key, the support screen and the log upload.
	public class ParkTitleTests
	{
		// The right button "ｻｲﾄ" at the bottom of the screen, in screen pixels from the bottom left.
		const string SiteButton = "524 76";
		// Held for more than 5 s of the clock (frames take at least a millisecond).
		const string Hold = "down " + SiteButton + "\nwait 6000\nup " + SiteButton + "\nwait 2\n";

		// A new park (name entry, the welcome talk), then the map's menu (its right soft key) and its
		// last row, the system menu: save, settings, help, net ranking, quit.
		const string SystemMenu = Play.NewGame + "wait 5\n"
			+ "tap 590 25\nwait 5\nkey DownArrow\nkey DownArrow\nkey DownArrow\nkey DownArrow\nkey DownArrow\nkey Return\nwait 5\n";
		const string Settings = SystemMenu + "key DownArrow\nkey Return\nwait 5\n";

		static byte[] Saved(GameServer.Server s)
		{
			using (HttpClient c = new HttpClient())
			{
				return c.GetByteArrayAsync(Play.Url(s) + "/sp?load=save.bin").Result;
			}
		}

		[Fact]
		public void IntroEndsOnTheButtonsAndAPressLightsTheButtonsEffect()
		{
			string output = Play.Run("park", "wait 40\ndump\nwait 60\ndump\ndown " + SiteButton + "\nwait 2\ndump\n", Play.NewDir(), "http://127.0.0.1:1");
			string intro = output.Substring(0, output.IndexOf("== frame 100"));
			string pressed = Play.LastDump(output);
			Assert.DoesNotContain("スタート", intro);
			Assert.Contains("\"スタート\"", output);
			Assert.Contains("\"ﾊｲｽｺｱ\"", output);
			// Pressed, the button dims and its picture grows over it, fading from alpha 160.
			Assert.Contains("\"ｻｲﾄ\" size=31 color=#C3C3C3FF", pressed);
			Assert.Contains("gui texture (420,1021,207,77) (256x128 texture) uv=(0.6,0.6,0.3,0.2) color=#FFFFFFA0", pressed);
		}

		[Fact]
		public void TappingTheSiteButtonOpensTheSite()
		{
			string output = Play.Run("park", "wait 100\ntap " + SiteButton + "\nwait 2\n", Play.NewDir(), "http://127.0.0.1:8731");
			Assert.Contains("OpenURL http://127.0.0.1:8731/site/", output);
		}

		// Back asks whether to quit (no one answers yes, so the title goes on); where a soft key reads
		// "戻る" (the support screen) Back presses that key instead.
		[Fact]
		public void BackAsksToQuitOnTheTitleAndLeavesTheSupportScreen()
		{
			string output = Play.Run("park", "wait 100\nkey Escape\nwait 2\ndump\n" + Hold + "dump\nkey Escape\nwait 3\ndump\n", Play.NewDir(), "http://127.0.0.1:1");
			string[] dumps = output.Split("== frame");
			Assert.Contains("[確認] ゲームを終了します", dumps[0]);
			Assert.Contains("\"スタート\"", dumps[1]);
			Assert.Contains("\"お問合せﾃﾞｰﾀの送信\"", dumps[2]);
			Assert.DoesNotContain("お問合せﾃﾞｰﾀの送信", dumps[3]);
			Assert.Contains("\"スタート\"", dumps[3]);
		}

		// Holding the site button 5 s opens the support screen; the pad's down key picks the "all data"
		// row, and yes in its dialog sends it to the server.
		[Fact]
		public void HoldingTheSiteButtonOpensTheSupportScreenWhichSendsTheData()
		{
			GameServer.Server s = Play.Server();
			string output = Play.Run("park", "wait 100\n" + Hold + "dump\ntap 114 221\nwait 2\ndump\nkey Return\nwait 2\ndump\nkey Return\nwait 3000\ndump\n", Play.NewDir(), Play.Url(s));
			byte[] saved = Saved(s);
			s.Stop();
			string[] dumps = output.Split("== frame");
			Assert.Contains("\"お問合せコードを入力\"", dumps[1]);
			// The highlight moves from the save row to the "all data" row.
			Assert.Contains("gui gl quad (53.2,226.1,532,85.6) color=#C8C8FFFF", dumps[1]);
			Assert.Contains("gui gl quad (53.2,319.2,532,43.1) color=#C8C8FFFF", dumps[2]);
			Assert.Contains("\"全てのデータを送信します\"", dumps[3]);
			Assert.Contains("[完了] 送信を完了しました。", output);
			Assert.Equal("save0", System.Text.Encoding.ASCII.GetString(saved, 0, 5));
			Assert.Contains("\"スタート\"", dumps[4]);
		}

		// With a park saved, the "all data" row sends the park's system store: its last record is the save slot.
		[Fact]
		public void TheSupportScreenSendsTheParksSave()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			Play.Run("park", SystemMenu.Substring(0, SystemMenu.IndexOf("tap")) + "tap 60 35\nwait 5\n", dir, Play.Url(s));
			Play.Run("park", "wait 100\n" + Hold + "tap 114 221\nwait 2\nkey Return\nwait 2\nkey Return\nwait 3000\n", dir, Play.Url(s));
			byte[] saved = Saved(s);
			s.Stop();
			byte[] slot = System.IO.File.ReadAllBytes(System.IO.Path.Combine(dir, "RecordStore", appli.resource.AppData.RS_SYSTEM, appli.resource.AppData.RSSYS_SAVE1 + ".rec"));
			Assert.Equal(slot, saved[^slot.Length..]);
		}

		// A park saved from the map's left soft key. Then # held 30 frames and 0 do nothing; held
		// more than 40, 0 opens the upload screen, and select sends the save slot with the log.
		[Fact]
		public void HashHeldThen0UploadsTheSave()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			Play.Run("park", SystemMenu.Substring(0, SystemMenu.IndexOf("tap")) + "tap 60 35\nwait 5\n", dir, Play.Url(s));
			string output = Play.Run("park", "wait 100\nkey Hash 30\nkey Keypad0\nwait 2\ndump\nkey Hash 45\nkey Keypad0\nwait 2\ndump\nkey Return\nwait 5\ndump\n", dir, Play.Url(s));
			byte[] saved = Saved(s);
			s.Stop();
			byte[] slot = System.IO.File.ReadAllBytes(System.IO.Path.Combine(dir, "RecordStore", appli.resource.AppData.RS_SYSTEM, appli.resource.AppData.RSSYS_SAVE1 + ".rec"));
			string[] dumps = output.Split("== frame");
			Assert.Contains("\"スタート\"", dumps[1]);
			Assert.DoesNotContain("スタート", dumps[2]);
			Assert.Contains("[完了] 送信しました", output);
			Assert.Equal(slot, saved[^slot.Length..]);
			Assert.Contains("\"スタート\"", dumps[3]);
		}

		// BGM down, SE up, vibration on; leaving saves them, and the next start shows them again.
		[Fact]
		public void SettingsAreKeptAcrossRestarts()
		{
			string dir = Play.NewDir();
			string first = Play.LastDump(Play.Run("park", Settings + "dump\nkey DownArrow\nkey LeftArrow\nkey DownArrow\nkey RightArrow\nkey DownArrow\nkey RightArrow\nkey Return\nwait 3\n", dir, "http://127.0.0.1:1"));
			string again = Play.LastDump(Play.Run("park", Settings + "dump\n", dir, "http://127.0.0.1:1"));
			Assert.Contains("(199.5,417.6,1,1) \"3\"", first);
			Assert.Contains("(199.5,481.5,1,1) \"3\"", first);
			Assert.Contains("(199.5,417.6,1,1) \"2\"", again);
			Assert.Contains("(199.5,481.5,1,1) \"4\"", again);
			// The vibration row's choice moves from OFF to ON.
			Assert.Contains("gui gl quad (407,542.6,143.6,37.7) color=#9FBDFFFF", first);
			Assert.Contains("gui gl quad (250,542.6,143.6,37.7) color=#9FBDFFFF", again);
		}

		// Vibration turned on in the settings confirms with a short vibration.
		[Fact]
		public void TurningVibrationOnVibrates()
		{
			string output = Play.Run("park", Settings + "key DownArrow\nkey DownArrow\nkey DownArrow\nkey RightArrow\nwait 2\n", Play.NewDir(), "http://127.0.0.1:1");
			Assert.Contains("Handheld.Vibrate", output);
		}

		// Help opens on page 1 inside its window; left wraps to the last page, the about page; Back leaves.
		[Fact]
		public void HelpPagesWrapToTheAboutPageAndBackLeaves()
		{
			string[] dumps = Play.Run("park", SystemMenu + "key DownArrow\nkey DownArrow\nkey Return\nwait 5\ndump\nkey LeftArrow\nwait 3\ndump\nkey Escape\nwait 5\ndump\n", Play.NewDir(), "http://127.0.0.1:1").Split("== frame");
			Assert.Contains("\"遊び方 1/3\"", dumps[1]);
			Assert.Contains("(130.3,388.4,1,1) \"荒地を工事して\"", dumps[1]);
			Assert.Contains("\"遊び方 3/3\"", dumps[2]);
			Assert.Contains("\"Ver 1.02\"", dumps[2]);
			Assert.DoesNotContain("遊び方", dumps[3]);
			Assert.Contains("\"ﾒﾆｭｰ\"", dumps[3]);
		}

		// Quit opens on "no"; left picks "yes", and select ends the application.
		[Fact]
		public void QuitFromTheSystemMenuEndsTheGame()
		{
			string output = Play.Run("park", SystemMenu + "key DownArrow\nkey DownArrow\nkey DownArrow\nkey DownArrow\nkey Return\nwait 3\ndump\nkey LeftArrow\nkey Return\nwait 5\ndump\n", Play.NewDir(), "http://127.0.0.1:1");
			Assert.Contains("\"終了します\"", Play.LastDump(output));
			Assert.Contains("Application.Quit", output);
		}

		// The system menu's left soft key "ｻｲﾄ" asks to connect; yes launches the browser on the site.
		[Fact]
		public void SiteFromTheSystemMenuLaunchesTheBrowser()
		{
			string output = Play.Run("park", SystemMenu + "tap 50 25\nwait 3\ndump\nkey Return\nwait 5\n", Play.NewDir(), "http://127.0.0.1:8732");
			Assert.Contains("\"接続しますか？\"", output);
			Assert.Contains("OpenURL http://127.0.0.1:8732/site/", output);
		}
	}
}
