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

		// Back asks whether to quit; the dialog has no one to answer yes, so the title goes on.
		[Fact]
		public void BackAsksToQuitAndTheTitleGoesOn()
		{
			string output = Play.Run("park", "wait 100\nkey Escape\nwait 2\ndump\n", Play.NewDir(), "http://127.0.0.1:1");
			Assert.Contains("[確認] ゲームを終了します", output);
			Assert.Contains("\"スタート\"", Play.LastDump(output));
		}

		// Holding the site button 5 s opens the support screen; its "all data" row is sent to the server.
		[Fact]
		public void HoldingTheSiteButtonOpensTheSupportScreenWhichSendsTheData()
		{
			GameServer.Server s = Play.Server();
			string output = Play.Run("park", "wait 100\ndown " + SiteButton + "\nwait 6000\nup " + SiteButton + "\nwait 2\ndump\n"
				+ "key DownArrow\nkey Return\nwait 2\ndump\nkey Return\nwait 3000\ndump\n", Play.NewDir(), Play.Url(s));
			string saved = Saved(s);
			s.Stop();
			string[] dumps = output.Split("== frame");
			Assert.Contains("\"お問合せﾃﾞｰﾀの送信\"", dumps[1]);
			Assert.Contains("\"全てのﾃﾞｰﾀを送信\"", dumps[1]);
			Assert.Contains("\"お問合せコードを入力\"", dumps[1]);
			Assert.Contains("\"全てのデータを送信します\"", dumps[2]);
			Assert.Contains("[完了] 送信を完了しました。", output);
			Assert.StartsWith("save0", saved);
			Assert.Contains("\"スタート\"", dumps[3]);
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
