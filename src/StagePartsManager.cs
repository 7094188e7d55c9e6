/*
 * Builds a vertically scrolling stage out of stacked parts, each ONEPARTS_HEIGHT tall, and fills
 * each new part with blocks, items and enemies placed along a randomly walked route. getInstance
 * runs init, which allocates the lists. setStageData then loads sprites and tuning values, sizes
 * the sky and builds part 0. After that, while the game is in STATE_MAIN, Update keeps the parts
 * around the camera in place and deletes those far below. Route points and guide points live in
 * lists that outlive each part, so every new part continues the walk from the last point of the
 * one before. Positions move between world space and an integer grid of ADDRESS_H cells, which the
 * block, item and enemy managers also use.
 */
using UnityEngine;
using System.Collections.Generic; //リストを使用するため
using UnityEngine.UI;

public class StagePartsManager : MonoBehaviour {
	/// <summary>
	/// Height of one part in world units; a part numbered n is placed at y = n × ONEPARTS_HEIGHT.
	/// </summary>
	public const float ONEPARTS_HEIGHT = 4.8f;
	/// <summary>
	/// Size of one grid cell in world units, used on both axes by getAddress and getWorldPos.
	/// </summary>
	public const float ADDRESS_H = 0.24f;
	/// <summary>
	/// Grid rows per part, about ONEPARTS_HEIGHT / ADDRESS_H = 4.8 / 0.24 = 20; dividing a row by
	/// it gives a part number, e.g. row 45 → 2.25 → part 2.
	/// </summary>
	public const float PARTS_ADDRESS_H = 20.000002f;

	/// <summary>
	/// Goal height in world units, written at the end of setStageData and used by getHeightRate as
	/// the top of its 0–100 range.
	/// </summary>
	public static float GOAY_PY = 0f;
	public static float GROUND_PY = 1.292367f;

	/// <summary>
	/// Sprites loaded from STAGE_FILENAME in the same order; the list is rebuilt on each init.
	/// </summary>
	static public List<Sprite> SpriteList_;

	[HeaderAttribute ("・編集する場合はここをチェックしてください。チェックを外した場合はステージデータから読み込みます")]
	public bool LOCAL_DEVELOP = false;
	[HeaderAttribute ("・インスペクターで設定した値を使用します")]
	public bool USE_INSPECTOR_DATA = false;
	[HeaderAttribute ("・インスペクターの値を使用しない場合に、指定したデータＩＤから読み込みます")]
	public int LOAD_DATAID = 0;

	public static string[] STAGE_FILENAME = new string[]{"Stage/StageParts00","Stage/Okujou"};
	[HeaderAttribute ("・スクロールスピードです")]
	public float SCROLL_SPEED;

	[HeaderAttribute ("・ｽﾃｰｼﾞ内の裏の背景画像の枚数です。多いほど長いｽﾃｰｼﾞになります。")]
	public int BILL_NUM;

	[HeaderAttribute ("・裏豆を画面に表示します")]
	public bool ROUTELINE_DISP = false;
	[HeaderAttribute ("・裏豆に沿ってオブジェクトを作成するラインを２つにするかどうか")]
	public bool ROUTELINE_2LINE = false;
	[HeaderAttribute ("・２ラインにした場合に、片方を反対方向を進むようにします（ROUTELINE_2LINEのチェックが必要）")]
	public bool ROUTELINE_2LINE_GOAL_OPPOSITE = false;
	[HeaderAttribute ("・２ラインにした場合に、片方をランダム方向に進むようにします（ROUTELINE_2LINEのチェックが必要）")]
	public bool ROUTELINE_2LINE_GOAL_RANDOM = false;
	[HeaderAttribute ("・裏豆を左、真ん中、右の３方向からﾗﾝﾀﾞﾑで設定するようにします。")]
	public bool ROUTELINE_3MAME_RANDOM = false;
	[HeaderAttribute ("・裏豆の縦の間隔(float)")]
	public float ROUTELINE_GUIDE_H;
	[HeaderAttribute ("・裏豆の方向を無視してルートポイントを作成する確率です")]
	public int ROUTELINE_GUIDE_RANDOM = 0;
	[HeaderAttribute ("・裏豆方向にルートポイントを作成する際の方向のぶれ")]
	public int[] ROUTELINE_SHAKERATE;
	[HeaderAttribute ("・裏豆に沿ってポイントを作る際の距離。地上")]
	public float[] ROUTELINE_LEN_DIFFICULT_MIN;
	[HeaderAttribute ("・裏豆に沿ってポイントを作る際の距離。屋上")]
	public float[] ROUTELINE_LEN_DIFFICULT_MAX;
	[HeaderAttribute ("・アイテムの発生確率：ポイント上(int)")]
	public int ROUTELINE_ITEMRATE_TOP;
	[HeaderAttribute ("・アイテムの発生確率：ポイントとポイントの間(int)")]
	public int ROUTELINE_ITEMRATE_BETWEEN;
	[HeaderAttribute ("・ポイント間で、ベジェ曲線でコインを作成する確率(int)")]
	public int ROUTELINE_ITEMRATE_BEZICOIN;

	[SpaceAttribute (10.0f)]
	[HeaderAttribute ("・魚(Element0)とコイン(Element1)の比率")]
	public int[] ROUTELINE_ITEM_RATE = new int[]{55,45};//0:魚idｱｲﾃﾑが出る確率(int),1:coinidｱｲﾃﾑが出る確率(int)

	[HeaderAttribute ("・敵の発生確率：ポイント上(int)")]
	public int ROUTELINE_ENEMYRATE_TOP;
	[HeaderAttribute ("・敵の発生確率：ポイントとポイントの間(int)")]
	public int ROUTELINE_ENEMYRATE_BETWEEN;
	[HeaderAttribute ("・ブラックホールでブロックを消したところに敵を出現させる確率(int)")]
	public int ROUTELINE_ENEMYRATE_BLACKHOLE = 0;
	[HeaderAttribute ("・ブラックホールの割合範囲（裏豆と次の裏豆の間を0.0～1.0としてしています）。この中ではブロックは生成されません。")]
	public float BLACKHOLE_LINE_H = 0.0f;

	[HeaderAttribute ("・地上のブロックの種類の割合（地上～屋上で数値を補完します）")]
	public int[] blockTypeAryMin = new int[]{110,10,10,10,10,0};
	[HeaderAttribute ("・地上のブロックの種類の割合（地上～屋上で数値を補完します）")]
	public int[] blockTypeAryMax = new int[]{110,10,10,10,10,0};
	[HeaderAttribute ("・地上の足場の数の割合（地上～屋上で数値を補完します）")]
	public int[] blockNumMin = new int[]{/*(0)*/0,0,100,0,0,0,0,0,0,0};
	[HeaderAttribute ("・屋上の足場の数の割合（地上～屋上で数値を補完します）")]
	public int[] blockNumMax = new int[]{/*(0)*/0,0,100,0,0,0,0,0,0,0};

	//■PUBLIC
	[HideInInspector]
	public AppData2 apdat_;
	[HideInInspector]
	public List<StageParts> stagePartsList_;
	[HideInInspector]
	public GameObject rootStage_;
	[HideInInspector]
	public Sprite billSprite_F1_;
	[HideInInspector]
	public Sprite billSprite_Top_;
	[HideInInspector]
	public Sprite[] billSprite_Center_;
	[HideInInspector]
	public Sprite billSprite_Ground_;
	[HideInInspector]
	public Sprite billSprite_Bill_;
	[HideInInspector]
	public Sprite billSprite_Sky_;

	//コイン設置ポジション
	List<Vector3> routePosList1;
	/// <summary>
	/// routePosList1 and routePosList2 hold every route point of the first and second line in
	/// creation order; the last entry is where the next part's walk starts.
	/// </summary>
	List<Vector3> routePosList2;
	List<GameObject> routePosRenderList1;//表示用list
	List<GameObject> routePosRenderList2;//表示用list
	/// <summary>
	/// Guide points in ascending y; createObj keeps this list filled to two part heights above the
	/// newest part's base, so createRoutePos can aim at a guide above its current point.
	/// </summary>
	List<Vector3> routeGuideLinePosList;
	List<GameObject> routeGuideLinePosRenderList;//表示用list

	/// ===============PRIVATE
	static StagePartsManager instance_;
	int[] pri_address = new int[2];

	//singleton
	public static StagePartsManager getInstance() {
		// Binds lazily to the component on the scene object named StagePartsManager and runs init
		// once; later calls return the same instance.
		if (instance_ ==null) {
			instance_ = (StagePartsManager)GameObject.Find ("StagePartsManager").GetComponent ("StagePartsManager");
			instance_.init();
		}
		return instance_;
	}

	/// <summary>
	/// 初期化。最初に走る。
	/// </summary>
	public void init() {
		// init must run before Update, delete or setStageData, because those read the lists
		// allocated here; getInstance calls it.
		apdat_ = AppData2.getInstance ();
		stagePartsList_ = new List<StageParts> ();
		rootStage_ = GameObject.Find ("Stage");

		routePosList1 = new List<Vector3>();
		routePosList2 = new List<Vector3>();
		routePosRenderList1 = new List<GameObject>();//表示用list
		routePosRenderList2 = new List<GameObject>();//表示用list
		routeGuideLinePosList = new List<Vector3>();
		routeGuideLinePosRenderList = new List<GameObject>();//表示用list

			//ｽﾌﾟﾗｲﾄ番号設定用のRepeatリスト
			SpriteList_ = new List<Sprite>();
			//ブロックスプライトのリスト
			for (int i = 0; i < STAGE_FILENAME.GetLength (0); i++) {
				// Resources.Load looks up each path under a Resources folder; the list index
				// matches the STAGE_FILENAME index.
				Sprite sprite = Resources.Load<Sprite> (STAGE_FILENAME [i]);// ブロックのスプライト
				SpriteList_.Add(sprite);
			}

		//アイテムの確率を設定する
		Item2.TYPE_RAND_APPEAR [0] = UtilGame.clampMin(ROUTELINE_ITEM_RATE[1]/5, 0);//JAM_0,
		// Entries 0 and 2 come from ROUTELINE_ITEM_RATE[1] and entries 1 and 3 from [0]. Entries 0
		// and 1 get a fifth of the value by integer division, so a rate of 4 gives 0; each result
		// passes through clampMin with 0.
		Item2.TYPE_RAND_APPEAR [1] = UtilGame.clampMin(ROUTELINE_ITEM_RATE[0]/5, 0);//JAM_1,
		Item2.TYPE_RAND_APPEAR [2] = UtilGame.clampMin(ROUTELINE_ITEM_RATE[1], 0);//COIN_0,
		Item2.TYPE_RAND_APPEAR [3] = UtilGame.clampMin(ROUTELINE_ITEM_RATE[0], 0);//COIN_1,
	}

	/// <summary>
	/// Destroys the part objects and the debug marker and line objects in reverse order and empties
	/// their lists; routePosList1, routePosList2 and routeGuideLinePosList keep their points.
	/// </summary>
	public void delete() {

		//ステージパーツを削除する
		if (stagePartsList_ != null && stagePartsList_.Count > 0) {
			for (int i = stagePartsList_.Count - 1; i >= 0; i--) {
				GameObject.Destroy (stagePartsList_ [i].gameObject);
			}
			stagePartsList_.Clear ();
		}
		//アイテム設置に使用したオブジェクトを削除する
		if (routePosRenderList1 != null && routePosRenderList1.Count > 0) {
			for (int i = routePosRenderList1.Count - 1; i >= 0; i--) {
				GameObject.Destroy (routePosRenderList1 [i]);
			}
			routePosRenderList1.Clear ();
		}

		//アイテム設置に使用したオブジェクトを削除する
		if (routePosRenderList2 != null && routePosRenderList2.Count > 0) {
			for (int i = routePosRenderList2.Count - 1; i >= 0; i--) {
				GameObject.Destroy (routePosRenderList2 [i]);
			}
			routePosRenderList2.Clear ();
		}

		//アイテム設置に使用したオブジェクトを削除する
		if (routeGuideLinePosRenderList != null && routeGuideLinePosRenderList.Count > 0) {
			for (int i = routeGuideLinePosRenderList.Count - 1; i >= 0; i--) {
				GameObject.Destroy (routeGuideLinePosRenderList [i]);
			}
			routeGuideLinePosRenderList.Clear ();
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Only refreshes apdat_; the lists are set up by init through getInstance.
		apdat_ = AppData2.getInstance ();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {

		//キャラクターはじめのﾁｪｯｸをおこなうかどうか
		GameManager gm = GameManager.getInstance ();
		// Set every frame, whatever the game state.
		gm.chCharacterJamp2 = true;
		// Parts are created and deleted only in STATE_MAIN; the marker visibility below is synced
		// in every state.
		if (gm.state_ == GameManager.STATE_MAIN) {
			//オブジェクト作成チェック
			chCreateStageParts();
			//オブジェクト削除チェック
			chDeleteStageParts();
			//当たり判定する
			collision();
		}
		// Each debug line and guide marker follows ROUTELINE_DISP every frame, so toggling the
		// flag in the inspector shows or hides them at once.
		for (int i = 0; i < routePosRenderList1.Count; i++) {
			routePosRenderList1 [i].GetComponent<LineRenderer>().renderer.enabled = ROUTELINE_DISP;
		}

		for (int i = 0; i < routePosRenderList2.Count; i++) {
			routePosRenderList2 [i].GetComponent<LineRenderer>().renderer.enabled = ROUTELINE_DISP;
		}

		for (int i = 0; i < routeGuideLinePosRenderList.Count; i++) {
			routeGuideLinePosRenderList [i].GetComponent<SpriteRenderer>().renderer.enabled = ROUTELINE_DISP;
		}
	}

	/// ======================================================
	/// new method
	/// ======================================================
	public static int[] getAddress(Vector3 worldPos) {
		int[] address = new int[2];
		// Maps a world position to grid cells whose origin is at (-6.4, -0.5); the int cast
		// truncates toward zero. Example: (0, 1.0) → x (0+6.4)/0.24 = 26.67 → 26, y (1.0+0.5)/0.24
		// = 6.25 → 6.
		address [0] = (int)((worldPos.x + 6.4f)/ADDRESS_H);//6.4f = width/2
		address [1] = (int)((worldPos.y + 0.5f) / ADDRESS_H);//0.5f ブロックの高さの半分だけ下げる
		return address;
	}

	public static Vector3 getWorldPos(int[] address) {
		return getWorldPos (address [0], address [1]);
	}

	public static Vector3 getWorldPos(int addressX, int addressY) {
		Vector3 pos = new Vector3 ();
		// Inverse of getAddress, giving the cell's lower-left corner: (26, 6) → x -6.4 + 6.24 =
		// -0.16, y -0.5 + 1.44 = 0.94. A round trip therefore snaps a point down onto the grid.
		pos.x = -6.4f + (addressX * ADDRESS_H);//6.4f = width/2
		pos.y = -0.5f + (addressY * ADDRESS_H);//0.5f ブロックの高さの半分だけ下げる
		pos.z = 0;
		return pos;
	}

	/// <summary>
	/// 現在キャラクターがいるｽﾃｰｼﾞﾊﾟｰﾂ番号を返します。
	/// </summary>
	/// <returns>The now stage parts number.</returns>
	public int getNowStagePartsNumber() {
		// Uses the main camera's position, so the result follows what is on screen.
		int[] pos = getAddress (Camera.main.transform.position);
		return (int)(pos[1]/StagePartsManager.PARTS_ADDRESS_H);
	}

	/// <summary>
	/// 今いるｽﾃｰｼﾞパーツナンバーを返す
	/// </summary>
	/// <returns>The stage parts number.</returns>
	/// <param name="address">Address.</param>
	public int getStagePartsNumber(int[] address) {
		// Same division as getNowStagePartsNumber, applied to a row that is already in grid form.
		return (int)(address[1]/StagePartsManager.PARTS_ADDRESS_H);
	}

	/// <summary>
	/// 今いるｽﾃｰｼﾞパーツナンバーを返す
	/// </summary>
	/// <returns>The stage parts number.</returns>
	/// <param name="pos">Position.</param>
	public int getStagePartsNumber(Vector3 pos) {
		// Converts the world position to a row first, then divides by the rows per part.
		int[] address = getAddress (pos);
		return (int)(address[1]/StagePartsManager.PARTS_ADDRESS_H);
	}

	/// <summary>
	/// ｽﾃｰｼﾞﾊﾟｰﾂ番号からワールド座標を取得
	/// </summary>
	/// <returns>The world position from stage parts number.</returns>
	/// <param name="stagePartsNumber">Stage parts number.</param>
	public Vector3 getWorldPosFromStagePartsNumber(int stagePartsNumber) {
		// Example n = 2: 20.000002 × 2 = 40.000004 → row 40. getWorldPos gives y = -0.5 + 9.6 =
		// 9.1, and the next line adds 0.5 back to reach 9.6 = 2 × ONEPARTS_HEIGHT, the same y the
		// part object is placed at. x is the left edge, -6.4.
		int addressY = (int)(StagePartsManager.PARTS_ADDRESS_H * stagePartsNumber);
		Vector3 worldPos = getWorldPos(new int[]{0,addressY});
		worldPos = new Vector3(worldPos.x,worldPos.y + 0.5f,worldPos.z);//0.5f ブロックの高さの半分を戻す
		return worldPos;
	}

	/// <summary>
	/// ｽﾃｰｼﾞﾊﾟｰﾂ作成ﾁｪｯｸ
	/// </summary>
	public void chCreateStageParts() {

		// Checks the part below the camera's part, that part and the one above it (offsets -1, 0,
		// +1). Negative numbers are skipped, so at part 0 only parts 0 and 1 are requested.
		for (int i = 0; i < 3; i++) {
			int createStagePartsNumber = getNowStagePartsNumber() + (i - 1);
			if (createStagePartsNumber < 0) {
				continue;
			}

			bool isExist = false;

			//作成しようとしているステージｉｄが既に存在しているなら
			for (int j = 0; j < stagePartsList_.Count; j++) {
				StageParts sp = stagePartsList_ [j];
				if (createStagePartsNumber == sp.stagePartsNumber_) {
					isExist = true;
					break;
				}
			}
			// createStageParts repeats this existence check and also refuses numbers above
			// BILL_NUM.
			if (isExist == false) {
				createStageParts (createStagePartsNumber);
			}
		}
	}

	/// <summary>
	/// ｽﾃｰｼﾞﾊﾟｰﾂ作成
	/// </summary>
	/// <param name="createStagePartsNumber">Create stage parts number.</param>
	public StageParts createStageParts(int createStagePartsNumber) {
		GameManager gm = GameManager.getInstance ();
		// Valid numbers are 0 to BILL_NUM, so a stage has BILL_NUM + 1 parts; with BILL_NUM 5, a
		// request for part 6 returns null.
		if((createStagePartsNumber+1) > StagePartsManager.getInstance().BILL_NUM+1) {
			return null;
		}
		bool isExist = false;

		//作成しようとしているステージｉｄが既に存在しているなら
		for (int j = 0; j < stagePartsList_.Count; j++) {
			StageParts sp = stagePartsList_ [j];
			if (createStagePartsNumber == sp.stagePartsNumber_) {
				isExist = true;break;
			}
		}

		if (isExist == true) {
			return null;
		}
		// The last valid part (number == BILL_NUM) is the roof. Part 0 still gets the ground-floor
		// sprite below even when BILL_NUM is 0, because its branch is tested first.
		bool isTop = ((createStagePartsNumber + 1) == StagePartsManager.getInstance().BILL_NUM + 1);//一番上のブロックかどうか
		
		//存在していないなら作成
		StageParts sp2 = StageParts._Instantiate();
		sp2.stagePartsNumber_ = createStagePartsNumber;//StagePartsクラスの変数(StagePartsナンバー)を設定

		//ポジション設定
		sp2.transform.position = new Vector3 (0, createStagePartsNumber * StagePartsManager.ONEPARTS_HEIGHT, sp2.transform.position.z);
		//ブロックの幅
		sp2.gameWidth_ = 3.2f;
		//ステージパーツリストに作ったステージパーツを追加
		stagePartsList_.Add (sp2);
		// Parented under the Stage object found in init.
		sp2.gameObject.transform.parent = rootStage_.gameObject.transform;
		
		//オブジェクトを生成
		createObj (createStagePartsNumber);
		
		float goalY = GameManager.getInstance().getGoalPy();//コインを生成不能な距離
		// Runs after every part creation and removes any item, block or enemy at or above goalY -
		// 0.3, so nothing spawned past the goal survives.
		deleteObjMorePos(goalY-0.3f);//キャラクターが初期状態の時に、コインがキャラクターにめり込むからマイナス0.3している
		
		// Sprite choice: part 0 gets the ground floor; the roof part also moves the Princess and
		// back_sky2 relative to the goal height; every other part gets a random centre sprite,
		// where Random.Range with ints excludes the upper bound.
		if (createStagePartsNumber == 0) {
			sp2.gameObject.GetComponent<SpriteRenderer>().sprite = billSprite_F1_;
		} else if (isTop) {
			sp2.gameObject.GetComponent<SpriteRenderer>().sprite = billSprite_Top_;
			GameObject gobj = GameObject.Find ("Princess");
			gobj.transform.position = new Vector3 (0.5f, GameManager.getInstance().getGoalPy() - 0.032f, gobj.transform.position.z);
			CharacterPrinces cp = (CharacterPrinces)gobj.GetComponent("CharacterPrinces");
			cp.setInitPos(gobj.transform.position);

			GameObject backSkyGobj = GameObject.Find ("back_sky2");
			float goalPy = GameManager.getInstance ().getGoalPy () + 2;
			backSkyGobj.transform.position = new Vector3 (0.0f, goalPy, backSkyGobj.transform.position.z);//背景空画像が頂上に近づくと出てくる画像
		} else {
			sp2.gameObject.GetComponent<SpriteRenderer>().sprite = billSprite_Center_[Random.Range(0,billSprite_Center_.GetLength(0))];// 床にあたるブロックを設定
		}
		// Called on every successful creation, including part 0 from setStageData.
		gm.changeWeather ();//天候を変更
		return sp2;
	}

	/// <summary>
	/// 現在キャラがいるステージパーツを返す
	/// </summary>
	/// <returns>The now stage parts.</returns>
	public StageParts getNowStageParts() {
		// Returns null when the camera's part has not been created yet or has already been
		// deleted.
		int nowStagePartsNumber = getNowStagePartsNumber();
		for (int i = 0; i < stagePartsList_.Count; i++) {
			StageParts sp = stagePartsList_ [i];
			if (nowStagePartsNumber == sp.stagePartsNumber_) {
				return sp;
			}
		}
		return null;
	}

	/// <returns>The stage parts.</returns>
	/// <param name="stageNumber">Stage number.</param>
	public StageParts getStageParts(int stageNumber) {
		// Linear search; returns null if no part has that number.
		for (int i = 0; i < stagePartsList_.Count; i++) {
			StageParts sp = stagePartsList_ [i];
			if (stageNumber == sp.stagePartsNumber_) {
				return sp;
			}
		}
		return null;
	}

	/// <summary>
	/// ステージパーツ削除
	/// </summary>
	/// <param name="stageParts">Stage parts.</param>
	public void deleteStageParts(StageParts stageParts) {

		//アイテムがらみのオブジェクトを削除
		List<Item2> items = ItemManager.getInstance ().itemList_;
		// Removes every item, block and enemy whose part number is at or below this part's number,
		// not only those inside it, then removes the part itself. Backward loops keep indices
		// valid if delete() takes the entry out of the list being walked.
		for(int i=items.Count-1;i>=0;i--){
			Item2 item = items[i];
			if(getStagePartsNumber(item.transform.position) <= stageParts.stagePartsNumber_) {
				item.delete();
			}
		}

		//blockを削除
		List<Block> blocks = BlockManager.getInstance ().blockList_;
		for(int i=blocks.Count-1;i>=0;i--){
			Block block = blocks[i];
			if(getStagePartsNumber(block.transform.position) <= stageParts.stagePartsNumber_) {
				block.delete();
			}
		}

		//敵を削除
		List<Enemy> enemys = EnemyManager.getInstance().enemyList_;
		for(int i=enemys.Count-1;i>=0;i--){
			Enemy enemy = enemys[i];
			if(getStagePartsNumber(enemy.transform.position) <= stageParts.stagePartsNumber_) {
				enemy.delete();
			}
		}

		stageParts.delete();
	}

	/// <summary>
	/// 指定したｱﾄﾞﾚｽの番号より小さい数値のあるﾌﾞﾛｯｸを削除
	/// </summary>
	/// <param name="addressY">Address y.</param>
	public void deleteBlockBelowAddress(int addressY) {
		
		//blockを削除
		List<Block> blocks = BlockManager.getInstance().blockList_;
		for(int i=blocks.Count-1;i>=0;i--){
			Block block = blocks[i];
			// Inclusive, so a block on row addressY is removed too; compares the stored grid row,
			// not the transform.
			if(block.address_[1] <= addressY) {
				block.delete();
			}
		}
	}

	/// <param name="addressY">Address y.</param>
	public void deleteEnemyBelowAddress(int addressY) {
		
		//敵を削除
		List<Enemy> enemys = EnemyManager.getInstance().enemyList_;
		for(int i=enemys.Count-1;i>=0;i--){
			Enemy enemy = enemys[i];
			// Inclusive on the stored grid row, like deleteBlockBelowAddress.
			if(enemy.address_[1] <= addressY) {
				enemy.delete();
			}
		}
	}

	/// <summary>
	/// 指定したｱﾄﾞﾚｽの番号より小さい数値のあるItemを削除
	/// </summary>
	/// <param name="addressY">Address y.</param>
	public void deleteItemBelowAddress(int addressY) {

		//アイテムがらみのオブジェクトを削除
		List<Item2> items = ItemManager.getInstance ().itemList_;
		for(int i=items.Count-1;i>=0;i--){
			Item2 item = items[i];
			// Inclusive on the stored grid row, like deleteBlockBelowAddress.
			if(item.address_[1] <= addressY) {
				item.delete();
			}
		}
	}

	/// <param name="worldPosY">World position y.</param>
	public void deleteObjMorePos(float worldPosY) {

		//アイテムがらみのオブジェクトを削除
		List<Item2> items = ItemManager.getInstance ().itemList_;
		for (int i = items.Count - 1; i >= 0; i--) {
			Item2 item = items [i];
			// Inclusive on world y; createStageParts uses this to clear everything near and above
			// the goal.
			if (item.transform.position.y >= worldPosY) {
				item.delete ();
			}
		}
		
		//blockを削除
		List<Block> blocks = BlockManager.getInstance ().blockList_;
		for (int i = blocks.Count - 1; i >= 0; i--) {
			Block block = blocks [i];
			if (block.transform.position.y >= worldPosY) {
				block.delete ();
			}
		}
		
		//敵を削除
		List<Enemy> enemys = EnemyManager.getInstance ().enemyList_;
		for (int i = enemys.Count - 1; i >= 0; i--) {
			Enemy enemy = enemys [i];
			if (enemy.transform.position.y >= worldPosY) {
				enemy.delete ();
			}
		}
	}

	/// <summary>
	/// ステージパーツ(マテリアル)削除確認
	/// </summary>
	public void chDeleteStageParts() {

		//現在パーツ番号から２つ以上前のパーツを消去する
		int createStagePartsNumber = getNowStagePartsNumber()-2;
		
		// Deletes parts whose number is below current - 2; with the camera in part 5, parts 0, 1
		// and 2 go and part 3 stays. Walking backwards keeps the loop valid if a part leaves
		// stagePartsList_ during deleteStageParts.
		for (int j = stagePartsList_.Count-1; j >= 0; j--) {
			StageParts sp = stagePartsList_ [j];
			if (createStagePartsNumber > sp.stagePartsNumber_) {
				deleteStageParts (sp);
			}
		}
	}
	
	/// <summary>
	/// Gets the height rate.
	/// </summary>
	/// <returns>The height rate.</returns>
	/// <param name="posY">Position y.</param>
	public int getHeightRate(float posY) {
		// Passes posY with source range 0 to GOAY_PY and target range 0 to 100 to
		// UtilGame.rateConvert and truncates the result to int. createRoutePos uses it to blend
		// shake and step length between the ground and goal values.
		int rate = (int)UtilGame.rateConvert (posY, 0, StagePartsManager.GOAY_PY, 0, 100);
		return rate;
	}

	/// <summary>
	/// キャラクターとブロックの衝突判定を行う
	/// </summary>
	public void collision() {

	}

	/// <param name="createStagePartsNumber">Create stage parts number.</param>
	private void createObj(int createStagePartsNumber) {
		BlockManager bm = BlockManager.getInstance ();
		//１つﾚｲﾔｰのStagePartsを作る
		Vector3 worldPos = getWorldPosFromStagePartsNumber(createStagePartsNumber);
		
		float basePosY = worldPos.y;
		// Guides are generated up to two part heights above the part's base, while the route walk
		// stops one part height above it, which keeps guides ahead of route points.
		float baseTopPosY = worldPos.y + StagePartsManager.ONEPARTS_HEIGHT*2;
		
		float routePosBaseH = baseTopPosY;//ﾙｰﾄ豆から次のﾙｰﾄ豆までの差を開ける

		if(routeGuideLinePosList.Count>0){
			routePosBaseH = routeGuideLinePosList[routeGuideLinePosList.Count-1].y;//routePos.y
		}
		
		//ﾙｰﾄ豆位置の左右のブレ幅（豆3つで横幅いっぱいになるように設定）
		float heightGuideShakeRate = 1.6f;

		//前に生成されたﾙｰﾄ豆に対してブレさせる
		Vector3 priPos = new Vector3();
		// With no guide yet, the guide walk starts from a fixed y of 1.68. Only the previous
		// guide's y carries forward; each new x is chosen fresh.
		if(routeGuideLinePosList.Count>0){
			priPos = routeGuideLinePosList[routeGuideLinePosList.Count-1];
		}else{
			priPos = new Vector3(0,1.68f,0);
		}

		Vector3 targetRouteGuidePos = new Vector3(priPos.x,priPos.y,priPos.z);
		// Each pass adds ROUTELINE_GUIDE_H to the previous guide's y and stops at the first y
		// above baseTopPosY, so ROUTELINE_GUIDE_H must be positive for the loop to end. For x,
		// ROUTELINE_3MAME_RANDOM picks -1.6, 0 or 1.6 from a 0–99 roll (below 33, below 66,
		// otherwise). Without it, x alternates by list length: an even count gives -1.6 + 2 × 1.6
		// = 1.6 and an odd one gives -1.6.
		while(true){
			Vector3 routeGuidePos = new Vector3();

			if(ROUTELINE_3MAME_RANDOM){
				float guideLinePosXPlus = 0;
				int randValue = (int)(UnityEngine.Random.value*100);
				if(randValue < 33) {
					guideLinePosXPlus = -heightGuideShakeRate;
				}else if(randValue < 66) {
					guideLinePosXPlus = 0;
				}else{
					guideLinePosXPlus = heightGuideShakeRate;
				}
				routeGuidePos = new Vector3(0 + guideLinePosXPlus,targetRouteGuidePos.y + ROUTELINE_GUIDE_H,targetRouteGuidePos.z); 
			}else{
				float guideLinePosXPlus = -heightGuideShakeRate;
				guideLinePosXPlus += 2 * (routeGuideLinePosList.Count%2==0?1:0) * heightGuideShakeRate;
				routeGuidePos = new Vector3(0 + guideLinePosXPlus,targetRouteGuidePos.y + ROUTELINE_GUIDE_H,targetRouteGuidePos.z);
			}
			
			//生成位置が上限を超えたら終了する
			if(routeGuidePos.y > baseTopPosY){
				break;
			}
			
			//リストに設定
			routeGuideLinePosList.Add(routeGuidePos);
			
			//裏豆を生成（デバッグ用） 青色の丸いものが生成される
			if (LOCAL_DEVELOP) {
				// Debug marker, created only when LOCAL_DEVELOP is set; Update then shows or hides
				// it by ROUTELINE_DISP.
				GameObject sd = (GameObject)Instantiate (Resources.Load ("Prefabs/game/Route_guideLinePos"));
				sd.GetComponent<SpriteRenderer> ().renderer.enabled = true;
				sd.transform.position = new Vector3 (routeGuidePos.x, routeGuidePos.y, routeGuidePos.z);
				routeGuideLinePosRenderList.Add (sd);
			}

			//生成された裏豆の位置を次の基準位置として設定
			targetRouteGuidePos = new Vector3(routeGuidePos.x,routeGuidePos.y,routeGuidePos.z);
		}
		
		
		//ルート豆を生成
		createRoutePos (0, createStagePartsNumber,ref routePosList1,ref routePosRenderList1);

		//第二のルート豆を生成（ROUTELINE_2LINE == Trueの時、に生成される）
		if (ROUTELINE_2LINE) {
			// The second line has its own point and render lists, so it walks on from its own last
			// point; routePosIndex 1 lets createRoutePos mirror its target.
			createRoutePos (1, createStagePartsNumber,ref routePosList2,ref routePosRenderList2);
		}
	}


	//色々な方向にルート豆を生成する
	//１つ前のルート豆を参考に位置を決める
	//地上：左右へのブレの大きさを基準とする（ADDRESS_Hの幅を基準にめり込まない距離とする）
	//屋上：上方向への倍率を大きくする

	/// <param name="routePosIndex">Route position index.</param>
	/// <param name="createStagePartsNumber">Create stage parts number.</param>
	public void createRoutePos(int routePosIndex, int createStagePartsNumber,ref List<Vector3> routePosList,ref List<GameObject> routePosRenderList) {

		// For a selected stage with id 4 or below, each rise of the route is capped at 0.75
		// further down.
		bool isTutorial = apdat_.getSelectStageData() != null 
			&& apdat_.getSelectStageData().id_ <= 4;

		BlockManager bm = BlockManager.getInstance ();
		//１つﾚｲﾔｰのStagePartsを作る
		Vector3 worldPos = getWorldPosFromStagePartsNumber(createStagePartsNumber);
		float basePosY = worldPos.y;
		//１つPARTSの高さ
		float baseTopPosY = worldPos.y + StagePartsManager.ONEPARTS_HEIGHT;
		float baseTopPosDelY = baseTopPosY;
		List<Vector3> checkRoutePosList = new List<Vector3>();

		//１つ前に登録したﾙｰﾄ豆を返す ルート豆が1つも生成されていない場合は初期の値を返す
		Vector3 priPos = new Vector3 (0, 0.7056f, 0);

		// Continues from this line's last stored point; the very first walk of a line starts at
		// (0, 1.0079999).
		if (routePosList.Count > 0) {
			priPos = routePosList [routePosList.Count - 1];
			priPos = new Vector3 (priPos.x, priPos.y, priPos.z);
		} else {
			priPos = new Vector3 (0, 1.0079999f, 0);
		}
		
		//ﾙｰﾄ豆を作る
		int kaisuDown = 0;

		//候補となる裏豆ルートを算出
		while(true){
			//新しいﾙｰﾄ豆を作る
			Vector3 routePos = new Vector3();
			int difficult = getDifficult();
			//候補は１０
			int candidateNum = 10;

			// Up to 10 candidate points are tried. The first whose grid column lies within
			// BlockManager.blockBaseAddressX_ is taken.
			for (int i = 0; i < candidateNum; i++) {

				//角度設定
				//裏豆の方向を無視して作成するかどうか
				int sikiti = 0;
				// With a chance of ROUTELINE_GUIDE_RANDOM percent, the angle is an int from 30 to
				// 149 degrees, always pointing upward. The tenth candidate in this branch uses 90
				// degrees, straight up, which keeps the previous x.
				if (UnityEngine.Random.value * 100 < ROUTELINE_GUIDE_RANDOM) {
					int value0to180 = UnityEngine.Random.Range(30,150);
					sikiti = (i == candidateNum-1) ? 90 : value0to180;
				} else {
					//裏豆の方向に向かってルート豆を作成する
					Vector3 toWardGuidePoint = new Vector3 ();
					// Takes the first guide whose y is above priPos.y, which is the nearest one
					// above because guides are stored in ascending y. If none is above, the target
					// stays at the origin.
					for (int j = 0; j < routeGuideLinePosList.Count; j++) {
						Vector3 pos = routeGuideLinePosList [j];
						
						//y座標のみ
						if (pos.y > priPos.y) {
							//現在位置から近い裏豆を採用して終了する
							toWardGuidePoint = new Vector3 (pos.x, pos.y, pos.z);
							break;
						}
					}
					
					//２本目のラインの場合
					if (routePosIndex == 1) {
						// For the second line the target x is mirrored, always with GOAL_OPPOSITE
						// or on a coin flip with GOAL_RANDOM. Guides at ±1.6 swap sides; a guide
						// at 0 stays put.
						if (ROUTELINE_2LINE_GOAL_OPPOSITE) {
							toWardGuidePoint = new Vector3 (-toWardGuidePoint.x, toWardGuidePoint.y, toWardGuidePoint.z);
						} else if (ROUTELINE_2LINE_GOAL_RANDOM && UnityEngine.Random.value<0.5f) {
							toWardGuidePoint = new Vector3 (-toWardGuidePoint.x, toWardGuidePoint.y, toWardGuidePoint.z);
						}
					}

					//角度（度数）
					sikiti = (int)UtilGame.getDegFromVec2Plus (toWardGuidePoint - priPos);

					//ふれ幅
					int basePosDirDec = (int)UtilGame.rateConvert (getHeightRate (priPos.y), 0, 100, ROUTELINE_SHAKERATE[0],ROUTELINE_SHAKERATE[1]);
					sikiti = sikiti + UnityEngine.Random.Range (-basePosDirDec, basePosDirDec);
				}

				float sikitiRad = sikiti * Mathf.Deg2Rad;

				int imax;
				imax = getHeightRate (priPos.y);

				//長さセット　次のﾙｰﾄ豆の距離
				float len0 = UtilGame.rateConvert (imax, 0, 100, ROUTELINE_LEN_DIFFICULT_MIN[0], ROUTELINE_LEN_DIFFICULT_MAX[0]);
				float len1 = UtilGame.rateConvert (imax, 0, 100, ROUTELINE_LEN_DIFFICULT_MIN[1], ROUTELINE_LEN_DIFFICULT_MAX[1]);

				float sikitiTargetLine_len = UnityEngine.Random.Range(len0,len1);
				routePos = new Vector3(priPos.x + sikitiTargetLine_len * Mathf.Cos(sikitiRad), priPos.y + sikitiTargetLine_len * Mathf.Sin(sikitiRad), priPos.z);//座標

				int[] address = getAddress(routePos);

				// Points outside the block columns are rejected, so the blocks placed under them
				// fall inside the allowed columns.
				if(address[0] < BlockManager.blockBaseAddressX_[0] || address[0] > BlockManager.blockBaseAddressX_[1]) {
					continue;
				}

				//チュートリアルの場合、指定ポジションを通ること
				if(isTutorial) {
					// Example: priPos.y 2.0 and routePos.y 2.9 give a rise of 0.9, which is
					// lowered by 0.15 to 2.75; x is unchanged.
					if(routePos.y - priPos.y >= 0.75f) {
						AppData2.Log("StagePartsManager.cs createRoutePos() 位置修正します! routePos.y = " + routePos.y + ", priPos.y = " + priPos.y);
						routePos = new Vector3(routePos.x,routePos.y - (routePos.y-priPos.y-0.75f),routePos.z);
					}
				}

				break;
			}
			
			// The accepted point becomes the next start. It is kept even when it lies above the
			// limit, so the last point of each part sits above this part's top.
			checkRoutePosList.Add (routePos);
			priPos = new Vector3 (routePos.x, routePos.y, routePos.z);
			
			//パーツの上端を超えたら終了
			if (routePos.y > baseTopPosDelY) {
				break;
			}
		}
		
		//ルート豆の下に足場ﾌﾞﾛｯｸを設置する
		for (int j = 0; j < checkRoutePosList.Count; j++) {
			Vector3 pos = checkRoutePosList [j];

			//裏豆と次の裏豆の間のどの位置にあるか（0.0～1.0）
			float guideLineRate = -1.0f;
			// guideLineRate is where the point sits between the guide below it (or y 0) and the
			// first guide above it. It stays -1 when no guide is above the point, and then the gap
			// test below is skipped.
			for (int i = 0; i < routeGuideLinePosList.Count; i++) {
				if (pos.y < routeGuideLinePosList[i].y) {
					guideLineRate = UtilGame.rateConvert (pos.y, (i>0?routeGuideLinePosList[i-1].y:0), routeGuideLinePosList[i].y, 0, 1);
					if (guideLineRate == -1.0f) {
						Debug.Log ("StagePartsManager.cs guideLineRate == -1.0f routePos.y = " + pos.y + ", ch1 = " + (i>0?routeGuideLinePosList[i-1].y:0) + ", ch2 = " + routeGuideLinePosList[i].y);
					}
					break;
				}
			}

			//ブラックホールの範囲内ではブロックを生成しない
			if (guideLineRate != -1 && Mathf.Abs (0.5f - guideLineRate) < BLACKHOLE_LINE_H/2) {
				continue;
			}

			//ルート豆の１つ下の行に足場を設置する
			int[] address = getAddress(pos);
			// Blocks go one row under the point; BlockManager picks their type and count from that
			// row's world y.
			address[1] += -1;
			Vector3 blockPos = getWorldPos(address);
			int blockType = BlockManager.getInstance().getBlockType(blockPos.y);
			int blockNum = BlockManager.getInstance().getBlockBuildNum(blockPos.y);
			int blockAddressY = address[1];
			for (int l = 0; l < blockNum; l++) {
				// Centres the run on the point's column: a count of 3 at column 26 gives 25, 26,
				// 27, and a count of 4 gives 24 to 27 because 4 / 2 = 2.
				int blockAddressX = address[0] - blockNum / 2 + l;
				if (blockAddressX < BlockManager.blockBaseAddressX_[0] || blockAddressX > BlockManager.blockBaseAddressX_[1]) {
					continue;
				}
				//既にブロックがあるなら生成しない
				if (bm.isExistBlockAddress(blockAddressX, blockAddressY)) {
					continue;
				}
				Block block = bm.createBlock(blockType, blockAddressX, blockAddressY);
				// Stores the gap fraction on the block; the value is -1 when no guide was above
				// the point.
				block.test_guideLinePosRate_ = guideLineRate;
			}
		}
		
		//最初のパーツではキャラクターにめり込む足場を削除する
		if (createStagePartsNumber == 0) {
			Character chara = Character.getUserCat();
			//プレイヤを所占める場所を調べる
			chara.address_ = StagePartsManager.getAddress(chara.transform.position);
			List<Block> blocks = BlockManager.getInstance().blockList_;
			for (int i = blocks.Count - 1; i >= 0; i--) {
				Block block = blocks[i];
				bool isHit = Character.chRectHitRect(chara.transform.position, chara.imgW_,chara.imgH_,block.transform.position,block.imgW_,block.imgH_);
				//当たっていたらBlocks削除
				if (isHit) {
					block.delete();
				}else{
					//キャラクターより下にあるブロックも削除する
					if(chara.transform.position.y > block.transform.position.y) {
						block.delete();
					}
				}
			}
		}
		
		//ルート豆をﾘｽﾄに格納する
		for (int j = 0; j < checkRoutePosList.Count; j++) {
			routePosList.Add (checkRoutePosList [j]);
			
			// Debug lines join each point to the one before it, including across parts, because
			// the list keeps earlier points.
			if (routePosList.Count >= 2) {
				Vector3 lineStart = routePosList [routePosList.Count - 1];
				Vector3 lineEnd = routePosList [routePosList.Count - 2];
				
				//確認用
				//ルート豆の間に線を生成する
				if (LOCAL_DEVELOP) {
					var gobj = (GameObject)Instantiate (Resources.Load ("Prefabs/game/Route_line"));
					gobj.GetComponent<LineRenderer>().renderer.enabled = true;
					gobj.GetComponent<LineRenderer>().SetPosition (0, lineStart);//開始点
					gobj.GetComponent<LineRenderer>().SetPosition (1, lineEnd);//終了点
					routePosRenderList.Add (gobj);
				}
			}
		}

		//アイテム設置
		ItemManager im = ItemManager.getInstance();
		for (int j = 0; j < checkRoutePosList.Count; j++) {

			Vector3 pos = checkRoutePosList [j];
			// Each branch draws a fresh random number, so a later branch only gets a chance when
			// the earlier ones fail: TOP 20 and BETWEEN 50 give 20% on the point and 0.8 × 0.5 =
			// 40% between points. On the point the item goes one row above; between points it goes
			// three rows above the midpoint.
			if (UnityEngine.Random.value*100 < ROUTELINE_ITEMRATE_TOP) {
				int[] address = getAddress(pos);
				address[1] += 1;
				im.createItem(Item2.getType(),address[0],address[1],0);
			} else if (UnityEngine.Random.value*100 < ROUTELINE_ITEMRATE_BETWEEN) {
				//最後の１行は生成しない
				if(j == checkRoutePosList.Count-1)continue;
				int[] address = getAddress((checkRoutePosList[j] + checkRoutePosList[j+1])/2.0f);
				address[1] += 3;
				im.createItem(Item2.getType(),address[0],address[1],1);
				//ベジェコインを設置
			} else if (UnityEngine.Random.value*100 < ROUTELINE_ITEMRATE_BEZICOIN) {
				if(j == checkRoutePosList.Count-1)continue;
				//横方向に離れているなら
				if(Mathf.Abs(checkRoutePosList[j].x - checkRoutePosList[j+1].x) > 0.5f){
					Vector3 from = new Vector3(checkRoutePosList[j].x,checkRoutePosList[j].y+0.12f,checkRoutePosList[j].z);
					Vector3 to = new Vector3(checkRoutePosList[j+1].x,checkRoutePosList[j+1].y+0.12f,checkRoutePosList[j+1].z);
					im.createItemBezierCoin(from,to);
				}
			}
		}

		// Set once, after all item spawns of this call.
		im.updateCollisionList_ = true;

		//敵の設置
		EnemyManager ems = EnemyManager.getInstance();
		for (int j = 0; j < checkRoutePosList.Count; j++) {
			Vector3 pos = checkRoutePosList [j];

			bool checkBlackhole = false;

			//裏豆と次の裏豆の間のどの位置にあるか（0.0～1.0）
			float guideLineRate = -1.0f;
			for (int i = 0; i < routeGuideLinePosList.Count; i++) {
				
				if (pos.y < routeGuideLinePosList[i].y) {
					guideLineRate = UtilGame.rateConvert (pos.y, (i>0?routeGuideLinePosList[i-1].y:0), routeGuideLinePosList[i].y, 0, 1);
					break;
				}
			}

			if (guideLineRate != -1 && Mathf.Abs (0.5f - guideLineRate) < BLACKHOLE_LINE_H/2) {
				checkBlackhole = true;
			}


			// An enemy sits on the point by ROUTELINE_ENEMYRATE_TOP, or inside the gap by
			// ROUTELINE_ENEMYRATE_BLACKHOLE; in the gap it drops one row, into the space where
			// blocks were skipped. Failing both, ROUTELINE_ENEMYRATE_BETWEEN places one two rows
			// above the midpoint to the next point.
			if (UnityEngine.Random.value*100 < ROUTELINE_ENEMYRATE_TOP
			    || ( checkBlackhole && UnityEngine.Random.value*100 < ROUTELINE_ENEMYRATE_BLACKHOLE)) {
				int[] address = getAddress(pos);

				//BLACKHOLE領域内であるなら１つ下の行に配置する
				if (checkBlackhole) {
					address[1] += -1;
				}else{
					address[1] += 0;
				}
				ems.createEnemy(Enemy.getEnemyType(pos.y),address[0],address[1]);
			} else if (UnityEngine.Random.value*100 < ROUTELINE_ENEMYRATE_BETWEEN) {
				//最後の１行は生成しない
				if(j == checkRoutePosList.Count-1)continue;
				int[] address = getAddress((pos + checkRoutePosList[j+1])/2.0f);
				address[1] += 2;
				// The enemy type is chosen from the midpoint's y.
				ems.createEnemy(Enemy.getEnemyType((pos + checkRoutePosList[j+1]).y/2),address[0],address[1]);
			}
		}

		//最初の画面に表示されている敵は消す。
		if (createStagePartsNumber == 0) {
			// Removes enemies on row 10 or lower (world y below -0.5 + 11 × 0.24 = 2.14), so none
			// start near the player.
			deleteEnemyBelowAddress(10);
		}

		ems.updateCollisionList_ = true;
	}

	/// <summary>
	/// 難易度を取得する
	/// </summary>
	/// <returns>The difficult.</returns>
	public int getDifficult() {
		int diff = 0;
		
		diff = 0;
		
		return diff;
	}

	/// <summary>
	/// Needs init to have run, because createStageParts(0) at the end uses the lists. Sprites come
	/// from stageBackGroundData_ at stageData.stageBackGroundDataId_, and tuning values come from
	/// stageData unless the inspector values are kept.
	/// </summary>
	public void setStageData (StageData stageData)
	{
		//ブロック．足場生成で使用する画像変更
		StageBackGroundData sbgd = apdat_.stageBackGroundData_ [stageData.stageBackGroundDataId_];


		// Paths are "Stage/" plus the names in the background data; the ground and sky images take
		// "_0" and "_1" variants.
		billSprite_F1_ = GameSystem.GetSprite ("Stage/" + sbgd.img1F_);
		billSprite_Top_ = GameSystem.GetSprite ("Stage/" + sbgd.imgRoof_);
		billSprite_Center_ = new Sprite[sbgd.imgCenter_.GetLength (0)];
		for (int i = 0; i < billSprite_Center_.GetLength (0); i++) {
			billSprite_Center_ [i] = GameSystem.GetSprite ("Stage/" + sbgd.imgCenter_ [i]);
		}
		billSprite_Ground_ = GameSystem.GetSprite ("Stage/" + sbgd.imgGround_ + "_0");//地面
		Sprite billSprite_Ground_1 = GameSystem.GetSprite ("Stage/" + sbgd.imgGround_ + "_1");
		billSprite_Bill_ = GameSystem.GetSprite ("Stage/" + sbgd.imgBill_);//ビル
		billSprite_Sky_ = GameSystem.GetSprite ("Stage/" + sbgd.imgSky_ + "_0");//天気

		GameObject wall_ground2 = GameObject.Find ("wall_ground2");
		GameObject wall_ground3 = GameObject.Find ("wall_ground3");
		GameObject back_view02 = GameObject.Find ("back_view02");
		GameObject back_sky = GameObject.Find ("back_sky");
		GameObject back_sky3 = GameObject.Find ("back_sky3");
		wall_ground2.GetComponent<SpriteRenderer> ().sprite = billSprite_Ground_;
		wall_ground3.GetComponent<SpriteRenderer> ().sprite = billSprite_Ground_1;
		back_view02.GetComponent<SpriteRenderer> ().sprite = billSprite_Bill_;
		back_sky.GetComponent<SpriteRenderer> ().sprite = billSprite_Sky_;
		back_sky3.GetComponent<SpriteRenderer> ().sprite = GameSystem.GetSprite ("Stage/" + sbgd.imgSky_ + "_1");

		wall_ground3.transform.localScale = new Vector3(1.0f,10,1.0f);
		//背景画像スクロールスピード値をセットする
		GameObject back_view02GameObj = GameObject.Find ("back_view02");
		back_view02GameObj.GetComponent<Background>().setScrollSpeed(sbgd.backGroundScrollSpeed_);

		//インスペクタで編集する場合なら、ステージメインの値以外では設定しない
		//実装時は全ての設定が実装できているはず
        if (!mySystem.common.Config.DEBUG_CMD || mySystem.common.Config.DEBUG_SCREENSHOT) {
			LOCAL_DEVELOP = false;//ローカルで編集中なら強制OFFする
			ROUTELINE_DISP = false;//ルートラインを表示なら強制OFFする
		}

		// The inspector values are kept only when USE_INSPECTOR_DATA and LOCAL_DEVELOP are both
		// set; every other case overwrites them from stage data.
		if (USE_INSPECTOR_DATA == true && LOCAL_DEVELOP == true) {
			
		} else {
			//ステージ編集中
			if (LOCAL_DEVELOP == true) {
				//指定したデータＩＤのステージデータを使用する
				if(LOAD_DATAID >= 0)
				stageData = apdat_.stageData_[LOAD_DATAID];
			}

			BILL_NUM = stageData.stageNum_;
			//読み込むステージのギミック

			//フラグ読み込み
			ROUTELINE_2LINE = BitUtil2.check(stageData.flag_,0x2);
			ROUTELINE_2LINE_GOAL_OPPOSITE = BitUtil2.check(stageData.flag_,0x4);//ルートラインが２排出現する場合の追加設定
			ROUTELINE_2LINE_GOAL_RANDOM = BitUtil2.check(stageData.flag_,0x08);//ルートラインが２排出現する場合の追加設定
			ROUTELINE_3MAME_RANDOM = BitUtil2.check(stageData.flag_,0x10);
			ROUTELINE_GUIDE_H = stageData.guideH_;//裏豆の上下の間隔
			ROUTELINE_GUIDE_RANDOM = stageData.guideRandom_;//裏豆の方向を無視して生成するかどうか
			ROUTELINE_SHAKERATE[0] = stageData.shakeRate_[0];//ルート豆を生成する際の左右のぶれ幅：ふれ幅（角度で取得している）
			ROUTELINE_SHAKERATE[1] = stageData.shakeRate_[1];//ルート豆を生成する際の左右のぶれ幅：ふれ幅（角度で取得している）
			// Copies element by element, so each target array must be at least as long as its
			// source array.
			for (int i = 0; i < stageData.lenMin_.GetLength (0); i++) {
				ROUTELINE_LEN_DIFFICULT_MIN[i] = stageData.lenMin_[i];//裏豆からの距離（地上）
			}
			for (int i = 0; i < stageData.lenMax_.GetLength (0); i++) {
				ROUTELINE_LEN_DIFFICULT_MAX[i] = stageData.lenMax_[i];//裏豆からの距離（屋上）
			}
			ROUTELINE_ITEM_RATE[0] = stageData.itemRate_[0];
			ROUTELINE_ITEM_RATE[1] = stageData.itemRate_[1];
			ROUTELINE_ITEMRATE_TOP = stageData.itemRateTop_;//ﾙｰﾄ豆上でのｱｲﾃﾑ生成率
			ROUTELINE_ITEMRATE_BETWEEN = stageData.itemRateBetween_;//ﾙｰﾄ豆間でのｱｲﾃﾑ生成率
			ROUTELINE_ITEMRATE_BEZICOIN = stageData.itemRateBeziCoin_;
			//敵生成
			ROUTELINE_ENEMYRATE_TOP = stageData.enemyRateTop_;//ﾙｰﾄ豆上での敵生成率
			ROUTELINE_ENEMYRATE_BETWEEN = stageData.enemyRateBetween_;//ﾙｰﾄ豆間での敵生成率
			ROUTELINE_ENEMYRATE_BLACKHOLE = stageData.enemyRateBackHole_;
			BLACKHOLE_LINE_H = stageData.backHoleLineH_;

			//ブロックの種類の割合を算出する
			StagePartsManager spm = StagePartsManager.getInstance();
			// Each row of blockTypeRate_ and blockBuildRate_ holds the ground value at [0] and the
			// top value at [1].
			for (int i = 0; i < stageData.blockTypeRate_.GetLength (0); i++) {			
				spm.blockTypeAryMin[i] = stageData.blockTypeRate_ [i] [0];
				spm.blockTypeAryMax[i] = stageData.blockTypeRate_ [i] [1];
			}
			//足場の生成ブロック数の割合を算出する
			for (int i = 0; i < stageData.blockBuildRate_.GetLength (0); i++) {			
				spm.blockNumMin[i] = stageData.blockBuildRate_ [i] [0];
				spm.blockNumMax[i] = stageData.blockBuildRate_ [i] [1];
			}

			//スクロールスピードをセットする
			StagePartsManager.getInstance().SCROLL_SPEED = stageData.scrollSpeed_;
		}
		//アイテムの確率を設定する
		//コイン5      // 魚5
		Item2.TYPE_RAND_APPEAR [0] = UtilGame.clampMin(ROUTELINE_ITEM_RATE[1]/5, 0);
		// Same weighting as in init, recomputed from the item rates just loaded or kept.
		Item2.TYPE_RAND_APPEAR [1] = UtilGame.clampMin(ROUTELINE_ITEM_RATE[0]/5, 0);
		Item2.TYPE_RAND_APPEAR [2] = UtilGame.clampMin(ROUTELINE_ITEM_RATE[1], 0);
		Item2.TYPE_RAND_APPEAR [3] = UtilGame.clampMin(ROUTELINE_ITEM_RATE[0], 0);
		
		int billNum = StagePartsManager.getInstance().BILL_NUM;
		
		//背景がいっぱいになる比率を求める
		float imgIndex = 0;

		float deltaSkyH = 5.0f;

		// Noon skies get 10 extra height instead of 5.
		if (apdat_.stageBackGroundData_[stageData.stageBackGroundDataId_].imgSky_.Equals("Sky_Noon")) {
			deltaSkyH = deltaSkyH + 5.0f;
		}

		// Scale for the sky images: a goal at 100 with deltaSkyH 5 gives 105 / 10.5 = 10.
		imgIndex = ((GameManager.getInstance().getGoalPy()) + deltaSkyH)/10.5f;

		//背景一番頭のオブジェクト取得
		GameObject back_skyGameObj = GameObject.Find ("back_sky");
		back_skyGameObj.transform.localScale = new Vector3 (imgIndex,imgIndex,1);//物体の大きさを合わせる


		GameObject back_sky3GameObj = GameObject.Find ("back_sky3");


		float default_back_sky3PosY = GameManager.getInstance().getGoalPy() + deltaSkyH;
		// Adds to the current y rather than setting it, so back_sky3 ends up goalPy + deltaSkyH
		// above its scene position.
		back_sky3GameObj.transform.position = new Vector3(back_sky3GameObj.transform.position.x,back_sky3GameObj.transform.position.y + default_back_sky3PosY,back_sky3GameObj.transform.position.z);


		float iMGsize_Y = 130.0f;

		//宇宙部分の画像のサイズを変更する
		back_sky3GameObj.transform.localScale = new Vector3 (imgIndex,iMGsize_Y,1);		

		//配置ブロック基準アドレスを算出する
		BlockManager.getInstance ().setBlockBaseAddressX ();
		//最初の１つを画面に生成する
		createStageParts(0);

		// Stored after part 0 is built; getHeightRate reads it for every later part.
		GOAY_PY = GameManager.getInstance().getGoalPy();
	}

	/// <summary>
	/// ステージリスト中からステージパーツｉｄの中で一番高い数値を取得
	/// </summary>
	/// <returns>The top stage parts number.</returns>
	public int getTopStagePartsNumber() {
		// Returns 0 when no parts exist, the same as when only part 0 exists.
		int result = 0;
		for (int i = 0; i < stagePartsList_.Count; i++) {
			StageParts sp = stagePartsList_ [i];
			if (result < sp.stagePartsNumber_) {
				result = sp.stagePartsNumber_;
			}
		}
		return result;
	}

	/// <summary>
	/// ブロックデータを出力する
	/// </summary>
	public void logOutStageData() {
		// Builds one tab-separated line (fixed leading columns, then the current tuning values,
		// block rate arrays and flags) and logs it for copying.
		string s = string.Empty;
		s += 0 + "\t";
		s += "1_1" + "\t";
		s += "1_1" + "\t";
		s += "ｴﾘｱ1" + "\t";
		s += "1" + "\t";
		s += "ﾚﾝｶﾞﾋﾞﾙ" + "\t";
		s += 5 + "\t";
		s += 50 + "\t";
		s += "" + "\t";
		s += "" + "\t";
		s += "" + "\t";
		s += "" + "\t";
		s += "" + "\t";
		s += 0 + "\t";

		s += SCROLL_SPEED + "\t";
		//読み込むステージのギミック
		s += BILL_NUM + "\t";
		s += ROUTELINE_GUIDE_H + "\t";
		s += ROUTELINE_GUIDE_RANDOM + "\t";
		s += ROUTELINE_SHAKERATE[0] + "\t";
		s += ROUTELINE_SHAKERATE[1] + "\t";
		s += ROUTELINE_LEN_DIFFICULT_MIN[0] + "\t";
		s += ROUTELINE_LEN_DIFFICULT_MIN[1] + "\t";
		s += ROUTELINE_LEN_DIFFICULT_MAX[0] + "\t";
		s += ROUTELINE_LEN_DIFFICULT_MAX[1] + "\t";
		s += ROUTELINE_ITEM_RATE[0] + "\t";
		s += ROUTELINE_ITEM_RATE[1] + "\t";
		s += ROUTELINE_ITEMRATE_TOP + "\t";
		s += ROUTELINE_ITEMRATE_BETWEEN + "\t";
		s += ROUTELINE_ITEMRATE_BEZICOIN + "\t";
		//敵生成
		s += ROUTELINE_ENEMYRATE_TOP + "\t";
		s += ROUTELINE_ENEMYRATE_BETWEEN + "\t";
		s += ROUTELINE_ENEMYRATE_BLACKHOLE + "\t";
		s += BLACKHOLE_LINE_H + "\t";
		
		//ブロックの種類の割合を算出する
		for (int i = 0; i < blockTypeAryMin.GetLength (0); i++) {			
			s += blockTypeAryMin[i] + "\t";
		}
		for (int i = 0; i < blockTypeAryMax.GetLength (0); i++) {			
			s += blockTypeAryMax[i] + "\t";
		}
		//足場の生成ブロック数の割合を算出する
		for (int i = 0; i < blockNumMin.GetLength (0); i++) {			
			s += blockNumMin[i] + "\t";
		}
		for (int i = 0; i < blockNumMax.GetLength (0); i++) {			
			s += blockNumMax[i] + "\t";
		}
		
		//フラグ
		s += "○" + "\t";
		// Flag columns hold a mark when the flag is set and are empty otherwise; the first flag
		// column is always marked.
		s += (ROUTELINE_2LINE ? "○":string.Empty) + "\t";
		s += (ROUTELINE_2LINE_GOAL_OPPOSITE ? "○":string.Empty) + "\t";
		s += (ROUTELINE_2LINE_GOAL_RANDOM ? "○":string.Empty) + "\t";
		s += (ROUTELINE_3MAME_RANDOM ? "○":string.Empty);

		Debug.Log ("##### 以下の出力された１行をコピーしてください #####\n" + s);
	}
	
}
