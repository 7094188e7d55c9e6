/*
 * Runs the game scene frame by frame and drives its flow as an integer state machine: the start
 * sequence, main play, game over, resurrection and clear. Each Update first updates characters
 * (and blocks in main play), then runs collision passes in a fixed order, then keeps the weather
 * particles above the stage, then runs the branch for the current state_. changeState sets the new
 * state, resets stateCnt_ (the frame timer every state reads) and applies per-state setup such as
 * the resurrection landing blocks. The single instance is found by name in getInstance, whose
 * first call also runs init. Weather strength is picked by changeWeather from weights blended by
 * the stage's weather parameter.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
		/// <summary>
		/// Values stored in state_ and compared in Update and changeState. Several of these numbers
		/// also serve as slot indices into Character.gameValue_ (10, 14 and 15), so changing a
		/// value here also moves those slots.
		/// </summary>
		public const int STATE_GAMESTART1 = 0;
		public const int STATE_GAMESTART2_WAIT_FADEIN = 1;
		public const int STATE_GAMESTART3_ADVICE = 2;
		public const int STATE_GAMESTART4 = 3;
		public const int STATE_GAMESTART_LOGO = 4;
		public const int STATE_MAIN = 5;
		public const int STATE_GAMEOVER_P00_PREPARE = 6;
		public const int STATE_GAMEOVER_P01_CHGROUND = 7;
		public const int STATE_GAMEOVER_P02_WAIT = 8;
		public const int STATE_GAMEOVER_P03_DISPTEXT = 9;
		public const int STATE_GAMEOVER_P04_INPUTFINISH = 10;
		public const int STATE_RESURRECTION = 11;
		public const int STATE_GAMECLEAR_P00_PREPARE = 12;
		public const int STATE_GAMECLEAR_P005_CAMERAMOVE = 13;
		public const int STATE_GAMECLEAR_P01_WAIT = 14;
		public const int STATE_GAMECLEAR_P02_DISPTEXT = 15;
		public const int STATE_GAMECLEAR_P03_INPUTFINISH = 16;
		public const int STATE_GAMECLEAR_P04_NON_PROC = 17;
		// GameCamera's names, ints as state_ is: the clear camera move is P005, its wait P01; PAUSE, END, CLEAR match no state
		public static class STATE
		{
			public const int MAIN = STATE_MAIN;
			public const int CLEAR_EFFECT_INIT = STATE_GAMECLEAR_P005_CAMERAMOVE;
			public const int CLEAR_EFFECT_WAIT_METALMON = STATE_GAMECLEAR_P005_CAMERAMOVE;
			public const int CLEAR_EFFECT_WAIT = STATE_GAMECLEAR_P01_WAIT;
			public const int PAUSE = -1;
			public const int END = -1;
			public const int CLEAR = -1;
		}
		
		/// <summary>
		/// Indices into gameValueF_. GAMEVALUEF_MAX sizes that array in init.
		/// </summary>
		public const int GAMEVALUEF_VIEWPY = 0;
		public const int GAMEVALUEF_VIEWPY_GAMEOVERCNT = 1;
		public const int GAMEVALUEF_MAX = 2;
		
		/// <summary>
		/// Number of consecutive frames the player must stay below the screen-bottom line before
		/// game over. The same number is also the divisor in the snow emission scaling.
		/// </summary>
		public const int GAMEVALUEF_VIEWPYGAMEOVER_TIME = 100;
		
		/// <summary>
		/// stateCnt_ boundaries for STATE_RESURRECTION: frames below 10 idle, 10–109 slide in from
		/// x -1.5 on a 1.3-high arc, 110–149 do a 0.2-high hop, 150–179 hold, and from 180 play
		/// resumes.
		/// </summary>
		public static int[] RESURRECTION_ANIME = new int[4]
		{
			10,
			110,
			150,
			180,
		};
	
		
		/// <summary>
		/// With this at 0, gameValueI_ is allocated empty. chPullTargetCat also adds it as a base
		/// offset, so it reads save slot 25.
		/// </summary>
		public const int GAMEVALUEI_MAX = 0;
	
		[HideInInspector]
		public AppData2 apdat_;
	
		public GameObject obj_GameStart_;	//スタート欄
		public GameObject[] obj_GameStart_logoYoi_;	//スタート欄
		public GameObject obj_GameStart_logo_;	//スタートロゴ
		public GameObject obj_GameClear_;
		public GameObject obj_GameOver_;
		public GameObject obj_particleRain;
		public GameObject obj_particleSnow;
		public GameObject obj_particleSakura;
		public GameObject obj_particleMaple;
		/// <summary>
		/// Viewport y below -0.5, that is, more than half a screen below the bottom edge.
		/// resurrectionCat uses it for both characters and blocks.
		/// </summary>
		private const float RESURRECTION_BORDER_LINE_Y = 0.5f;
		
		
		
		/// <summary>
		/// Frame timings and height for the "jump" phase of the start logo. They feed the
		/// ANIME_GAMESTART end frames.
		/// </summary>
		private static int ANIME_STARTJUMP_TIME = 20;
		private static int ANIME_STARTJUMP_PRIWAIT = 3;
		private static int ANIME_STARTJUMP_AFTERWAIT = 50;
		private static float ANIME_STARTJUMP_HEIGHT = 0.2f;
		
		/// <summary>
		/// Indices 0–11 into ANIME_GAMESTART. Phase i runs while stateCnt_ is at or above entry i-1
		/// and below entry i.
		/// </summary>
		private static int ANIME_START_1_1 = 0;
		private static int ANIME_START_1_2 = ANIME_START_1_1 + 1;	//00～30 Sプロモーション背景点灯ロゴ下から↑↓アピール
		private static int ANIME_START_1_3 = ANIME_START_1_2 + 1;	//30～100 Sプロモーション背景点灯ロゴ下から↑↓アピール
		private static int ANIME_START_1_4 = ANIME_START_1_3 + 1;	//100～120 Sプロモーション背景点灯ロゴ下から↑↓アピール
		private static int ANIME_START_1_5 = ANIME_START_1_4 + 1;	//120～130 Sプロモーション背景点灯ロゴ下から↑↓アピール
		
		private static int ANIME_START_2_1 = ANIME_START_1_5 + 1;	//130+3～ Sプロモーションによる"遊んで育てて強くして"のジャンプ
		private static int ANIME_START_2_2 = ANIME_START_2_1 + 1;	//130+3～ Sプロモーションによる"遊んで育てて強くして"のジャンプ
		private static int ANIME_START_2_3 = ANIME_START_2_2 + 1;	//130+3～ Sプロモーションによる"遊んで育てて強くして"のジャンプ
		private static int ANIME_START_3_1 = ANIME_START_2_3 + 1;	//拡大して消えていくに消えていく
		private static int ANIME_START_3_2 = ANIME_START_3_1 + 1;	//拡大して消えていくに消えていく
		private static int ANIME_START_3_3 = ANIME_START_3_2 + 1;	//拡大して消えていくに消えていく
		private static int ANIME_START_3_4 = ANIME_START_3_3 + 1;		//拡大して消えていくに消えていく
		
		/// <summary>
		/// Cumulative end frames of each start phase, which work out to 10, 30, 100, 120, 130, 133,
		/// 153, 203, 213, 223, 273 and 288. Phase index 4 (120–129) has no branch and only waits.
		/// </summary>
		public static int[] ANIME_GAMESTART = new int[]
		{
			10,
			30,
			
			100,
			120,
			
			130,
			130 + ANIME_STARTJUMP_PRIWAIT,
			
			130 + ANIME_STARTJUMP_PRIWAIT + ANIME_STARTJUMP_TIME,
			130 + ANIME_STARTJUMP_PRIWAIT + ANIME_STARTJUMP_TIME + ANIME_STARTJUMP_AFTERWAIT,
		
			130 + ANIME_STARTJUMP_PRIWAIT + ANIME_STARTJUMP_TIME + ANIME_STARTJUMP_AFTERWAIT + 10,
			130 + ANIME_STARTJUMP_PRIWAIT + ANIME_STARTJUMP_TIME + ANIME_STARTJUMP_AFTERWAIT + 10 + 10,
			130 + ANIME_STARTJUMP_PRIWAIT + ANIME_STARTJUMP_TIME + ANIME_STARTJUMP_AFTERWAIT + 10 + 10 + 50,
			130 + ANIME_STARTJUMP_PRIWAIT + ANIME_STARTJUMP_TIME + ANIME_STARTJUMP_AFTERWAIT + 10 + 10 + 50 + 15,
		};
	
		/// <summary>
		/// Offset from the camera shared by the start panel, the game-over banner and the clear
		/// banner.
		/// </summary>
		private static Vector3 ANIME_GAMESTART_OFFPOS = new Vector3(0, 0.36f, 0);
		private static Vector3 ANIME_GAMESTART_LOGO_OFFPOS = new Vector3(0, 0, 0);
		
		
		
		
	
		/// <summary>
		/// The start panel first appears 2×OY above its base. py is eased between OY and 0, and the
		/// panel rests at 1×OY during the middle phase.
		/// </summary>
		private static float ANIME_GAMESTART_OY = 0.3f;
		
		
		
		
		
		
		
		//ゲームクリア
		private static float[] ANIME_GAMECLEAR_SCALE = new float[2]{
			1.0f*0.75f,	//小大
			1.0f*0.78f,	//大
		};
		/// <summary>
		/// Frames the clear banner takes to grow from 0 to ANIME_GAMECLEAR_SCALE[0]. Fireworks
		/// start at this frame.
		/// </summary>
		private static int ANIME_GAMECLEAR_FIRSTTIME = 40;
		/// <summary>
		/// After the first growth, the animation repeats in a 110-frame cycle: frames 0–39 of each
		/// cycle pulse every 20 frames and the rest hold. For example, stateCnt_ 65 gives t=25 and
		/// st=5, while stateCnt_ 80 gives t=40, which holds at 0.75.
		/// </summary>
		private static int[] ANIME_GAMECLEAR = new int[3]{
			20,	//小へ
			40,//ウィーブ
			110,//終了待ち
		};
		
		//ゲームオーバー
		private static int[] ANIME_GAMEOVER = new int[]{
			60,//出現
			60,//待機
			90,//広がって消える
		};
		
		
		
		/// <summary>
		/// Cached by getInstance on first access.
		/// </summary>
		private static GameManager instance_;
		public int state_;
		/// <summary>
		/// Frames since the last changeState. Update increments it before the state branches run,
		/// so a state's code first sees 1, never 0.
		/// </summary>
		[HideInInspector]
		public int stateCnt_;
	
	
		
		
	
		/// <summary>
		/// Of the ch* flags and the two flags below them, only chGameOver (in init) and
		/// sceneNotToResult (in the clear input step) are read within GameManager.
		/// </summary>
		public bool chContinueJamp;	//ジャンプその後の空中ジャンプを許可する
		
		public bool chBlockNone;		//ブロックを出さない
		public bool chBlockNormalNone;	//ノーマルブロックを出さない
		public bool chBlockBuster;	//ブロックを多く出す
		public bool chBlockOnlyLeft;	//画面左にしかブロックは出ない
		public bool chBlockOnlyFall;		//上昇するブロックは出ないようにする
		public bool chBlockMoveYoko;	//Y座標を固定
		public bool chBlockMany;	//白ブロックを増やす
		
		public bool chOnigiriAuraStart;	//はじめからオーラ付きのスーパーおにぎりを出す
		public bool chOnigiriAuraMax;	//全アイテムでアイテムオーラ100％
		public bool chGameOver;	//ゲームオーバーになる
		public bool chCoinThrow;	//コインを大量投擲
		public bool chEnemyNone;	//敵が出ない
		public bool chEnemyMany;	//敵大量
	
		public bool chScrollFast;
	  
		public float chCharacterPullTermVy;
	
		public bool jampComboAndJampRotate;	//ジャンプ中に連続ジャンプしたら回転しながらジャンプする
		public bool sceneNotToResult;	//リザルトシーンへ行かないフラグ
		
		public bool chCharacterJamp2;	//ジャンプ力上昇
		public bool chBlockNotRoute;	//ブロック出現ランダム
	  
	
		public GameObject obj_backSky_;
		/// <summary>
		/// Slot 0 holds the player's viewport y. Slot 1 counts frames spent below the screen-bottom
		/// line.
		/// </summary>
		[HideInInspector]
		public float[] gameValueF_;
		[HideInInspector]
		public int[] gameValueI_;
		/// <summary>
		/// Counts calls to proc_fireWorks. The interval in gameClear_fireWorks_TIME_ starts at 0,
		/// so the first call fires at once.
		/// </summary>
		private int gameClear_fireWorks_cnt_;
		private int gameClear_fireWorks_TIME_;
	
		/// <summary>
		/// Scratch list refilled on each resurrectionCat call.
		/// </summary>
		private List<Character> characterBtmList_ = new List<Character> ();
	
		/// <summary>
		/// Current weather intensity from 0 to 100, or -1 while the weather is stopped.
		/// changeWeather restarts from the stage's weatherParam_ when it sees -1.
		/// </summary>
		private int weatherValue_ = 0;
		/// <summary>
		/// Weights for the six outcomes of changeWeather: stop, -20, -10, 0, +10, +20. Row 0
		/// applies at weatherParam_ 0 and row 1 at 50, and changeWeather blends between them. At 0
		/// the stop weight is 100; at 50 it is 0.
		/// </summary>
		public static int[][] WEATHER_CHANGE_DATA = new int[2][]{
			new int[6]{100, 10, 10, 10, 10, 10},	//雨
			new int[6]{0, 10, 10, 10, 10, 10},	//雪晴れ
		};
		/// <summary>
		/// Scratch array of six blended weights, sized from the first data row.
		/// </summary>
		public int[] WEATHER_CHANGE_VALUE = new int[WEATHER_CHANGE_DATA[0].GetLength(0)];
	
		//===========================================================
		// method
		//===========================================================
		public static GameManager getInstance(){
			if(instance_ == null){
				instance_ = (GameManager)GameObject.Find ("GameManager").GetComponent ("GameManager");
				instance_.init();
			}
			return instance_;
		}

		/// <summary>
		/// Resets the state machine. With chGameOver set, it starts directly at game-over
		/// preparation, skipping the start sequence.
		/// </summary>
		public void init(){
			GameCamera camera = GameCamera.getInstance ();

			state_ = STATE_GAMESTART1;
			if(chGameOver){
			state_ = STATE_GAMEOVER_P00_PREPARE;
			}
			stateCnt_ = 0;
			gameValueF_		= new float[GAMEVALUEF_MAX];
			gameValueI_		= new int[GAMEVALUEI_MAX];
		}
		
		//===========================================================
		// Unity Event
		//===========================================================
		void Start ()
		{
				//AppData
				apdat_ = AppData2.getInstance();
				
				// Start looks these objects up by scene name, replacing whatever was assigned in
				// the inspector for the logo and the four particle objects.
				CallJampBall.createCallJampBallList ();
			
				obj_GameStart_logo_ = GameObject.Find("GameStartLogo");
			
		
				obj_particleRain = GameObject.Find("Particle_Rain");
				obj_particleSnow = GameObject.Find("Particle_Snow");
				obj_particleSakura = GameObject.Find("Particle_Sakura");
				obj_particleMaple = GameObject.Find("Particle_Maple");
		}
	
		void Update ()
		{
				// While another form is on top, the whole frame is skipped, including stateCnt_,
				// so every state timer pauses.
				if(!GameForm2.getInstance().isTopForm())
				{
						return;
				}
				stateCnt_ ++;
				CharacterManager characterMana = CharacterManager.getInstance();
				BlockManager blockMana = BlockManager.getInstance();
				ItemManager itemMana = ItemManager.getInstance();
				EnemyManager enemyMana = EnemyManager.getInstance();
				// Characters update in every state. Blocks below update only in STATE_MAIN.
				for (int i = 0; i < characterMana.characterList_.Count; i++) {
						Character c = characterMana.characterList_ [i];
						c.update ();
				}
			
				if(state_ == STATE_MAIN)
				{
			for (int i = 0; i < blockMana.blockList_.Count; i++) {
						Block b = blockMana.blockList_ [i];
						b.update ();
				}
				}
				
				//当たり判定
				{
						// The block collision list is rebuilt only every 60th frame. The item,
						// enemy and character lists are rebuilt every frame.
						if (stateCnt_ % 60 == 0) {
								blockMana.createCollisionList ();
						}
					
						itemMana.createCollisionList ();
					
						enemyMana.createCollisionList ();
					
						characterMana.createCollisionList ();
					
						// The order is: prepare blocks and enemies, block collision, character
						// collision, then the after-passes for blocks and enemies. The
						// after-passes see the results of both collision steps.
						for (int i = 0; i < blockMana.blockList_.Count; i++) {
								Block block = blockMana.blockList_ [i];
								block.collisionPripare ();
						}
					
						for (int i = 0; i < enemyMana.enemyList_.Count; i++) {
								Enemy enemy = enemyMana.enemyList_ [i];
								enemy.collisionPripare ();
						}
					
						for (int i = 0; i < blockMana.blockList_.Count; i++) {
								Block block = blockMana.blockList_ [i];
								block.collision ();
						}
						// Character collision is skipped during STATE_RESURRECTION, while that
						// state places the player cat directly each frame.
						if(state_ != STATE_RESURRECTION)
						{
								for (int i = 0; i < characterMana.characterList_.Count; i++) {
										Character c = characterMana.characterList_ [i];
										c.collision ();
								}
						}
					
						for (int i = 0; i < blockMana.blockList_.Count; i++) {
								Block block = blockMana.blockList_ [i];
								block.collisionAfter ();
						}
					
						for (int i = 0; i < enemyMana.enemyList_.Count; i++) {
								Enemy enemy = enemyMana.enemyList_ [i];
								enemy.collisionAfter ();
						}
					
						//当たり判定システムにおいて、何とも当たっていない場合はリセット
						if (state_ != STATE_MAIN) {
								// Outside main play, the ride data of blocks and enemies is
								// cleared every frame, so no rider id survives into the next
								// frame.
								for (int i = 0; i < blockMana.blockList_.Count; i++) {
										blockMana.blockList_ [i].rideCharaId_ = -1;
										blockMana.blockList_ [i].rideCnt_ = 0;
								}
								for (int i = 0; i < enemyMana.enemyList_.Count; i++) {
										enemyMana.enemyList_ [i].rideCharaId_ = -1;
										enemyMana.enemyList_ [i].rideCnt_ = 0;
								}
						}
				}
				
				
				//ステージ作成
				{
						// Takes the top stage part number, raised to at least 1, and the world
						// position of the part after it. If the player cat is within 2 units of
						// that height, the target is lifted to cat y + 2.
						int nowStagePartsNum = UtilGame.clampMin (StagePartsManager.getInstance ().getTopStagePartsNumber (), 1);
						Vector3 pos = StagePartsManager.getInstance ().getWorldPosFromStagePartsNumber (nowStagePartsNum + 1);
						//0%で生成した場合のキャラの予想座標は超えるか
						if (Character.getUserCat () != null) {
								if (Character.getUserCat ().transform.position.y + 2 > pos.y) {
										pos = new Vector3 (pos.x, Character.getUserCat ().transform.position.y + 2, pos.z);
								}
						}
						// Each particle object is centred at x 0 at that height and keeps its own
						// z. Sakura and maple sit 1.5 higher.
						if(obj_particleRain != null)
						{
						obj_particleRain.transform.position = new Vector3 (0, pos.y, obj_particleRain.transform.position.z);
						}
						if(obj_particleSnow != null)
						{
						obj_particleSnow.transform.position = new Vector3 (0, pos.y, obj_particleSnow.transform.position.z);
						}
						if(obj_particleSakura != null)
						{
						obj_particleSakura.transform.position = new Vector3 (0, pos.y + 1.5f, obj_particleSakura.transform.position.z);
						}
						if(obj_particleMaple != null)
						{
						obj_particleMaple.transform.position = new Vector3 (0, pos.y + 1.5f, obj_particleMaple.transform.position.z);
						}
				}
				
					//===========================================================
					// 初期処理
					//===========================================================
				if(state_ == STATE_GAMESTART1)
				{
						// The player is always character id 0, and rivals take ids 1 to rivalNum
						// in creation order.
						int charaId = 0;
						Character c = CharacterManager.getInstance ().createCharacter (charaId++);
					
						//スポーン位置に移動
						c.transform.position = new Vector3(0, 1.278f, -2f);
						c.setCatData(apdat_.getSelectCatData().id_);
					
						CalJamp.startCalJump();
						
						GameCamera.getInstance().setInitCharaInfo(c);

						//プレイヤーだおにゃんねこ
					
						//ステージ生成
					StagePartsManager.getInstance().setStageData(apdat_.getSelectStageData());
						setInitWeatherValue(apdat_.getSelectStageData());
					
					//ライバル
						StageData stageData = apdat_.getSelectStageData ();
						int rivalNum = stageData.rivalNum_;
						for(int i=0;i<rivalNum;i++)
						{
								Character r = CharacterManager.getInstance ().createCharacter (charaId++);
								// Rivals are spread evenly between x -1 and 1. For example, with 3
								// rivals, i = 0, 1, 2 gives -1, 0, 1. Their AI level is
								// interpolated the same way between rivalAILv_[0] and [1] and
								// truncated to an int.
								float dp = UtilGame.rateConvert(i, 0, rivalNum-1, -1f, 1f);
							
								r.transform.position = new Vector3(dp, c.transform.position.y, c.transform.position.z);
								int lv = (int)UtilGame.rateConvert(i, 0, rivalNum-1, stageData.rivalAILv_[0], stageData.rivalAILv_[1]);
								r.ai_.setAILv(lv);
								// Slot 14 of the rival's gameValue_ is set to 1 when it starts
								// left of the player, before its animation is refreshed.
								r.gameValue_[GameManager.STATE_GAMECLEAR_P01_WAIT] = dp < c.transform.position.x ? 1:0;
								r.update_anime();
						}
						changeState (STATE_GAMESTART2_WAIT_FADEIN);
				}
				else if(state_ == STATE_GAMESTART2_WAIT_FADEIN)
				{
						// Waits here until the fade-in flag clears.
						if(!apdat_.isFading_)
						{
						changeState (STATE_GAMESTART3_ADVICE);
						}
				}
				else if(state_ == STATE_GAMESTART3_ADVICE)
				{
						// Only when save slot 17 holds 4 is the stage's startNum_ incremented and
						// advice 1 pushed. The state moves on either way.
						if(apdat_.save_.ints[17] == 4)
						{
						StageData stageData = apdat_.getSelectStageData ();
						stageData.startNum_ ++;
						AdviceData.pushAdvice(1, this.gameObject);
						}
						changeState (STATE_GAMESTART4);
				}
				else if(state_ == STATE_GAMESTART4)
				{
					//リザルト画面用にプレイ時間を計測（開始）
					apdat_.save_.ints[18] = (int)Time.realtimeSinceStartup;
					
					//残機を１機にする
					apdat_.save_.ints[20] = UtilGame.clampMin(apdat_.save_.ints[20], 1);
					
					//ステージ情報を表示
					StageData stageData = apdat_.getSelectStageData ();
					GameObject s = GameObject.Find("GameStart_number1");
					GameObject z = GameObject.Find("GameStart_number2");
						// Number sprites are taken from image 200 + area number and 200 + stage
						// number.
						s.GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img [200 + stageData.getAreaData().areaNo_];
						z.GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img [200 + stageData.stageNo_];
						GameObject season = GameObject.Find("GameStart_season");
						int rowNo = 0;
						int areaNo = stageData.getAreaData().areaNo_;
						// Areas 1–4 pick a season image. Any other area number leaves rowNo at 0.
						if(areaNo == 1)
						{
								rowNo = 100;
						}
						else if(areaNo == 2)
						{
								rowNo = 101;
						}
						else if(areaNo == 3)
						{
								rowNo = 146;
						}
						else if(areaNo == 4)
						{
								rowNo = 147;
						}
						season.GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img [rowNo];
						
						changeState(STATE_GAMESTART_LOGO);
				}
				else if(state_ == STATE_GAMESTART_LOGO)
				{
						//===========================================================
						// 操作説明アニメ
						//===========================================================
			
						for(int i=0;i<ANIME_GAMESTART.GetLength(0);i++)
						{
								// Only the first phase whose end frame has not been reached runs,
								// because of the break below. t is the frame count inside that
								// phase.
								if(stateCnt_ < ANIME_GAMESTART[i])
								{
										int t = (i == 0) ? stateCnt_ : stateCnt_ - ANIME_GAMESTART[i - 1];
										if(i == ANIME_START_1_1)
										{
										// On the last frame of phase 0 (stateCnt_ 9), every child
										// of the start panel is shown, placed 2×OY above the base
										// and set to 0.9 alpha.
										if(stateCnt_ == ANIME_GAMESTART[i] - 1)
										{
						   					for(int j=0;j<obj_GameStart_.transform.childCount;j++)
											{
												GameObject o = obj_GameStart_.transform.GetChild(j).gameObject;
												o.renderer.enabled = true;
											}
											
											//初期位置
											obj_GameStart_.transform.position = new Vector3(Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x, Camera.main.transform.position.y+ANIME_GAMESTART_OFFPOS.y+ANIME_GAMESTART_OY+ANIME_GAMESTART_OY, -5f);
											for(int j=0;j<obj_GameStart_.transform.childCount;j++)
											{
												GameObject o = obj_GameStart_.transform.GetChild(j).gameObject;
												o.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.9f);
											}
										}
										}
										else if(i == ANIME_START_1_2)
										{
										float py = UtilGame.easing(ANIME_GAMESTART_OY, 0, ANIME_GAMESTART[i] - ANIME_GAMESTART[i-1], t, 80);
											
											obj_GameStart_.transform.position = new Vector3(Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x, Camera.main.transform.position.y+ANIME_GAMESTART_OFFPOS.y+ANIME_GAMESTART_OY+py, -5f);
												// Alpha rises from 0.9 to 1 over the 20 frames of
												// this phase, while py moves the panel down to its
												// rest height.
												float a = UtilGame.rateConvert(t, 0, ANIME_GAMESTART[i] - ANIME_GAMESTART[i-1], 0.9f, 1);
											for(int j=0;j<obj_GameStart_.transform.childCount;j++)
											{
												GameObject o = obj_GameStart_.transform.GetChild(j).gameObject;
												o.GetComponent<SpriteRenderer>().color = new Color(1,1,1,a);
											}
										}
										else if(i == ANIME_START_1_3)
										{
											obj_GameStart_.transform.position = new Vector3(Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x, Camera.main.transform.position.y+ANIME_GAMESTART_OFFPOS.y+ANIME_GAMESTART_OY, -5f);
										}
										else if(i == ANIME_START_1_4)
										{
												// Phase 3 (frames 100–119) runs the move in reverse
												// and fades to 0. The children are hidden again on
												// frame 119.
												float py = UtilGame.easing(0, ANIME_GAMESTART_OY, ANIME_GAMESTART[i] - ANIME_GAMESTART[i-1], t, 80);
											obj_GameStart_.transform.position = new Vector3(Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x, Camera.main.transform.position.y+ANIME_GAMESTART_OFFPOS.y+ANIME_GAMESTART_OY+py, -5f);
											
											float a = UtilGame.rateConvert(t, 0, ANIME_GAMESTART[i] - ANIME_GAMESTART[i-1], 1, 0);
											for(int j=0;j<obj_GameStart_.transform.childCount;j++)
											{
												GameObject o = obj_GameStart_.transform.GetChild(j).gameObject;
												o.GetComponent<SpriteRenderer>().color = new Color(1,1,1,a);
											}
											
											if(stateCnt_ == ANIME_GAMESTART[i] - 1)
											{
						   					for(int j=0;j<obj_GameStart_.transform.childCount;j++)
											{
												GameObject o = obj_GameStart_.transform.GetChild(j).gameObject;
												o.renderer.enabled = false;
											}
											}
										}
										else if(i == ANIME_START_2_1)
										{
											// On frame 132 the logo is shown with image 109, 0.31
											// below the camera.
											if(stateCnt_ == ANIME_GAMESTART[i] - 1)
											{
												obj_GameStart_logo_.renderer.enabled = true;
												obj_GameStart_logo_.GetComponent<SpriteRenderer>().sprite = apdat_.resGame_.img[109];
												
												//初期位置
												obj_GameStart_logo_.transform.position = new Vector3(
																										 Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x,
																										 Camera.main.transform.position.y+ANIME_GAMESTART_LOGO_OFFPOS.y - 0.31f,
																										 -5f);
											}
										}
										else if(i == ANIME_START_2_2)
										{
										// A 20-frame arc up to 0.2. The vertical stretch peaks at
										// 1.2 at mid-jump (t = 10) and is 1 at both ends.
										float py = UtilGame.getParabolaValue(ANIME_STARTJUMP_HEIGHT, ANIME_STARTJUMP_TIME, t);
											obj_GameStart_logo_.transform.position = new Vector3(
																									 Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x,
																									 Camera.main.transform.position.y+ANIME_GAMESTART_LOGO_OFFPOS.y + py - 0.31f,
																									 -5f);
											
											//ジャンプフレームで
											float sx = 1;
											float sy = 1;
											sy = UtilGame.rateConvert(Mathf.Abs(t - (ANIME_STARTJUMP_TIME / 2)), ANIME_STARTJUMP_TIME / 2, 0, 1f, 1.2f);
											obj_GameStart_logo_.transform.localScale = new Vector3(sx, sy, 1);
											
										}
										else if(i == ANIME_START_2_3)
										{
											// The landing squash lasts 10 frames, the value of
											// STATE_GAMEOVER_P04_INPUTFINISH. sy dips to 0.8 at t
											// = 5, while sx stays 1.
											int time = STATE_GAMEOVER_P04_INPUTFINISH;
											
								if(t < time)
											{
												float sx = 1;
												float sy = 1;
												sx = UtilGame.rateConvert(Mathf.Abs(t - (time / 2)), time / 2, 0, 1f, 1.0f);
												sy = UtilGame.rateConvert(Mathf.Abs(t - (time / 2)), time / 2, 0, 1f, 0.8f);
												obj_GameStart_logo_.transform.localScale = new Vector3(sx, sy, 1);
											}
										}
										else if(i == ANIME_START_3_1)
										{
										   	// On frame 212 the logo switches to image 110, at
										   	// scale 2 and fully transparent.
										   	if(stateCnt_ == ANIME_GAMESTART[i] - 1)
											{
												obj_GameStart_logo_.renderer.enabled = true;
												obj_GameStart_logo_.GetComponent<SpriteRenderer>().sprite = apdat_.resGame_.img[110];										
												
												//初期位置
												obj_GameStart_logo_.transform.position = new Vector3(
																										 Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x,
																										 Camera.main.transform.position.y+ANIME_GAMESTART_LOGO_OFFPOS.y,
																										 -5f);
												float s = 2;
												obj_GameStart_logo_.transform.localScale = new Vector3(s, s, 1);
												obj_GameStart_logo_.GetComponent<SpriteRenderer>().color=new Color(1,1,1,0);
											}
										}
										else if(i == ANIME_START_3_2)
										{
										// Over 10 frames the logo shrinks from 2 to 1 and fades in
										// from 0 to 1.
										float scale = UtilGame.rateConvert(t, 0, ANIME_GAMESTART[i] - ANIME_GAMESTART[i-1], 2, 1);
										obj_GameStart_logo_.transform.localScale = new Vector3(scale, scale, 1);
											
										float a = UtilGame.rateConvert(t, 0, ANIME_GAMESTART[i] - ANIME_GAMESTART[i-1], 0, 1);
											obj_GameStart_logo_.GetComponent<SpriteRenderer>().color=new Color(1,1,1,a);
										}
										else if(i == ANIME_START_3_3)
										{
												if(stateCnt_ == ANIME_GAMESTART[i] - 1)
												{
													// The logo is hidden on frame 272.
													obj_GameStart_logo_.renderer.enabled = false;
												}
										}
										else if(i == ANIME_START_3_4)
										{
											// Frame 273 ends the start sequence and enters main
											// play. The player cat's balloon 5 is registered right
											// after.
											changeState(STATE_MAIN);
											
											//スタート宣言		/f初期化
											Character.getUserCat().regist_fukidashi(5);
										}
								
										break;
								}
				}
			
				}
				else if(state_ == STATE_MAIN)
				{
						// Every 600th frame of main play, rivals that fell far below the screen
						// are moved back up.
						if (stateCnt_ % 600 == 0) {
								resurrectionCat ();
						}
						
						//===========================================================
						// ゲームオーバー判定
						//===========================================================
			
						//落下
						Character cat = Character.getUserCat();
						// Falling: while the cat is in state 1 and not pullable, dropping more
						// than 1.92 below gameValueF_[0] sets slot 10 of its gameValue_ to 1 and
						// starts game-over preparation.
						if(cat.state_ == 1 && !cat.isStatePullAble())
						{
						if(cat.transform.position.y < cat.gameValueF_[0] - 1.9200001f)
							{
							{AppData2.Log("GameCamera.cs Update() ゲームオーバー条件を満たしています");}
							cat.gameValue_[STATE_GAMEOVER_P04_INPUTFINISH] = 1;
								changeState(STATE_GAMEOVER_P00_PREPARE);
						}
						}
					
						//判定の高さ調整値を再利用
					Vector3 viewPortPos = Camera.main.WorldToViewportPoint(cat.transform.position);
					gameValueF_[GAMEVALUEF_VIEWPY] = viewPortPos.y;
					if(gameValueF_[GAMEVALUEF_VIEWPY] < apdat_.getLeftBtmViewPoint().y)
					{
						gameValueF_[GAMEVALUEF_VIEWPY_GAMEOVERCNT] ++;
					
						if(gameValueF_[GAMEVALUEF_VIEWPY_GAMEOVERCNT] >= GAMEVALUEF_VIEWPYGAMEOVER_TIME)
						{
						   	if(mySystem.common.Config.PRINT){AppData2.Log("GameCamera.cs Update() ゲームオーバー条件を満たしています2");};
							cat.gameValue_[STATE_GAMEOVER_P04_INPUTFINISH] = 1;
							changeState(STATE_GAMEOVER_P02_WAIT);
						}
					}
					else
					{
						gameValueF_[GAMEVALUEF_VIEWPY_GAMEOVERCNT] = 0;
					}
						
						
						
						//===========================================================
						// ゲームクリア判定
						//===========================================================
						List<Character> characterList = CharacterManager.getInstance().characterList_;
						// changeState does not return from Update, so a later call in this frame
						// overrides an earlier one. If several characters pass the goal, the last
						// one in the list is stored as the winner in save slot 21.
						for(int i=0;i<characterList.Count;i++)
						{
								Character c = characterList[i];
								if(c.state_ == 1 || c.state_ == 3){
										float goalPy = getGoalPy();
										if(c.transform.position.y > goalPy)
										{
												//クリア
												changeState(STATE_GAMECLEAR_P00_PREPARE);
												
												apdat_.save_.ints[21] = c.id_;
										}
								}
						}
				}
				else if(state_ == STATE_GAMEOVER_P00_PREPARE)
				{
					// Registers balloon 1 on the player cat and moves on to
					// STATE_GAMEOVER_P01_CHGROUND, whose branch below does nothing.
					Character.getUserCat().regist_fukidashi(1);
					changeState(STATE_GAMEOVER_P01_CHGROUND);
				}
				else if(state_ == STATE_GAMEOVER_P01_CHGROUND)
				{
				
				}
				else if(state_ == STATE_GAMEOVER_P02_WAIT)
				{
						if(Character.getUserCat() != null)
						{
						Character.getUserCat().renderer.enabled = false;
						}
					
					// After 60 frames, one life from save slot 20 is spent on a resurrection. With
					// 0 lives, the game-over text is shown instead.
					if(stateCnt_ >= 60)
						{
								AppData2.Log("GameManager.cs Update() ゲームオーバー life = " + apdat_.save_.ints[20]);
								if(apdat_.save_.ints[20] > 0)
								{
										apdat_.save_.ints[20] -= 1;

										changeState(STATE_RESURRECTION);
								}
								else
								{
								changeState(STATE_GAMEOVER_P03_DISPTEXT);
								}
					}
				}
				else if(state_ == STATE_GAMEOVER_P03_DISPTEXT)
				{
						if(Character.getUserCat() != null)
						{
						Character.getUserCat().renderer.enabled = false;
						}
					
						// Shows the game-over banner for one frame, then moves to the animated
						// input state.
						obj_GameOver_.renderer.enabled = true;
						
						changeState(STATE_GAMEOVER_P04_INPUTFINISH);
				}
				else if(state_ == STATE_GAMEOVER_P04_INPUTFINISH)
				{
						if(Character.getUserCat() != null)
						{
						Character.getUserCat().renderer.enabled = false;
						}
						
						float py = 0;
						if(stateCnt_ < ANIME_GAMEOVER[0])
						{
								// Passing stateCnt_ + 60 with a 120-frame span samples the second
								// half of a 2.0-high arc for the first 60 frames.
								py = UtilGame.getParabolaValue(2f, ANIME_GAMEOVER[0] * 2, stateCnt_ + ANIME_GAMEOVER[0]);
						}
						else if(stateCnt_ < ANIME_GAMEOVER[1])
						{
						}
						else if(stateCnt_ < ANIME_GAMEOVER[2])
						{
								py = UtilGame.getParabolaValue(0.12f, ANIME_GAMEOVER[2] - ANIME_GAMEOVER[1], stateCnt_ - ANIME_GAMEOVER[1]);
						}
					obj_GameOver_.transform.position = new Vector3(Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x, Camera.main.transform.position.y+ANIME_GAMESTART_OFFPOS.y+py, -5f);
					
					if(stateCnt_ == 1)
					{
							// The jingle plays only on the first frame of the state, because
							// stateCnt_ starts at 1.
							SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE_JINGLE(81);
					}
					
					//====================
					// 入力待ちへ移行
					//====================
						if(stateCnt_ < ANIME_GAMEOVER[ANIME_GAMEOVER.GetLength(0)-1])
						{
								//入力無視
						}
						else
						{
								
							bool ch = false;
						// Input is accepted from frame 90. The state ends on a click or
						// automatically at frame 140.
						if(stateCnt_ >= 140)
						{
							ch = true;
						}
			
						if(Input.GetMouseButtonDown(0))
						{
							ch = true;
						}
					
						if(ch)
						{
							// Increments slot 15 of the cat's gameValue_, records a loss result
							// and switches to the result form. STATE_GAMECLEAR_P04_NON_PROC has no
							// branch in Update, so no further state code runs afterwards.
							Character.getUserCat().gameValue_[STATE_GAMECLEAR_P02_DISPTEXT] ++;
							apdat_.setResultData(false);
							apdat_.moveScene(AppData2.FORMID_RESULT);
							changeState(STATE_GAMECLEAR_P04_NON_PROC);
						}
						}
				}
				else if(state_ == STATE_RESURRECTION)
				{
						Character cat = Character.getUserCat();
						if(cat != null)
						{
								cat.renderer.enabled = true;
								if(cat.obj_fukidashi_ != null)
								{
										cat.obj_fukidashi_.renderer.enabled = false;
								}
						}
						
					
						if(stateCnt_ < RESURRECTION_ANIME[0])
						{
							
						}
						else if(stateCnt_ < RESURRECTION_ANIME[1])
						{
								// The landing row is one row below the camera's stage address. The
								// cat slides from x -1.5 to 0 and ends 0.12 plus half its image
								// height above that row, which is the same row where changeState
								// places the landing blocks.
								int[] sp = StagePartsManager.getAddress(new Vector3(0, Camera.main.transform.position.y, 0));
								Vector3 vec = StagePartsManager.getWorldPos(sp[0], sp[1] - 1);
								float px = UtilGame.rateConvert(stateCnt_, RESURRECTION_ANIME[0], RESURRECTION_ANIME[1], -1.5f, 0);
								float py = UtilGame.getParabolaValue(1.3f, RESURRECTION_ANIME[1] - RESURRECTION_ANIME[0], stateCnt_ - RESURRECTION_ANIME[0]) + (vec.y + 0.12f + Character.getUserCat().imgH_ / 2f);
								//1.5 = カメラサイズ0.75の倍数
								cat.transform.position = new Vector3(px, py, cat.transform.position.z);
						}
						else if(stateCnt_ < RESURRECTION_ANIME[2])
						{
								int[] sp = StagePartsManager.getAddress(new Vector3(0, Camera.main.transform.position.y, 0));
								Vector3 vec = StagePartsManager.getWorldPos(sp[0], sp[1] - 1);
								float py = UtilGame.getParabolaValue(0.2f, RESURRECTION_ANIME[2] - RESURRECTION_ANIME[1], stateCnt_ - RESURRECTION_ANIME[1]) + (vec.y + 0.12f + Character.getUserCat().imgH_ / 2f);
								cat.transform.position = new Vector3(cat.transform.position.x, py, cat.transform.position.z);
						}
						else if(stateCnt_ < RESURRECTION_ANIME[3])
						{
						}
						else
						{
							// Clears slot 10, which the game-over checks set to 1, and resets the
							// rotation before main play resumes.
							cat.gameValue_[STATE_GAMEOVER_P04_INPUTFINISH] = 0;
							cat.transform.rotation = Quaternion.Euler(0,0,0);
							changeState(STATE_MAIN);
							
							Character.getUserCat().regist_fukidashi(4);
							
							// Re-bases the camera's distance and top height on where the cat
							// landed.
							GameCamera.getInstance().CharaDis_ = GameCamera.getInstance().transform.position.y - (cat.transform.position.y);
							GameCamera.getInstance().topHeight_ = cat.transform.position.y;
						}
				}
				else if(state_ == STATE_GAMECLEAR_P00_PREPARE)
				{
				}
				else if(state_ == STATE_GAMECLEAR_P005_CAMERAMOVE)
				{
				}
				else if(state_ == STATE_GAMECLEAR_P01_WAIT)
				{
						// Clear text appears 60 frames after entering this wait.
						if(stateCnt_ >= 60)
						{
								changeState(STATE_GAMECLEAR_P02_DISPTEXT);
						}
				}
				else if(state_ == STATE_GAMECLEAR_P02_DISPTEXT)
				{
						// Compares the player with the winner stored in save slot 21. If the
						// player won, the clear banner is shown; otherwise the game-over banner is
						// shown.
						Character winner = CharacterManager.getInstance().getCharacter(apdat_.save_.ints[21]);
						if(Character.getUserCat().id_ == winner.id_)
						{
							obj_GameClear_.renderer.enabled = true;
						
							int clearImgNo = 0;
							int rNo = Random.Range(0, 2);
							
							apdat_.setResultData(true);
							//★3:No.107,No.157
							//★6:No.106,No.156
							int starNum = apdat_.getStarNumFromScore();
							// A 6-star score uses image 106. Any other star count uses 107.
							if(starNum == 6)
							{
								clearImgNo = 106;
							}
							else
							{
								clearImgNo = 107;
							}
							
							obj_GameClear_.GetComponent<SpriteRenderer>().sprite = apdat_.resGame_.img[clearImgNo];
							
							obj_GameClear_.transform.position = new Vector3(Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x, Camera.main.transform.position.y+ANIME_GAMESTART_OFFPOS.y, -5f);
							SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE_JINGLE(80);
						}
						else
						{
								obj_GameOver_.renderer.enabled = true;
						}
					
						changeState(STATE_GAMECLEAR_P03_INPUTFINISH);
				}
				else if(state_ == STATE_GAMECLEAR_P03_INPUTFINISH)
				{
							//===========================================================
							// 入力待ち
							//===========================================================
					Character winner = CharacterManager.getInstance().getCharacter(apdat_.save_.ints[21]);
						int time = 0;
						int time2 = 0;
					// If the player won, input opens at frame 80 and auto-advances at 200. If a
					// rival won, input opens at frame 90 and auto-advances at 210.
					if(Character.getUserCat().id_ == winner.id_)
					{
							float sw = ANIME_GAMECLEAR_SCALE[0];
							if(stateCnt_ < ANIME_GAMECLEAR_FIRSTTIME)
							{
								// For the first 40 frames the banner grows linearly from 0 to
								// 0.75.
								sw = UtilGame.rateConvert(stateCnt_, 0, ANIME_GAMECLEAR_FIRSTTIME, 0, ANIME_GAMECLEAR_SCALE[0]);
								if(stateCnt_ == ANIME_GAMECLEAR_FIRSTTIME - 1)
								{
									//最後のフレームで発射
								}
							}
							else
							{
								int t = (stateCnt_ - ANIME_GAMECLEAR_FIRSTTIME) % ANIME_GAMECLEAR[ANIME_GAMECLEAR.GetLength(0) - 1];
									if(t < ANIME_GAMECLEAR[1])
									{								
										int st = t % ANIME_GAMECLEAR[0];
										float ea = UtilGame.getParabolaValue(ANIME_GAMECLEAR_SCALE[1] - ANIME_GAMECLEAR_SCALE[0], ANIME_GAMECLEAR[0], st);
										sw += ea;
									}
									else
									{
									}
							}
						obj_GameClear_.transform.localScale = new Vector3(sw, sw, 1);
							
						if(stateCnt_ >= ANIME_GAMECLEAR_FIRSTTIME)
						{
								// From frame 40, fireworks are handled every frame, centred 0.1
								// above the banner at z 1.5.
								proc_fireWorks(new Vector3(obj_GameClear_.transform.position.x, obj_GameClear_.transform.position.y + 0.1f, 1.5f));
						}
					
							////入力可能フレーム
							time = ANIME_GAMECLEAR_FIRSTTIME + 40;
							time2 = time + 120;
					}
					else
					{
						
						float py = 0;
						if(stateCnt_ < ANIME_GAMEOVER[0])
						{
								py = UtilGame.getParabolaValue(2f, ANIME_GAMEOVER[0] * 2, stateCnt_ + ANIME_GAMEOVER[0]);
						}
						else if(stateCnt_ < ANIME_GAMEOVER[1])
						{
						}
						else if(stateCnt_ < ANIME_GAMEOVER[2])
						{
								py = UtilGame.getParabolaValue(0.12f, ANIME_GAMEOVER[2] - ANIME_GAMEOVER[1], stateCnt_ - ANIME_GAMEOVER[1]);
						}
					obj_GameOver_.transform.position = new Vector3(Camera.main.transform.position.x+ANIME_GAMESTART_OFFPOS.x, Camera.main.transform.position.y+ANIME_GAMESTART_OFFPOS.y+py, -5f);

					    if(stateCnt_ == 1)
					    {
							SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE_JINGLE(81);
					    }
						
						
							//入力可能フレーム	//1:20 2:40 3:110
							time = ANIME_GAMEOVER[ANIME_GAMEOVER.GetLength(0) - 1];
							time2 = time + 120;
					}
							
							
							
							
							//===========================================================
							// 入力処理
							//===========================================================
						if(stateCnt_ < time)
						{
								//入力無視
						}
						else
						{
							bool ch = false;
						if(stateCnt_ >= time2)
						{
							ch = true;
						}
			
						if(Input.GetMouseButtonDown(0))
						{
							ch = true;
						}
					
						if(ch)
						{
								// Records whether the player won. sceneNotToResult sends the game
								// to the stage form instead of the result form.
								AppData2.getInstance().setResultData(Character.getUserCat().id_ == winner.id_);
								//リザルトへ行かずホームへ
							if(sceneNotToResult)
							{
								apdat_.moveScene(AppData2.FORMID_STAGE);
							}
							else
							{
								apdat_.moveScene(AppData2.FORMID_RESULT);
							}
								changeState(STATE_GAMECLEAR_P04_NON_PROC);
						}
						}
				}
	}
	
	
	
		//===========================================================
		// method
		//===========================================================
		public void changeState (int state)
		{
				// Sets state_ first, so the later branches that test state_ see the new value.
				// stateCnt_ is reset for the next Update.
				state_ = state;
				stateCnt_ = 0;
				
				if(state == STATE_MAIN)
				{
				}
				else if(state == STATE_GAMEOVER_P00_PREPARE)
				{
				}
				else if(state == STATE_GAMEOVER_P02_WAIT)
				{
					// Entering the game-over wait hides the player cat and its balloon and makes
					// every character kinematic, so physics stops moving them.
					Character.getUserCat().renderer.enabled = false;
					Character.getUserCat().obj_fukidashi_.renderer.enabled = false;
					
					//キャラの移動は、止める
					List<Character> characterList = CharacterManager.getInstance().characterList_;
					foreach (Character c in characterList) {
						c.rigidbody2D.isKinematic = true;
					}
				}			
				else if(state == STATE_RESURRECTION)
				{
						Character cat = Character.getUserCat();
					
					//カメラ調整
						GameCamera camera = GameCamera.getInstance();
					
						//カメラ調整（画面下ライン越え対応）
						if(Camera.main.transform.position.y < cat.firstPos_.y + camera.initCharaDis_)
						{
								Camera.main.transform.position = new Vector3(0, cat.firstPos_.y + camera.initCharaDis_, Camera.main.transform.position.z);
						}
						
						//カメラ調整（ゴールライン越え対応）
						float viewSizeX = 1;
						if(Camera.main.transform.position.y + viewSizeX  > getGoalPy())
						{
								Camera.main.transform.position = new Vector3(0, getGoalPy() - viewSizeX, Camera.main.transform.position.z);
						}
					
						cat.collider2D.enabled = true;
					cat.renderer.enabled = true;
					
						
						// The cat's address comes from the camera height, and the landing row is
						// one below it. For example, address (3, 10) gives centerAdY 9: blocks
						// below row 11 are cleared, enemies below 16, items below 11, and new
						// blocks go at (2,9), (3,9) and (4,9).
						int[] address = StagePartsManager.getAddress(new Vector3(0, Camera.main.transform.position.y, 0));
						cat.address_[0] = address[0];
						cat.address_[1] = address[1];
						
						cat.changeState(1);
						
						//不安定なブロックは、着地させない
						//安定したブロック座標を算出
						int centerAdX =cat.address_[0];
						int centerAdY = cat.address_[1] - 1;
						StagePartsManager.getInstance().deleteBlockBelowAddress(centerAdY + 2);
						StagePartsManager.getInstance().deleteEnemyBelowAddress(centerAdY + 2 + 5);
						StagePartsManager.getInstance().deleteItemBelowAddress(centerAdY + 2);
						
						for(int i=0;i<3;i++)
						{
								int ad_x = centerAdX - 1 + i;
								int ad_y = centerAdY;
								// Positions on a negative row, or outside
								// BlockManager.blockBaseAddressX_[0]..[1], get no block.
								if(ad_y < 0)
								{
										continue;
								}
								if(ad_x < BlockManager.blockBaseAddressX_[0] || BlockManager.blockBaseAddressX_[1] < ad_x)
								{
										continue;
								}
								BlockManager.getInstance().createBlock(0, ad_x, ad_y);
						}
				}
				else if(state_ == STATE_GAMECLEAR_P01_WAIT)
				{
						// Looks up the object named "Princess" by scene name, gives it balloon 7
						// and sets up its jump.
						GameObject o = GameObject.Find("Princess");
						CharacterSub cs = (CharacterSub)o.GetComponent("CharacterSub");
						cs.regist_fukidashi(7);
						cs.setJampParam();
				}
				else if(state_ == STATE_GAMECLEAR_P00_PREPARE)
				{
					
						// Play time in whole seconds. For example, a start at 120 and a clear at
						// 185 store 65.
						apdat_.save_.ints[19] = (int)Time.realtimeSinceStartup - apdat_.save_.ints[18];
				}
				else if(state_ == STATE_GAMECLEAR_P005_CAMERAMOVE)
				{
						Character cat = Character.getUserCat();
						// Hides the pull-touch markers and lines when the camera move begins.
						cat.obj_pullTouchFirst_.renderer.enabled = false;
						cat.obj_pullTouchSecond_.renderer.enabled = false;
						cat.obj_pullTouchLine_.GetComponent<LineRenderer>().renderer.enabled = false;
						cat.obj_pullTouchLine2_.renderer.enabled = false;
			}
				else if(state_ == STATE_GAMECLEAR_P01_WAIT)
				{
				}
		}
		/// <summary>
		/// Resets the scene for another try without recreating characters. Control then goes to
		/// STATE_GAMESTART4, skipping character creation, the fade wait and the advice.
		/// </summary>
		public void retry()
		{
				GameCamera.getInstance().init();
				GameCamera.getInstance().setInitInfo();
			
				int charaId = 0;
				Character cat = Character.getUserCat();
				cat.init(charaId++, false);

				CharacterManager characterMana	= CharacterManager.getInstance ();
				int rivalNumM1 = characterMana.characterList_.Count-1;
				for(int i=0;i<characterMana.characterList_.Count;i++)
				{
					if(i == 0)
					{
						continue;
					}
						Character c = characterMana.characterList_[i];
						c.init(charaId++, false);
						
						// Rivals keep list positions 1 to Count-1 and are spread between -1 and 1.
						// For example, 4 characters place rivals 1, 2 and 3 at -1, 0 and 1. Their
						// velocity is zeroed.
						float px = UtilGame.rateConvert(i, 1, rivalNumM1, -1f, 1f);
						
						c.transform.position = new Vector3(px, cat.transform.position.y, cat.transform.position.z);
						c.gameValue_[GameManager.STATE_GAMECLEAR_P01_WAIT] = px < cat.transform.position.x ? 1:0;
					c.rigidbody2D.velocity = Vector2.zero;
				}
			
				//ブロックなどの削除
				StagePartsManager stageMana = StagePartsManager.getInstance();
				// Iterates from the end, which stays valid if deleteStageParts removes the entry
				// from stagePartsList_.
				for(int i=stageMana.stagePartsList_.Count-1;i>=0;i--)
				{
						StageParts stageParts = stageMana.stagePartsList_[i];
						stageMana.deleteStageParts(stageParts);
				}
				BlockManager.getInstance().delete();
				ItemManager.getInstance().delete();
				EnemyManager.getInstance().delete();
				StagePartsManager.getInstance().delete();
				
				BlockManager.getInstance().init();
				ItemManager.getInstance().init();
				EnemyManager.getInstance().init();
				stageMana.init();
			
				// Managers are deleted, then re-initialised, then stage part 0 is rebuilt, in that
				// order.
				stageMana.createStageParts(0);
				
				changeState(STATE_GAMESTART4);
		}
		public float getGoalPy ()
		{
				// The goal line is 2.742 above the world position of stage part BILL_NUM.
				Vector3 sp = StagePartsManager.getInstance().getWorldPosFromStagePartsNumber(StagePartsManager.getInstance().BILL_NUM);
				sp = new Vector3 (sp.x, sp.y + 2.4f + 0.342f, sp.z);
				return sp.y;
		}
		public bool chPullTargetCat ()
		{
				// Reads save slot 25, because GAMEVALUEI_MAX is 0.
				return apdat_.save_.ints [GameManager.GAMEVALUEI_MAX + 25] == 1;
		}
	public bool isCreatedStage()
	{
		// STATE_GAMESTART1 is where characters and stage data are created, so any later state
		// means they exist.
		return state_ != STATE_GAMESTART1;
	}
	public void proc_fireWorks(Vector3 centerPos)
	{
		float rangeX = 1.8f;
		float rangeY = 1.6f;
		gameClear_fireWorks_cnt_ ++;
		// Random.Range with ints excludes the maximum, so each gap is 25 to 70 calls. Each burst
		// lands at a random point in a 1.8 × 1.6 box, 0.1 nearer in z.
		if(gameClear_fireWorks_cnt_ >= gameClear_fireWorks_TIME_)
		{
			gameClear_fireWorks_cnt_ = 0;
			gameClear_fireWorks_TIME_ = Random.Range(25, 71);
			
			float x = Random.Range(centerPos.x - rangeX / 2, centerPos.x + rangeX / 2);
			float y = Random.Range(centerPos.y - rangeY / 2, centerPos.y + rangeY / 2);
			
			Effect e = Effect._Instantiate();
			e.init_gameClearFireworks(new Vector3(x, y, centerPos.z - 0.1f));
		}
	}
	
	public void setInitWeatherValue(StageData stageData)
	{
		// All four systems are stopped first, so only the stage's weather type is restarted by
		// changeWeather.
		obj_particleRain.particleSystem.Stop();
		obj_particleSnow.particleSystem.Stop();
		obj_particleSakura.particleSystem.Stop();
		obj_particleMaple.particleSystem.Stop();
		
		weatherValue_ = stageData.weatherParam_;
		changeWeather();
	}
	public void changeWeather()
	{
		StageData stageData = apdat_.getSelectStageData();
		
		bool chRain = false;
		GameObject o = null;
		// Weather types 0–3 select rain, snow, sakura or maple. Any other type leaves everything
		// stopped. Only rain also controls a second BGM track.
		if(stageData.weatherType_ == 0)
		{
			o = obj_particleRain;
			chRain = true;
		}
		else if(stageData.weatherType_ == 1)
		{
			o = obj_particleSnow;
		}
		else if(stageData.weatherType_ == 2)
		{
			o = obj_particleSakura;
		}
		else if(stageData.weatherType_ == 3)
		{
			o = obj_particleMaple;
		}
		else
		{
			return;
		}
		
		// A weatherParam_ of 0 stops emission and marks weatherValue_ as -1. Particles already
		// spawned are left to finish.
		if(stageData.weatherParam_ == 0)
		{
			weatherValue_ = -1;
			o.particleSystem.emissionRate = 0.0f;
			o.particleSystem.Stop();//生成を止めた後のエフェクトは待ってほしい
			if(chRain)
			{
				SingletonMonoBehaviour<SoundManager2>.Instance.StopBGM2();
			}
			//エフェクトは、削除しない
			return;
		}
		
		for(int i=0;i<WEATHER_CHANGE_VALUE.GetLength(0);i++)
		{
			// Each weight is blended between the two data rows as weatherParam_ goes from 0 to 50.
			// For example, at 25 the stop weight lies halfway between 100 and 0.
			WEATHER_CHANGE_VALUE[i] = (int)UtilGame.rateConvert(stageData.weatherParam_, 0, 50, WEATHER_CHANGE_DATA[0][i], WEATHER_CHANGE_DATA[1][i], true);
		}

		// Picks an outcome index 0–5 from the blended weights. Index 0 stops the weather like the
		// zero-parameter case.
		int no = UtilGame.getAryRateIndex2(WEATHER_CHANGE_VALUE);

		//-20～+20のうち　1/6で+20
		//-20～+20のうち　1/6で+10
		//-20～+20のうち　1/6で+0
		//-20～+20のうち　1/6で-10
		//-20～+20のうち　1/6で-20
		//どれでもない・・・1/6
		int value = 0;
		if(no == 0)
		{
			weatherValue_ = -1;
			o.particleSystem.emissionRate = 0.0f;
			o.particleSystem.Stop();//生成を止めた後のエフェクトは待ってほしい
			
			if(chRain)
			{
				SingletonMonoBehaviour<SoundManager2>.Instance.StopBGM2();
			}
			
			return;
		}
		else if(no == 1)
		{
			value = -20;
		}
		else if(no == 2)
		{
			value = -10;
		}
		else if(no == 3)
		{
			value = 0;
		}
		else if(no == 4)
		{
			value = 10;
		}
		else if(no == 5)
		{
			value = 20;
		}
		
		if(weatherValue_ == -1)
		{
			weatherValue_ = stageData.weatherParam_;
		}
		// The shift is added to the current value, restarted from weatherParam_ if the weather was
		// stopped, and clamped to 0–100.
		weatherValue_ = UtilGame.clamp(weatherValue_ + value, 0, 100);
		
		int emitsionRate = 0;
		if(stageData.weatherType_ == 0)
		{
			// The emission rate is piecewise linear, with a knee at 50. For example, rain at 75
			// gives 300: 100 plus half of the 100–500 span.
			if(weatherValue_ < 50)
			{
				emitsionRate = (int)UtilGame.rateConvert(weatherValue_, 0, 50, 20, 100);
			}
			else
			{
				emitsionRate = (int)UtilGame.rateConvert(weatherValue_, 50, 100, 100, 500);
			}
		}
		else if(stageData.weatherType_ == 1)
		{
			if(weatherValue_ < 50)
			{
				emitsionRate = (int)UtilGame.rateConvert(weatherValue_, 0, 50, 5, 30);
			}
			else
			{
				emitsionRate = (int)UtilGame.rateConvert(weatherValue_, 50, 100, 30, 100);
			}
			
				// Snow is scaled by 30/100 with integer division. For example, 75 maps to 65, and
				// 65 × 30 / 100 gives 19.
				emitsionRate = emitsionRate*30/GAMEVALUEF_VIEWPYGAMEOVER_TIME;
		}
		else if(stageData.weatherType_ == 2)
		{
			if(weatherValue_ < 50)
			{
				emitsionRate = (int)UtilGame.rateConvert(weatherValue_, 0, 50, 10, 30);
			}
			else
			{
				emitsionRate = (int)UtilGame.rateConvert(weatherValue_, 50, 100, 30, 80);
			}
		}
		else if(stageData.weatherType_ == 3)
		{
			if(weatherValue_ < 50)
			{
				emitsionRate = (int)UtilGame.rateConvert(weatherValue_, 0, 50, 5, 10);
			}
			else
			{
				emitsionRate = (int)UtilGame.rateConvert(weatherValue_, 50, 100, 10, 15);
			}
		}
		
		// The system is restarted before its rate is set. Rain then starts BGM 101.
		o.particleSystem.Play();
		o.particleSystem.emissionRate = (float)emitsionRate;
		
		if(chRain)
		{
			SingletonMonoBehaviour<SoundManager2>.Instance.PlayBGM(101);
		}
	}

	public void resurrectionCat()
	{
  		// Only rivals are collected, never the player cat, and only those more than half a screen
  		// below the view.
  		if(characterBtmList_.Count>0){
      		  characterBtmList_.Clear ();
      	}

		List<Character> characterList = CharacterManager.getInstance().characterList_;
		for(int i=0;i<characterList.Count;i++)
		{
			if(characterList[i].id_ == Character.getUserCat().id_)
			{
				continue;
			}
			
			Vector2 posVp = Camera.main.WorldToViewportPoint(characterList[i].transform.position);
			if(posVp.y < -RESURRECTION_BORDER_LINE_Y)
			{
				characterBtmList_.Add(characterList[i]);
			}
		}
		
		if(characterBtmList_.Count == 0)
		{
			return;
		}
		
		int no = -1;
		List<Block> blockList = BlockManager.getInstance().collision_blockList_high_;
		
		// Null entries are skipped. The scan stops at the first block that is not below the line,
		// so no ends as the last index of the leading run of low blocks, or -1 if the first block
		// is already above it.
		for(int i=0;i<blockList.Count;i++)
		{
			if(blockList[i] == null)
			{
				continue;
			}
			Vector2 posVp = Camera.main.WorldToViewportPoint(blockList[i].transform.position);
			if(posVp.y < -RESURRECTION_BORDER_LINE_Y)
			{
				no = i;
			}
			else
			{
				break;
			}
		}
		
		if(no == -1)
		{
			return;
		}
		
		// Only rivals below that block's top + 0.3 are moved: onto the block's x at that height,
		// with their velocity zeroed.
		for(int i=0;i<characterBtmList_.Count;i++)
		{
			Character c = characterBtmList_[i];
			float topY = blockList[no].transform.position.y + 0.3f;
			if(c.transform.position.y >= topY)
			{
				continue;
			}
			else
			{
				c.transform.position = new Vector3(blockList[no].transform.position.x, topY, c.transform.position.z);
				c.rigidbody2D.velocity = Vector2.zero;
			}
		}
	}
}
