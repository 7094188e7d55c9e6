using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Host;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The cat-jump play stage from the start program: stage 1-1 started from its info window,
	// pulls and releases, game over, the life, the clear and the result screen.
	public class PlayTests
	{
		// Title → start → accept the terms → area 1 → (advice) → stage 1 → start → (advice) → the start animation.
		const string ToPlay = "wait 600\ntap 20 748\nwait 30\ntap 180 500\nwait 60\ntap 44 900\nwait 60\ntap 320 568\nwait 30\n"
			+ "tap 42 900\nwait 30\ntap 180 378\nwait 60\ntap 320 568\nwait 100\n";
		const string Main = "wait 300\n";
		// A pull down and to the left: the cat jumps up and right onto the first blocks.
		const string Jump = "down 320 600\ndrag 300 500\ndrag 280 400\nwait 5\nup 280 400\n";
		// A full pull straight down, released at the top of the jump before (a combo jump).
		static string Climb(int n) { return string.Concat(Enumerable.Repeat("down 320 600\ndrag 320 400\nup 320 400\nwait 47\n", n)); }


		// The player's cat (images below 160; the rivals show 160 and 161).
		static (float x, float y) Cat(string dump)
		{
			Match m = Regex.Matches(dump, @"sprite Character cat_(\d+) \(([-\d.]+),([-\d.]+)\)").First(c => int.Parse(c.Groups[1].Value) < 160);
			return (float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture));
		}

		// The start program in this process, on a new save, with its output kept.
		static Runner InProcess(StringBuilder output)
		{
			Runner r = Games.Start("catjump", Play.NewDir());
			r.Output = l => output.AppendLine(l);
			AppData2.getInstance().init();
			AppData2.getInstance().newGame();
			AppData2.getInstance().chExistSoundManager();
			return r;
		}

		// Stage 1-1 in this process at its normal play, with no crows.
		static Runner InRound()
		{
			Runner r = InProcess(new StringBuilder());
			UnityEngine.EngineHost.LoadSceneNow("GameMain");
			r.Run(new System.IO.StringReader("wait 400\n"));
			foreach (Enemy e in EnemyManager.getInstance().enemyList_.ToArray())
			{
				e.delete();
			}
			EnemyManager.getInstance().updateCollisionList_ = true;
			return r;
		}

		// ネコ缶 (the stage info's second item, ints[12]) breaks a block the cat can't pass (the
		// metal one) as the cat's jump hits it from below.
		[Fact]
		public void TheCanItemBreaksABlockTheCatCannotPass()
		{
			Runner r = InRound();
			AppData2.getInstance().save_.ints[12] = 1;
			Character cat = Character.getUserCat();
			Block block = BlockManager.getInstance().createBlock(Block.TYPE_METALBLOCK, 0, 0);
			block.transform.position = cat.transform.position + new UnityEngine.Vector3(0, 0.6f, 0);
			BlockManager.getInstance().createCollisionList();
			r.Run(new System.IO.StringReader(Climb(1)));
			Assert.DoesNotContain(block, BlockManager.getInstance().blockList_);
		}

		// A crow hit drops the cat's しっかり度 rate of its coins, at least its minimum: トラ (50: 10%,
		// at least 5) drops 10 of 100; with がま口 (ints[13]) as the best cat (5%, at least 2), 4 of 90.
		[Fact]
		public void ACrowHitDropsTheCatsTightRateOfItsCoinsAndFewerWithThePurse()
		{
			Runner r = InRound();
			Character cat = Character.getUserCat();
			cat.gameValue_[Character.GAMEVALUE_COIN] = 100;
			for (int i = 0; i < 2; i++)
			{
				EnemyManager enemies = EnemyManager.getInstance();
				enemies.createEnemy(0, 0, 0);
				enemies.enemyList_[0].transform.position = cat.transform.position + new UnityEngine.Vector3(0, 0.5f, 0);
				enemies.updateCollisionList_ = true;
				r.Run(new System.IO.StringReader(Climb(1)));
				enemies.enemyList_[0].delete();
				enemies.updateCollisionList_ = true;
				r.Run(new System.IO.StringReader("wait 120\n"));
				Assert.Equal(i == 0 ? 90 : 86, cat.gameValue_[Character.GAMEVALUE_COIN]);
				AppData2.getInstance().save_.ints[13] = 1;
			}
		}

		// With the onigiri gauge full, holding anywhere charges for the cat's charge time (トラ, 50:
		// 64 frames), which the pull gauge shows; not yet charged, letting go does nothing. With
		// マタタビ (ints[11]) it charges as the best cat (32 frames) and letting go fires the super jump.
		[Fact]
		public void HoldingWithAFullGaugeChargesForTheCatsChargeTimeThenFiresTheSuperJump()
		{
			Runner r = InRound();
			Character cat = Character.getUserCat();
			cat.onigiri_[0] = 1000;
			r.Run(new System.IO.StringReader("down 100 300\nwait 39\n"));
			Assert.Equal(0.5263158f * 39 / 64, UnityEngine.GameObject.Find("OnigiriMeterPull").transform.localScale.x, 3);
			r.Run(new System.IO.StringReader("up 100 300\nwait 5\n"));
			Assert.Equal(1.28f, cat.transform.position.y, 2);
			AppData2.getInstance().save_.ints[11] = 1;
			r.Run(new System.IO.StringReader("down 100 300\nwait 39\nup 100 300\nwait 5\n"));
			Assert.True(cat.transform.position.y > 1.5f);
		}

		[Fact]
		public void APullAndReleaseJumpsTheCatOntoABlockAndAShortPullDoesNot()
		{
			GameServer.Server s = Play.Server();
			string[] d = Dumps(Play.Run("catjump", ToPlay + "dump\n" + Main + "down 320 600\ndrag 320 590\nup 320 590\nwait 20\ndump\n" + Jump + "wait 15\ndump\nwait 60\ndump\n", Play.NewDir(), Play.Url(s)));
			s.Stop();
			Assert.Contains("scene GameMain", d[0]);
			Assert.Contains("sprite GameStart_season", d[0]);
			Assert.Equal((0f, 1.28f), Cat(d[1]));
			Assert.True(Cat(d[2]).y > 1.6f);
			Assert.Equal((0.44f, 2.41f), Cat(d[3]));
		}

		[Fact]
		public void StayingBelowTheViewCostsTheLifeThenEndsTheRoundWithItsResult()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			string output = Play.Run("catjump", ToPlay + Main + Jump + "wait 1300\ndump\n", dir, Play.Url(s));
			s.Stop();
			Assert.Matches("ゲームオーバー life = 1(.|\n)*ゲームオーバー life = 0", output);
			string result = Play.LastDump(output);
			Assert.Contains("scene Result", result);
			Assert.Contains("ステージ1-1 ゲームオーバー", result);
			int score = int.Parse(Regex.Match(result, "スコア (\\d+)").Groups[1].Value);
			Assert.True(score > 0);
			AppData2 apdat = Load(dir);
			Assert.Equal(score, apdat.save_.ints[26]);
			Assert.Equal(0, apdat.save_.ints[20]);
			Assert.False(apdat.getStageData(1, 1).isClear_);
			Assert.Equal(StageData.STATE_UNFINDED, apdat.getStageData(1, 2).state_);
		}

		[Fact]
		public void ReachingTheGoalClearsTheStageAndItsResultOpensTheNextStage()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			string output = Play.Run("catjump", ToPlay + Main + Climb(7) + "dump\nwait 300\ndump\ntap 168 456\nwait 30\ndump\n", dir, Play.Url(s));
			s.Stop();
			string[] d = Dumps(output);
			Assert.Contains("sprite GameClear game_106", d[0]);
			Assert.Contains("ステージ1-1 クリア", d[1]);
			Assert.Contains("scene Stage", d[2]);
			AppData2 apdat = Load(dir);
			StageData stage = apdat.getStageData(1, 1);
			Assert.True(stage.isClear_);
			Assert.Equal(6, stage.starNum_);
			Assert.Equal(apdat.save_.ints[26], stage.highScore_);
			Assert.Equal(StageData.STATE_FINDED, apdat.getStageData(1, 2).state_);
		}

		// The rival passing the goal first ends the round with the game-over banner; its result is
		// no clear, so the stage stays unclear.
		[Fact]
		public void ARivalReachingTheGoalFirstLeavesTheStageUnclear()
		{
			var output = new StringBuilder();
			Runner r = InProcess(output);
			UnityEngine.EngineHost.LoadSceneNow("GameMain");
			r.Run(new System.IO.StringReader("wait 400\n"));
			Character rival = CharacterManager.getInstance().characterList_.First(c => c != Character.getUserCat());
			rival.transform.position = new UnityEngine.Vector3(0, GameManager.getInstance().getGoalPy() + 1, 0);
			r.Run(new System.IO.StringReader("wait 600\ndump\n"));
			string result = Play.LastDump(output.ToString());
			Assert.Contains("ステージ1-1 ゲームオーバー", result);
			Assert.False(AppData2.getInstance().getStageData(1, 1).isClear_);
		}
	
		// Pause (top right), リトライ, ＯＫ: the round starts again from the start floor, no heart spent.
		[Fact]
		public void PauseThenRetryStartsTheRoundAgainWithoutAHeart()
		{
			GameServer.Server s = Play.Server();
			string dir = Play.NewDir();
			string[] d = Dumps(Play.Run("catjump", ToPlay + Main + Jump + "wait 60\ntap 620 1084\nwait 10\ndump\ntap 372 682\nwait 10\ntap 132 472\nwait 10\ndump\n", dir, Play.Url(s)));
			s.Stop();
			Assert.Contains("\"ポーズ\"", d[0]);
			Assert.Equal(0.44f, Cat(d[0]).x);
			Assert.DoesNotContain("\"ポーズ\"", d[1]);
			Assert.Contains("sprite GameStart_season", d[1]);
			Assert.Equal((0f, 1.28f), Cat(d[1]));
			Assert.Equal(4, Load(dir).getStamina());
		}
	
		// Pause mid-jump: the cat stays where it is under the pause window; 戻る lets the jump go on
		// onto the block, as without the pause.
		[Fact]
		public void PauseHoldsTheJumpingCatAndBackLetsTheJumpGoOn()
		{
			GameServer.Server s = Play.Server();
			string[] d = Dumps(Play.Run("catjump", ToPlay + Main + Jump + "wait 8\ntap 620 1084\nwait 10\ndump\nwait 50\ndump\ntap 320 477\nwait 70\ndump\n", Play.NewDir(), Play.Url(s)));
			s.Stop();
			Assert.True(Cat(d[0]).y > 1.6f);
			Assert.Equal(Cat(d[0]), Cat(d[1]));
			Assert.Equal((0.44f, 2.41f), Cat(d[2]));
		}
	
		// The result of a clear of the last stage (4-9), as the round's end leaves it: 次へ opens the
		// ending with its advice; a tap after five seconds goes back to stage select.
		[Fact]
		public void TheLastStagesResultLeadsToTheEndingAndOnToStageSelect()
		{
			var output = new StringBuilder();
			Runner r = InProcess(output);
			AppData2 apdat = AppData2.getInstance();
			long money = apdat.getMoney();
			apdat.save_.ints[9] = 3;
			apdat.save_.ints[10] = 8;
			apdat.save_.ints[16] = AppData2.FORMID_RESULT;
			apdat.setResultScore(true, 5000, 12, 1, 3, 100);
			UnityEngine.EngineHost.LoadSceneNow("Result");
			r.Run(new System.IO.StringReader("wait 2\ndump\ntap 168 456\nwait 2\ndump\nwait 300\ntap 320 568\nwait 2\ndump\n"));
			string[] d = Dumps(output.ToString());
			Assert.Contains("ステージ4-9 クリア", d[0]);
			Assert.Contains("コイン 12", d[0]);
			Assert.Contains("scene Ending", d[1]);
			Assert.Contains("全ステージクリアです", d[1]);
			Assert.Contains("scene Stage", d[2]);
			apdat.loadGame();
			Assert.True(apdat.getStageData(4, 9).isClear_);
			Assert.Equal(1, apdat.save_.ints[37]);
			Assert.Equal(money + 12, apdat.getMoney());
		}
	
		// A clear of stage 1-1 with three full stars on its result: one more try (ints[20]) for the next stage.
		[Fact]
		public void ThreeStarsOnTheResultGiveOneMoreTry()
		{
			Runner r = InProcess(new StringBuilder());
			AppData2 apdat = AppData2.getInstance();
			apdat.save_.ints[16] = AppData2.FORMID_RESULT;
			apdat.setResultScore(true, 6000, 0, 1, 0, 100);
			UnityEngine.EngineHost.LoadSceneNow("Result");
			r.Run(new System.IO.StringReader("wait 2\n"));
			apdat.loadGame();
			Assert.Equal(6, apdat.getStageData(1, 1).starNum_);
			Assert.Equal(2, apdat.save_.ints[20]);
		}
	
		static string Tap(int button) { return "tap 20 " + (878 - 64 * button) + "\nwait 3\n"; }

		// With Config.DEBUG_CMD on, the title's debug button opens the debug menu; its buttons
		// (stacked 0.32 apart) are tapped just below their centres.
		[Fact]
		public void TheDebugMenusCommandsDoWhatTheirLabelsSay()
		{
			mySystem.common.Config.DEBUG_CMD = true;
			try
			{
				var output = new StringBuilder();
				Runner r = InProcess(output);
				AppData2 apdat = AppData2.getInstance();
				apdat.save_.ints[16] = AppData2.FORMID_TITLE;
				UnityEngine.EngineHost.LoadSceneNow("Title");
				long money = apdat.getMoney();
				r.Run(new System.IO.StringReader("wait 150\ntap 608 341\nwait 5\ndump\n" + Tap(0) + Tap(1) + Tap(7)));
				Assert.Contains("scene Debug", Dumps(output.ToString())[0]);
				Assert.Equal(money + 1000000, apdat.getMoney());
				Assert.Equal(2 * AppData2.getStaminaMax(), apdat.getStamina());
				Assert.All(apdat.stageData_, st => Assert.Equal(StageData.STAGESTATE_CLEAR, st.state_));
				r.Run(new System.IO.StringReader(Tap(3)));
				Assert.Equal(money, apdat.getMoney());
				Assert.Equal(StageData.STATE_UNFINDED, apdat.getStageData(1, 2).state_);
				r.Run(new System.IO.StringReader(Tap(5) + "dump\n" + Tap(8) + "wait 2\ndump\n"));
				string[] d = Dumps(output.ToString());
				Assert.Contains("ネコを下に引っぱって", d[1]);
				Assert.Contains("ステージ1-1 クリア", d[2]);
				Assert.Contains("スコア 8000", d[2]);
				Assert.Equal(money + 500, apdat.getMoney());
			}
			finally
			{
				mySystem.common.Config.DEBUG_CMD = false;
			}
		}
	
		// In the default control (pull anywhere, ints[25] 0) a press on the cat button starts no
		// pull: the button opens the owned cats, and the one chosen becomes the player's cat.
		[Fact]
		public void TheCatButtonChangesThePlayersCat()
		{
			string dir = Play.NewDir();
			AppData2 apdat = Load(dir);
			apdat.newGame();
			apdat.save_.ints[33] = 1;
			apdat.catData_[1].changeState(CatData.STATE_FINDED);
			apdat.saveGame();
			GameServer.Server s = Play.Server();
			string output = Play.Run("catjump", "wait 600\ntap 20 748\nwait 60\ntap 44 900\nwait 60\ntap 320 568\nwait 30\ntap 42 900\nwait 30\ntap 180 378\nwait 60\ntap 320 568\nwait 400\ntap 10 1084\nwait 10\ndump\ntap 420 688\nwait 5\ntap 224 470\nwait 5\ndump\n", dir, Play.Url(s));
			s.Stop();
			string[] d = Dumps(output);
			Assert.Contains("ネコを選んでください", d[0]);
			Assert.Contains("トラ", d[0]);
			Assert.DoesNotContain("ネコを選んでください", d[1]);
			Assert.Matches("sprite Character cat_4[0-9] \\(0,1.28\\)", d[1]);
		}
	}
}
