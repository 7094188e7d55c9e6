// The cat-jump play stage (scene GameMain) with its Prefabs/game/* prefabs, and the result,
// ending and debug scenes: the objects the code finds by name, with the inspector fields the code
// never assigns.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Games
	{
		/// <summary>
		/// Loads n sprites whose resource names are path followed by the index, so
		/// Sprites("Game/coin", 8) asks for "Game/coin0" through "Game/coin7".
		/// </summary>
		static Sprite[] Sprites(string path, int n)
		{
			var s = new Sprite[n];
			for (int i = 0; i < n; i++) s[i] = Resources.Load<Sprite>(path + i);
			return s;
		}

		/// <summary>
		/// Creates a named object carrying the given components and, when a parent is passed, hangs
		/// it under that parent's transform; GameScene uses it for the three start pieces under
		/// GameStart.
		/// </summary>
		static GameObject Obj(string name, GameObject parent, params Type[] components)
		{
			var o = new GameObject(name, components);
			// A null parent leaves the object at the scene root.
			if (parent != null) o.transform.parent = parent.transform;
			return o;
		}

		// A sprite with a box of the given size and a body, as the game's moving pieces are.
		static GameObject Body(string name, float w, float h, bool kinematic, params Type[] components)
		{
			// The passed components come first; the renderer, box and body are added after them,
			// so the box size and the kinematic flag are set exactly once here.
			var o = new GameObject(name, components);
			o.AddComponent<SpriteRenderer>();
			o.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			// Among the Body calls, only Character passes false and so is left to the physics;
			// blocks, enemies and side walls are kinematic.
			o.AddComponent<Rigidbody2D>().isKinematic = kinematic;
			return o;
		}

		/// <summary>
		/// Fills EngineHost.Prefabs with one factory per game prefab path; each call of a lambda
		/// builds a fresh object, so the sprite arrays in Effect and Enemy are loaded again for
		/// every new instance.
		/// </summary>
		static void CatJumpGamePrefabs()
		{
			var P = EngineHost.Prefabs;
			P["Prefabs/game/Character"] = () => Body("Character", 0.24f, 0.30f, false, typeof(Character));
			P["Prefabs/game/AI"] = () => new GameObject("AI", typeof(AI));
			P["Prefabs/game/Route_line"] = () => new GameObject("Route_line", typeof(LineRenderer));
			P["Prefabs/game/Route_guideLinePos"] = () => new GameObject("Route_guideLinePos", typeof(SpriteRenderer));
			P["Prefabs/game/Block"] = () => Body("Block", 0.23f, 0.23f, true, typeof(Block));
			// BlockParts and both coin prefabs get a Rigidbody2D but no collider, unlike the Body
			// pieces; CharacterCoin and CharacterCoinBig share the CharacterCoin component and
			// differ only by object name.
			P["Prefabs/game/BlockParts"] = () => { var o = new GameObject("BlockParts", typeof(Renderer), typeof(BlockParts)); o.AddComponent<Rigidbody2D>(); return o; };
			P["Prefabs/game/CharacterCoin"] = () => { var o = new GameObject("CharacterCoin", typeof(SpriteRenderer), typeof(CharacterCoin)); o.AddComponent<Rigidbody2D>(); return o; };
			P["Prefabs/game/CharacterCoinBig"] = () => { var o = new GameObject("CharacterCoinBig", typeof(SpriteRenderer), typeof(CharacterCoin)); o.AddComponent<Rigidbody2D>(); return o; };
			P["Prefabs/game/CharacterSubFukidashi"] = () => new GameObject("CharacterSubFukidashi", typeof(SpriteRenderer));
			P["Prefabs/game/Effect"] = () =>
			{
				var o = new GameObject("Effect", typeof(SpriteRenderer), typeof(Effect));
				// Effect gets two sprites, "Game/comboBack0" and "Game/comboBack1".
				o.GetComponent<Effect>().comboBackSprite_ = Sprites("Game/comboBack", 2);
				return o;
			};
			P["Prefabs/game/Enemy"] = () =>
			{
				var o = Body("Enemy", 0.3f, 0.2f, true, typeof(Enemy));
				// The enemy gets four sprites, "Game/enemy0" to "Game/enemy3", on a kinematic body
				// 0.3 wide and 0.2 tall.
				o.GetComponent<Enemy>().enemySprite_ = Sprites("Game/enemy", 4);
				return o;
			};
			// Item and ItemBig both carry Item2 and differ only by object name.
			P["Prefabs/game/Item"] = () => new GameObject("Item", typeof(SpriteRenderer), typeof(Item2));
			P["Prefabs/game/ItemBig"] = () => new GameObject("ItemBig", typeof(SpriteRenderer), typeof(Item2));
			P["Prefabs/game/StageParts"] = () => new GameObject("StageParts", typeof(SpriteRenderer), typeof(StageParts));
			// Both side walls are 0.1 wide, 4.8 tall and kinematic, and share WallYoko; only the
			// name tells left from right.
			P["Prefabs/game/wall_yokoL"] = () => Body("wall_yokoL", 0.1f, 4.8f, true, typeof(WallYoko));
			P["Prefabs/game/wall_yokoR"] = () => Body("wall_yokoR", 0.1f, 4.8f, true, typeof(WallYoko));
		}

		// The play stage: moveScene(1).
		static void GameScene()
		{
			// MainCamera has already added CameraManager, so here GameCamera comes after it,
			// unlike the extra components that MainCamera itself adds before CameraManager.
			GameObject cam = MainCamera();
			cam.AddComponent<GameCamera>().RECOVER_VALUE = 0.01f;

			// GameManager holds direct references to the start, clear and over objects and to
			// back_sky; the other objects below keep no reference and are only given their names.
			var gm = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
			gm.obj_GameStart_ = new GameObject("GameStart");
			foreach (string n in new[] { "GameStart_number1", "GameStart_number2", "GameStart_season" })
				Obj(n, gm.obj_GameStart_, typeof(SpriteRenderer));
			// GameStartLogo, GameClear and GameOver all start with their renderers switched off.
			new GameObject("GameStartLogo", typeof(SpriteRenderer)).renderer.enabled = false;
			gm.obj_GameClear_ = new GameObject("GameClear", typeof(SpriteRenderer));
			gm.obj_GameClear_.renderer.enabled = false;
			gm.obj_GameOver_ = new GameObject("GameOver", typeof(SpriteRenderer));
			gm.obj_GameOver_.renderer.enabled = false;
			foreach (string n in new[] { "Particle_Rain", "Particle_Snow", "Particle_Sakura", "Particle_Maple" })
				new GameObject(n, typeof(ParticleSystem));
			gm.obj_backSky_ = new GameObject("back_sky", typeof(SpriteRenderer));

			GameObject form = new GameObject("GameForm", typeof(GameForm2));
			new GameObject("CharacterManager", typeof(CharacterManager));
			// BlockManager gets one sprite per block type, "Game/block0" up to Block.TYPE_MAX
			// minus one.
			new GameObject("BlockManager", typeof(BlockManager)).GetComponent<BlockManager>().blockSprite_ = Sprites("Game/block", Block.TYPE_MAX);
			var im = new GameObject("ItemManager", typeof(ItemManager)).GetComponent<ItemManager>();
			im.coinSprite_ = Sprites("Game/coin", 8);
			im.onigiriSprite_ = Sprites("Game/onigiri", 2);
			new GameObject("EnemyManager", typeof(EnemyManager));
			var spm = new GameObject("StagePartsManager", typeof(StagePartsManager)).GetComponent<StagePartsManager>();
			// The three route-line tables get two entries each, all zero, since nothing here
			// assigns their values.
			spm.ROUTELINE_SHAKERATE = new int[2];
			spm.ROUTELINE_LEN_DIFFICULT_MIN = new float[2];
			spm.ROUTELINE_LEN_DIFFICULT_MAX = new float[2];
			new GameObject("Stage");
			new GameObject("Else");
			new GameObject("Princess", typeof(SpriteRenderer), typeof(CharacterSub), typeof(CharacterPrinces));
			foreach (string n in new[] { "back_sky2", "back_sky3", "wall_ground3" })
				new GameObject(n, typeof(SpriteRenderer));
			// The ground the cats stand on at the start (their feet at 1.128) while the round waits.
			GameObject ground = new GameObject("wall_ground2", typeof(SpriteRenderer));
			// The box is 3.2 wide and 1 tall, centred at y 0.628, so its top edge is at 0.628 +
			// 0.5 = 1.128.
			ground.AddComponent<BoxCollider2D>().size = new Vector2(3.2f, 1f);
			ground.transform.position = new Vector3(0, 0.628f, 0);
			new GameObject("back_view02", typeof(SpriteRenderer), typeof(Background));

			var ui = new GameObject("UI", typeof(UI)).GetComponent<UI>();
			// Two button sprites, "Game/button0" and "Game/button1".
			ui.sprite_button_ = Sprites("Game/button", 2);
			GameObject top = new GameObject("TopBar", typeof(SpriteRenderer));
			foreach (string n in new[] { "FishGauge_left", "FishGauge_left2", "FishGauge_meter", "FishGauge_right", "OnigiriMeter", "OnigiriMeterPull", "aura_onigiri",
				"BillMeter2_btm", "BillMeter2_top", "BillMeter2_back", "BillMeter2_meter", "BillMeter2_neko", "Life_mark", "Life_number", "Life_number2" })
				new GameObject(n, typeof(SpriteRenderer));
			// These four buttons get a renderer and a box but no SpriteButton, unlike Pause and
			// Cathand, which are made by Button.
			foreach (string n in new[] { "Button_Retry", "Button_Result", "Button_02", "Button_03" })
				new GameObject(n, typeof(SpriteRenderer), typeof(BoxCollider2D));
			// The pause button calls UI.pushPauseBotton through its SpriteButton, as set in the inspector.
			GameObject pause = Button("Pause");
			pause.transform.localScale = new Vector3(0.3f, 0.3f, 1);
			pause.GetComponent<SpriteButton>().ExeObject = ui.gameObject;
			pause.GetComponent<SpriteButton>().ExeMethodName = "pushPauseBotton";
			// The cat button opens the cat selection through GameForm2.
			GameObject hand = Button("Cathand");
			hand.transform.localScale = new Vector3(0.3f, 0.3f, 1);
			// Cathand's SpriteButton targets the GameForm object created above, so form must exist
			// before this line.
			hand.GetComponent<SpriteButton>().ExeObject = form;
			hand.GetComponent<SpriteButton>().ExeMethodName = "pushCathand";
		}

		/// <summary>
		/// Registers the game prefabs and the four game scenes, then wraps the Title builder; it
		/// must run after Title is registered, as CatJumpMenus does by calling MenuScene("Title",
		/// ...) first.
		/// </summary>
		static void CatJumpGameScenes()
		{
			CatJumpGamePrefabs();
			EngineHost.Scenes["GameMain"] = GameScene;
			EngineHost.Scenes["Result"] = () => { MainCamera(); new GameObject("ResultForm", typeof(ResultForm)); };
			EngineHost.Scenes["Ending"] = () => { MainCamera(); new GameObject("EndingForm", typeof(EndingForm)); };
			EngineHost.Scenes["Debug"] = () => { MainCamera(); new GameObject("DebugForm", typeof(DebugForm)); };
			// The title's two shown debug buttons, stage select and the debug menu (hidden unless
			// Config.DEBUG_CMD; button_03 would sit on button_04); the title places them.
			Action title = EngineHost.Scenes["Title"];
			EngineHost.Scenes["Title"] = () =>
			{
				title();
				// Each of the two debug buttons gets a 0.2 by 0.2 box; button_03 is not created.
				foreach (string n in new[] { "button_00", "button_04" })
					new GameObject(n, typeof(SpriteRenderer), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
			};
		}
	}
}
