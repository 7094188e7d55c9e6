using System;
using Host;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The cat-jump menus: terms, areas, stages, stage info, hearts, settings, manual, record, quit,
	// send/receive save. Taps are screen pixels (x = 320 + wx*200, y = 568 + wy*200).
	public class MenuTests
	{
		const string Title = "wait 1500\n";										// the launch reaches the title
		const string ToArea = Title + "tap 20 748\nwait 60\n";					// terms already accepted
		const string ToStage = ToArea + "tap 44 900\nwait 60\ntap 600 1000\nwait 10\n";	// area 1, close the advice

		// A save made by the game's own code: terms accepted, then the change given.
		static string Saved(Action<AppData2> change)
		{
			string dir = Play.NewDir();
			AppData2 apdat = Load(dir);
			apdat.save_.ints[33] = 1;
			change(apdat);
			apdat.saveGame();
			return dir;
		}

		static string Run(string script, string dir)
		{
			GameServer.Server s = Play.Server();
			string output = Play.Run("catjump", script, dir, Play.Url(s));
			s.Stop();
			return output;
		}

		// The title's start button opens the terms of use window; accepting them saves and opens the
		// areas, and a restart skips them.
		[Fact]
		public void AcceptingTheTermsSavesAndOpensTheAreasAndARestartSkipsThem()
		{
			string dir = Play.NewDir();
			string first = Run(Title + "tap 20 748\nwait 30\ndump\ntap 400 500\ntap 160 500\nwait 60\ndump\n", dir);
			string again = Play.LastDump(Run(ToArea + "dump\n", dir));
			Assert.Contains("利用規約", Dumps(first)[0]);
			Assert.Contains("\"遊ぶ\"", Dumps(first)[0]);
			Assert.Contains("OpenURL http://127.0.0.1:", first);
			Assert.Contains("/site/terms", first);
			Assert.Contains("scene Area", Play.LastDump(first));
			Assert.Contains("\"ショップ\"", Play.LastDump(first));
			Assert.Contains("scene Area", again);
			Assert.Equal(1, Load(dir).save_.ints[33]);
		}

		// With two cats the areas open with the tutorial (cat choice); locked area and stage taps do
		// nothing; area 1 opens its stages with the advice pop-up; the play record; back; the shop.
		[Fact]
		public void AreasStagesPlayRecordBackAndShop()
		{
			string dir = Saved(a => a.catData_[0].state_ = a.catData_[1].state_ = CatData.CATSTATE_HAVE);
			string output = Run(ToArea + "dump\ntap 180 378\nwait 10\ntap 324 900\nwait 10\ndump\ntap 44 900\nwait 60\ndump\ntap 600 1000\nwait 10\n"
				+ "tap 230 900\nwait 10\ntap 380 324\nwait 10\ndump\ntap 200 304\nwait 10\ntap 60 324\nwait 60\ndump\ntap 380 324\nwait 60\n", dir);
			string[] dumps = output.Split("== frame");
			Assert.Contains("ネコを選んでください", dumps[1]);
			Assert.Contains("scene Area", dumps[2]);
			Assert.DoesNotContain("ネコを選んでください", dumps[2]);
			Assert.Contains("scene Stage", dumps[3]);
			Assert.Contains("ネコを下に引っぱって", dumps[3]);
			Assert.Contains("プレイ回数", dumps[4]);
			Assert.DoesNotContain("ステージ 1-2", dumps[4]);
			Assert.Contains("scene Area", dumps[5]);
			Assert.Contains("ShopForm.cs", output.Substring(output.IndexOf("AreaForm.cs push_Button_51_shop")));
		}

		// Stage info: close, reopen, toggle the held item, start: a heart and the item are used,
		// the play is counted and saved, and the game scene is asked for. A restart shows four
		// hearts and the refill timer.
		[Fact]
		public void StageInfoStartUsesAHeartAndTheItemCountsThePlayAndSaves()
		{
			string dir = Saved(a => ItemData.data_item00_.haveNum_ = 1);
			string output = Run(ToStage + "tap 42 900\nwait 10\ntap 431 368\nwait 10\ndump\ntap 42 900\nwait 10\ntap 172 408\nwait 5\ndump\ntap 160 378\nwait 10\ndump\n", dir);
			string[] dumps = output.Split("== frame");
			Assert.DoesNotContain("スタート", dumps[1]);
			Assert.Contains("ステージ 1-1", dumps[2]);
			Assert.Contains("common_36 (-0.74,-0.4)", dumps[2]);
			Assert.Contains("scene GameMain", output);
			AppData2 apdat = Load(dir);
			Assert.Equal(4, apdat.getStamina());
			Assert.Equal(1, apdat.save_.ints[29]);
			Assert.Equal(1, apdat.save_.ints[11]);
			Assert.Equal(0, ItemData.data_item00_.haveNum_);
			string header = Play.LastDump(Run(ToArea + "dump\n", dir));
			Assert.Equal(4, header.Split("common_11 ").Length - 1);
			Assert.Contains("common_13 ", header);
			Assert.Contains("common_206 (0.41,1.99)", header);		// あと 06:5x
			Assert.Contains("common_201 (-1.17,2.15)", header);		// 10 coins
			Assert.Contains("common_200 (-1.02,2.15)", header);
		}

		// Hearts come back with time; with none the stage screen offers one free refill; with none
		// and the refill used, start asks to go to the shop.
		[Fact]
		public void HeartsRecoverTheFreeRefillAndNoHeartsGoesToTheShop()
		{
			string recovered = Saved(a => { a.useStamina(2); a.save_.lngs[0] -= AppData2.STAMINA_RECOVER_SEC; });
			Assert.Equal(4, Load(recovered).getStamina());
			string refill = Saved(a => a.useStamina(5));
			string[] offer = Run(ToArea + "tap 44 900\nwait 60\ndump\ntap 224 500\nwait 10\ndump\n", refill).Split("== frame");
			Assert.Contains("全回復のサービス", offer[1]);
			Assert.Equal(5, offer[2].Split("common_11 ").Length - 1);
			string none = Saved(a => { a.useStamina(5); a.save_.ints[32] = BitUtil2.on(0, 4); });
			string shop = Run(ToStage + "tap 42 900\nwait 10\ntap 160 378\nwait 10\ndump\ntap 160 500\nwait 60\n", none);
			Assert.Contains("ハートがなくなりました", shop);
			Assert.Contains("ShopForm.cs", shop.Substring(shop.IndexOf("ハートがなくなりました")));
			Assert.Equal(0, Load(none).save_.ints[29]);
		}

		// With no hearts, start replaces the stage info by the go-to-shop dialog: the dialog, not
		// the closed stage info, is the top of the window stack.
		[Fact]
		public void NoHeartsLeavesTheShopDialogOnTopOfTheWindowStack()
		{
			string none = Saved(a => { a.useStamina(5); a.save_.ints[32] = BitUtil2.on(0, 4); });
			GameServer.Server s = Play.Server();
			Play.PointAt(s);
			Runner r = Games.Start("catjump", none);
			r.Output = null;
			r.Run(new System.IO.StringReader(ToStage + "tap 42 900\nwait 10\ntap 160 378\nwait 10\n"));
			s.Stop();
			SubForm2 top = SubForm2.SubForm2Stack_[SubForm2.SubForm2Stack_.Count - 1].GetComponent<SubForm2>();
			Assert.Equal(SubForm2.TYPE_DIALOG2_HEART0_MOVESHOP, top.type_);
		}

		// 25 充実ハート bought: the header shows 30 hearts, and the shop's heart is sold out.
		[Fact]
		public void BoughtHeartsRaiseTheMaximumToTheSoldOutThirty()
		{
			string dir = Saved(a => ItemData.data_item03_.haveNum_ = 25);
			string[] dumps = Run(ToArea + "dump\ntap 326 324\nwait 60\ntap 320 932\nwait 10\ndump\n", dir).Split("== frame");
			Assert.Equal(30, dumps[1].Split("common_11 ").Length + dumps[1].Split("common_13 ").Length - 2);
			Assert.Contains("売り切れました", dumps[2]);
		}

		// Settings (vibration, BGM, SE off, saved on close), the manual's scroll, then Escape quits.
		[Fact]
		public void SettingsAreSavedTheManualScrollsAndEscapeQuits()
		{
			string dir = Play.NewDir();
			string output = Run(Title + "tap 80 346\nwait 30\ntap 480 828\ntap 480 628\ntap 480 528\ntap 224 360\nwait 10\n"
				+ "tap 80 614\nwait 30\ndump\ndown 320 300\ndrag 320 400\ndrag 320 500\nup 320 500\nwait 30\ndump\nkey Escape\nwait 10\ndump\n", dir);
			string[] dumps = output.Split("== frame");
			Assert.Contains("■基本的なルール", dumps[1]);
			Assert.DoesNotContain("■基本的なルール", dumps[2]);
			Assert.Contains("Application.Quit", output);
			Assert.Equal(3, dumps.Length);
			AppData2 apdat = Load(dir);
			Assert.Equal(new[] { 0, 0, 0 }, new[] { apdat.save_.ints[22], apdat.save_.ints[23], apdat.save_.ints[24] });
		}

		// A 4-second hold on the site button opens the send window; the save goes to the server,
		// and a new player's receive (a debug-build button: called here) brings it back.
		[Fact]
		public void SendTheSaveToTheServerAndReceiveItBack()
		{
			string dir = Saved(a => a.addMoney(1234));
			long money = Load(dir).getMoney();
			GameServer.Server s = Play.Server();
			string sent = Play.LastDump(Play.Run("catjump", Title + "down 20 480\nwait 239\nup 20 480\nwait 10\ntap 140 628\nwait 30\ntap 160 500\nwait 600\ndump\n", dir, Play.Url(s)));
			Play.PointAt(s);
			string other = Play.NewDir();
			Runner r = Games.Start("catjump", other);
			r.Output = null;
			r.Frames(1500);
			form.SpForm.getInstance().proc_sendSaveData(false);
			r.Frames(600);
			string received = r.Dump();
			s.Stop();
			Assert.Contains("送信を完了しました", sent);
			Assert.Contains("受信完了しました", received);
			Assert.Equal(money, AppData2.getInstance().getMoney());
			Assert.Equal(money, Load(other).getMoney());
		}

		// Data on the server that is no save: the receive says it doesn't fit and not that it is done.
		[Fact]
		public void ReceivingDataThatIsNoSaveSaysItDoesNotFit()
		{
			GameServer.Server s = Play.Server();
			using (var http = new System.Net.Http.HttpClient())
			{
				http.PostAsync(Play.Url(s) + "/sp?file=save&index=0&date=(1)", new System.Net.Http.ByteArrayContent(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 })).Result.Dispose();
			}
			Play.PointAt(s);
			Runner r = Games.Start("catjump", Play.NewDir());
			r.Output = null;
			r.Frames(1500);
			form.SpForm.getInstance().proc_sendSaveData(false);
			r.Frames(600);
			string received = r.Dump();
			s.Stop();
			Assert.Contains("データに互換性がありません", received);
			Assert.DoesNotContain("受信完了しました", received);
		}
	}
}
