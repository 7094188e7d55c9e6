using System.IO;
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
		// The game pad's down key, drawn on the forms over the title.
		const string PadDown = "tap 114 221\n";

		static string Saved(GameServer.Server s)
		{
			using (HttpClient c = new HttpClient())
			{
				return c.GetStringAsync(Play.Url(s) + "/sp?load=save.bin").Result;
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
			string output = Play.Run("park", "wait 100\n" + Hold + "dump\n" + PadDown + "wait 2\ndump\nkey Return\nwait 2\ndump\nkey Return\nwait 3000\ndump\n", Play.NewDir(), Play.Url(s));
			string saved = Saved(s);
			s.Stop();
			string[] dumps = output.Split("== frame");
			Assert.Contains("\"全てのﾃﾞｰﾀを送信\"", dumps[1]);
			Assert.Contains("\"お問合せコードを入力\"", dumps[1]);
			// The highlight moves from the save row to the "all data" row.
			Assert.Contains("gui gl quad (53.2,226.1,532,85.6) color=#C8C8FFFF", dumps[1]);
			Assert.Contains("gui gl quad (53.2,319.2,532,43.1) color=#C8C8FFFF", dumps[2]);
			Assert.Contains("\"全てのデータを送信します\"", dumps[3]);
			Assert.Contains("[完了] 送信を完了しました。", output);
			Assert.StartsWith("save0", saved);
			Assert.Contains("\"スタート\"", dumps[4]);
		}

		// # held for more than 40 frames, then 0, sends the save slot with the log; select confirms.
		[Fact]
		public void HashHeldThen0UploadsTheSave()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			Directory.CreateDirectory(Path.Combine(dir, "RecordStore", "system"));
			File.WriteAllBytes(Path.Combine(dir, "RecordStore", "system", appli.resource.AppData.RSSYS_SAVE1 + ".rec"), System.Text.Encoding.ASCII.GetBytes("SAVEDATA"));
			string early = Play.Run("park", "wait 100\nkey Hash 30\nkey Keypad0\nwait 2\ndump\n", dir, Play.Url(s));
			string output = Play.Run("park", "wait 100\nkey Hash 45\nkey Keypad0\nwait 2\ndump\nkey Return\nwait 5\ndump\n", dir, Play.Url(s));
			string saved = Saved(s);
			s.Stop();
			Assert.Contains("\"スタート\"", Play.LastDump(early));
			Assert.DoesNotContain("スタート", output.Split("== frame")[1]);
			Assert.Contains("[完了] 送信しました", output);
			Assert.EndsWith("SAVEDATA", saved);
			Assert.Contains("\"スタート\"", Play.LastDump(output));
		}
	}
}
