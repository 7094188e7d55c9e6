using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player cat (id 0) and the rival cats (id 1, 2, …). Pulling the cat back and releasing it
/// makes it jump like a slingshot: the launch velocity is the pull turned round. It lands on
/// blocks, enemies, the start floor and the roof, takes items, and is driven by the touch for the
/// player and by AI for rivals. GameManager calls update() and collision() once per frame.
/// </summary>
public class Character : MonoBehaviour {
	//===========================================================
	// state_ ids, as GameManager, AI and UI compare them
	//===========================================================
	private const int STATE_WAIT = 0;			// スタート地点で待機（まだジャンプしていない）
	private const int STATE_NORMAL = 1;			// 通常（着地中・ジャンプ中）
	private const int STATE_PULL = 2;			// 引っ張り中
	private const int STATE_ONIGIRI_DASH = 3;	// おにぎりダッシュ（オーラ）中

	/// <summary>
	/// State names of the GameCamera version. There is no balloon in this game, so RIDE_BALLOON
	/// matches no state; a jump is part of STATE_NORMAL.
	/// </summary>
	public static class STATE {
		public const int RIDE_BALLOON = -1;
		public const int JUMP = STATE_NORMAL;
	}

	private const int USERCAT_ID = 0;

	//===========================================================
	// gameValue_ indexes
	//===========================================================
	private const int GAMEVALUE_JAMPNUM = 0;			// ジャンプ回数
	private const int GAMEVALUE_COMBO = 3;			// 空中ジャンプの連続数（Effect.init_combo が表示）
	public const int GAMEVALUE_COMBO_MAX = 4;		// 最大コンボ
	private const int GAMEVALUE_PLAYING = 5;			// 1:一度ジャンプした（AIの記録、Blockの接触カウントが使う）
	private const int GAMEVALUE_GAMEOVER = 10;		// 1:ゲームオーバー中（GameManager が立てる）
	public const int GAMEVALUE_COIN = 11;			// 取ったコイン
	private const int GAMEVALUE_GROUNDCNT = 12;		// 着地しているフレーム数
	private const int GAMEVALUE_LEFTSIDE = 14;		// 1:スタート時プレイヤーより左（GameManager が立てる）
	private const int GAMEVALUE_MAX = 16;

	private const int GAMEVALUEF_FALLBASE_PY = 0;	// 落下ゲームオーバーの基準の高さ（最後に着地した高さ）
	private const int GAMEVALUEF_JAMPSTART_PY = 1;	// ジャンプを始めた高さ
	private const int GAMEVALUEF_MAX = 2;

	//===========================================================
	// speech bubbles (fukidashi ids 1:game over, 2:hit by an enemy, 3:combo, 4:revive, 5:start,
	// 6:goal, 7:princess)
	//===========================================================
	/// <summary>
	/// Chance out of 10000 that regist_fukidashi shows the bubble.
	/// </summary>
	public static int[] FUKIDASHI_RATE = new int[]{0, 10000, 5000, 3000, 10000, 10000, 10000, 10000};
	/// <summary>
	/// resGame_ image numbers to pick from, per bubble id.
	/// </summary>
	public static int[][] FUKIDASHI_DATA = new int[][]{
		new int[]{20},
		new int[]{21, 22},
		new int[]{23, 24},
		new int[]{25, 26},
		new int[]{27},
		new int[]{28},
		new int[]{29, 30},
		new int[]{31, 32},
	};
	/// <summary>
	/// Frames a bubble stays up, per bubble id.
	/// </summary>
	public static int[] FUKIDASHI_TIME = new int[]{60, 120, 60, 60, 90, 120, 120, 120};

	//===========================================================
	// jump
	//===========================================================
	private const float PULL_MAX_LEN = 0.8f;		// 引っ張りの最大長さ（ワールド座標）。これで1になる
	private const float PULL_MIN_RATE = 0.1f;		// これより短い引っ張りはジャンプしない
	private const float PULL_TOUCH_CAT_R = 0.4f;	// 猫を引っ張る操作のとき、タッチを猫とみなす距離
	private static float[] JAMP_POWER = new float[]{1.9f, 2.1f};	// 0:通常 1:GameManager.chCharacterJamp2
	private const float PULLTERM_VY = 0.5f;		// 空中で引っ張れる縦速度の幅（chCharacterPullTermVy が 0 のとき）
	private const int PULL_AIR_TIME = 45;			// 空中で引っ張り続けられるフレーム数
	private const float LAND_DEPTH = 0.08f;		// 足がブロックの上面からこれだけ沈んでいても着地とする
	private const float LAND_MARGIN = 0.02f;		// 足がブロックの上面からこれだけ浮いていても着地とする
	private const float SANDCLOUDS_VY = 1.5f;		// この速さ以上で落ちて着地したら砂煙

	//===========================================================
	// onigiri
	//===========================================================
	private const int ONIGIRI_METER_MAX = 1000;	// おにぎりメーターの満タン
	private const int ONIGIRI_DASH_TIME = 90;		// おにぎりダッシュのフレーム数
	private const float ONIGIRI_DASH_VY = 4.0f;	// おにぎりダッシュの上昇速度
	private const int SCORE_ENEMY = 500;			// ダッシュで敵を飛ばした得点

	//===========================================================
	// score, enemies
	//===========================================================
	private const int SCORE_HEIGHT = 100;			// 1段（ADDRESS_H）登るごとの得点
	private const int SCORE_COMBO = 500;			// コンボ1つあたりの得点
	private const int SCORE_MAX = 99999999;		// 表示8桁
	private const int DAMAGE_TIME = 60;			// 敵に当たった後の無敵フレーム
	private const int DAMAGE_COIN_THROW = 30;		// GameManager.chCoinThrow のとき落とすコイン

	//===========================================================
	// animation (offsets in a cat's block of 40 images of resCat_; the rival has only 160 and 161)
	//===========================================================
	private const int ANIME_STAND = 0;		// 0,1 を交互
	private const int ANIME_PULL = 2;
	private const int ANIME_JUMP = 3;
	private const int ANIME_FALL = 4;
	private const int ANIME_DASH = 5;
	private const int ANIME_DAMAGE = 6;
	private const int ANIME_RIVAL_IMG = 160;
	private const int ANIME_CAT_IMG = 40;
	private const int ANIME_ROTATE_DEG = 12;	// jampComboAndJampRotate の回転量（度/フレーム）

	private AppData2 apdat_;

	public int id_;
	public int state_;
	private int stateCnt_;

	[HideInInspector] public int[] address_;
	[HideInInspector] public Vector3 firstPos_;
	[HideInInspector] public float imgW_;
	[HideInInspector] public float imgH_;

	[HideInInspector] public int[] gameValue_;
	[HideInInspector] public float[] gameValueF_;
	[HideInInspector] public int[] score_;		// 0:得点 1:登った最高の段 2:表示中の得点
	[HideInInspector] public int[] onigiri_;		// 0:おにぎりメーター(0～1000) 1:スーパー・ネコジャンプのチャージ（フレーム）

	[HideInInspector] public bool isTouchDown_;
	[HideInInspector] public Vector2 touchPos_world_;
	[HideInInspector] public bool isBlockMove_;			// このフレームで動くブロックに運ばれた
	[HideInInspector] public float termNormalJampPy2_;	// 今のジャンプで上がった高さ

	[HideInInspector] public AI ai_;

	[HideInInspector] public GameObject obj_fukidashi_;
	[HideInInspector] public GameObject obj_pullTouchFirst_;
	[HideInInspector] public GameObject obj_pullTouchSecond_;
	[HideInInspector] public GameObject obj_pullTouchLine_;
	[HideInInspector] public GameObject obj_pullTouchLine2_;

	private int[] fukidashi_;	// 0:表示中か, 1:吹き出しの種類, 2:スプライト番号, 3:カウンタ

	private CatData catData_;
	private float mass_;
	private float gravityScale_;
	private float tightRate_;
	private int tightTime_;			// カラスに当たったとき落とすコインの最低数（しっかり度）
	private float speedRate_;
	private int chargeTime_;

	private bool isInitPos_;
	private bool isGround_;
	private bool isGroundOld_;
	private bool isReachGoal_;
	private bool isComboMiss_;
	private int damageCnt_;
	private int direct_;			// 0:左向き 1:右向き
	private float fallVy_;			// 着地直前の縦速度
	private float oldPy_;			// 前のフレームの当たり判定後のY座標
	private Vector3 pullFirstPos_;
	private Vector2 pull_;			// 引っ張り量（-1～1）

	private static Character userCat_;

	//===========================================================
	// create, delete
	//===========================================================
	public static Character _Instantiate(int id)
	{
		GameObject gameObject_ = (GameObject)Instantiate(Resources.Load("Prefabs/game/Character"));
		Character character = (Character)gameObject_.GetComponent("Character");
		character.init(id, true);
		return character;
	}

	/// <summary>
	/// isFirst is false for a retry: the character goes back to where it first stood.
	/// </summary>
	public void init(int id, bool isFirst)
	{
		apdat_ = AppData2.getInstance();
		id_ = id;
		state_ = STATE_WAIT;
		stateCnt_ = 0;

		address_ = StagePartsManager.getAddress(transform.position);
		imgW_ = 0.24f;
		imgH_ = 0.30f;

		gameValue_ = new int[GAMEVALUE_MAX];
		gameValueF_ = new float[GAMEVALUEF_MAX];
		score_ = new int[3];
		onigiri_ = new int[2];
		fukidashi_ = new int[4];

		isTouchDown_ = false;
		touchPos_world_ = new Vector2();
		isBlockMove_ = false;
		termNormalJampPy2_ = 0;

		isGround_ = true;
		isGroundOld_ = true;
		isReachGoal_ = false;
		isComboMiss_ = false;
		damageCnt_ = 0;
		direct_ = 1;
		fallVy_ = 0;
		oldPy_ = transform.position.y;
		pull_ = new Vector2();

		if(isUserCat())
		{
			userCat_ = this;
			if(GameManager.getInstance().chOnigiriAuraStart)
			{
				onigiri_[0] = ONIGIRI_METER_MAX;
			}
			if(obj_pullTouchFirst_ == null)
			{
				obj_pullTouchFirst_ = getChildObj("PullTouchFirst", typeof(SpriteRenderer));
				obj_pullTouchSecond_ = getChildObj("PullTouchSecond", typeof(SpriteRenderer));
				obj_pullTouchLine_ = getChildObj("PullTouchLine", typeof(LineRenderer));
				obj_pullTouchLine2_ = getChildObj("PullTouchLine2", typeof(LineRenderer));
			}
			dispPullTouch(false);
		}
		else if(ai_ == null)
		{
			// The records are shared by every rival and kept across rounds.
			if(AI.aiRecordList_ == null)
			{
				AI.setting();
			}
			ai_ = AI._Instantiate();
		}

		if(obj_fukidashi_ == null)
		{
			obj_fukidashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/game/CharacterSubFukidashi"));
			GameObject elseObj = GameObject.Find("Else");
			if(elseObj != null)
			{
				obj_fukidashi_.transform.parent = elseObj.transform;
			}
		}
		obj_fukidashi_.renderer.enabled = false;

		if(catData_ == null)
		{
			setGameParam(null);
		}

		if(isFirst)
		{
			isInitPos_ = false;
		}
		else
		{
			transform.position = new Vector3(firstPos_.x, firstPos_.y, firstPos_.z);
			gameValueF_[GAMEVALUEF_FALLBASE_PY] = firstPos_.y;
			score_[1] = StagePartsManager.getAddress(firstPos_)[1];
			oldPy_ = firstPos_.y;
		}
		transform.rotation = Quaternion.Euler(0, 0, 0);
		renderer.enabled = true;
		if(collider2D != null)
		{
			collider2D.enabled = true;
		}
		rigidbody2D.isKinematic = false;
		rigidbody2D.velocity = Vector2.zero;
	}

	/// <summary>
	/// Removes the character from CharacterManager.characterList_ and destroys it.
	/// </summary>
	public void delete()
	{
		CharacterManager.getInstance().characterList_.Remove(this);
		if(userCat_ == this)
		{
			userCat_ = null;
		}
		if(ai_ != null)
		{
			Destroy(ai_.gameObject);
		}
		if(obj_fukidashi_ != null)
		{
			Destroy(obj_fukidashi_);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// A child of the prefab by name, or a new child with the given renderer when the prefab has
	/// none.
	/// </summary>
	private GameObject getChildObj(string name, System.Type rendererType)
	{
		Transform t = transform.Find(name);
		if(t != null)
		{
			return t.gameObject;
		}
		GameObject o = new GameObject(name, rendererType);
		o.transform.parent = transform;
		return o;
	}

	public static Character getUserCat()
	{
		return userCat_;
	}

	public bool isUserCat()
	{
		return id_ == USERCAT_ID;
	}

	/// <summary>
	/// Takes the cat's mass, gravity, coin keeping, speed and charge time from its CatData.
	/// </summary>
	public void setCatData(int catId)
	{
		CatData catData = null;
		foreach(CatData c in apdat_.catData_)
		{
			if(c.id_ == catId)
			{
				catData = c;
				break;
			}
		}
		setGameParam(catData);
		update_anime();
	}

	/// <summary>
	/// With no cat data (the rivals) the middle values of each table are used, as for a cat with
	/// 50 in every parameter.
	/// </summary>
	private void setGameParam(CatData catData)
	{
		catData_ = catData;
		if(catData == null)
		{
			mass_ = CatData.PARAM_JAMP_DATA_MASS[1];
			gravityScale_ = CatData.PARAM_JAMP_DATA_GRAVITYSCALE[1];
			tightRate_ = CatData.PARAM_TIGHT_DATA_RATE[1];
			tightTime_ = CatData.PARAM_TIGHT_DATA_MINVALUE[1];
			speedRate_ = CatData.PARAM_SPEED_DATA[1];
			chargeTime_ = CatData.PARAM_CHARGE_DATA[1];
		}
		else
		{
			mass_ = catData.getGameParam(CatData.PARAM_JAMP);
			gravityScale_ = catData.getGameParam(CatData.PARAM_JAMP, true);
			tightRate_ = catData.getGameParam(CatData.PARAM_TIGHT);
			tightTime_ = (int)catData.getGameParam(CatData.PARAM_TIGHT, true);
			speedRate_ = catData.getGameParam(CatData.PARAM_SPEED, true);
			chargeTime_ = (int)catData.getGameParam(CatData.PARAM_SPEED);
		}
		rigidbody2D.mass = mass_;
		rigidbody2D.gravityScale = gravityScale_;
	}

	public void changeState(int state)
	{
		state_ = state;
		stateCnt_ = 0;
	}

	//===========================================================
	// queries
	//===========================================================
	public bool isStatePullAble()
	{
		return isStatePullAbleGroundOnly() || isStatePullAbleJampOnly();
	}

	/// <summary>
	/// Standing on something, before or after the first jump.
	/// </summary>
	public bool isStatePullAbleGroundOnly()
	{
		return (state_ == STATE_WAIT || state_ == STATE_NORMAL) && isGround_;
	}

	/// <summary>
	/// In the air near the top of a jump: the vertical speed is within chCharacterPullTermVy of 0
	/// (PULLTERM_VY when that is 0). chContinueJamp allows it all through the jump.
	/// </summary>
	public bool isStatePullAbleJampOnly()
	{
		if(state_ != STATE_NORMAL || isGround_)
		{
			return false;
		}
		GameManager gm = GameManager.getInstance();
		if(gm.chContinueJamp)
		{
			return true;
		}
		float termVy = gm.chCharacterPullTermVy > 0 ? gm.chCharacterPullTermVy : PULLTERM_VY;
		return Mathf.Abs(rigidbody2D.velocity.y) < termVy;
	}

	public bool isOnigiriAura()
	{
		return onigiri_[0] >= ONIGIRI_METER_MAX;
	}

	/// <summary>
	/// The charge time of the super jump (frames): the cat's charge, or with マタタビ that of a cat
	/// with the best charge.
	/// </summary>
	public int getOnigiriDashTime()
	{
		return isUseItem(0) ? CatData.PARAM_CHARGE_DATA[2] : chargeTime_;
	}

	/// <summary>
	/// The player uses the stage info's item index (ItemData.data_item00_..02_) in this stage.
	/// </summary>
	private bool isUseItem(int index)
	{
		return isUserCat() && apdat_.save_.ints[11 + index] == 1;
	}

	public static bool chRectHitRect(Vector3 pos1, float width1, float height1, Vector3 pos2, float width2, float height2)
	{
		if(Mathf.Abs(pos1.x - pos2.x) > width1 / 2 + width2 / 2)
		{
			return false;
		}
		if(Mathf.Abs(pos1.y - pos2.y) > height1 / 2 + height2 / 2)
		{
			return false;
		}
		return true;
	}

	//===========================================================
	// score
	//===========================================================
	public void addScore(int score)
	{
		score_[0] = UtilGame.clampMax(score_[0] + score, SCORE_MAX);
	}

	public void addCoin(int coin)
	{
		gameValue_[GAMEVALUE_COIN] = UtilGame.clampMin(gameValue_[GAMEVALUE_COIN] + coin, 0);
	}

	public void addOnigiriMeter(int value)
	{
		if(value <= 0)
		{
			return;
		}
		if(GameManager.getInstance().chOnigiriAuraMax)
		{
			value = ONIGIRI_METER_MAX;
		}
		onigiri_[0] = UtilGame.clamp(onigiri_[0] + value, 0, ONIGIRI_METER_MAX);
	}

	//===========================================================
	// update
	//===========================================================
	public void update()
	{
		GameManager gm = GameManager.getInstance();
		stateCnt_++;
		isBlockMove_ = false;

		// The first update after creation: GameManager has placed the character by now.
		if(!isInitPos_)
		{
			isInitPos_ = true;
			firstPos_ = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			gameValueF_[GAMEVALUEF_FALLBASE_PY] = firstPos_.y;
			gameValueF_[GAMEVALUEF_JAMPSTART_PY] = firstPos_.y;
			score_[1] = StagePartsManager.getAddress(firstPos_)[1];
		}

		int[] address = StagePartsManager.getAddress(transform.position);
		address_[0] = address[0];
		address_[1] = address[1];

		if(isUserCat())
		{
			update_gameState(gm);
		}

		// Frozen while the game-over wait and the revive place the characters.
		bool isFreeze = (gm.state_ >= GameManager.STATE_GAMEOVER_P02_WAIT && gm.state_ <= GameManager.STATE_RESURRECTION);
		if(isFreeze || (state_ == STATE_PULL && !isGround_))
		{
			rigidbody2D.isKinematic = true;
			rigidbody2D.velocity = Vector2.zero;
		}
		else
		{
			rigidbody2D.isKinematic = false;
		}

		//===========================================================
		// 入力
		//===========================================================
		bool isTouchDown = false;
		bool isTouchStay = false;
		bool isTouchUp = false;
		bool isInput = gm.state_ == GameManager.STATE_MAIN && gameValue_[GAMEVALUE_GAMEOVER] == 0;
		if(isUserCat())
		{
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			touchPos_world_ = new Vector2(wp.x, wp.y);
			if(isInput)
			{
				// ボタン（ポーズ、チェンジ）の上で押したときは、ボタンが受け取るので引っ張らない
				Collider2D button = Physics2D.OverlapPoint(touchPos_world_);
				isTouchDown = Input.GetMouseButtonDown(0) && (button == null || button.GetComponent<SpriteButton>() == null);
				isTouchStay = Input.GetMouseButton(0);
				isTouchUp = Input.GetMouseButtonUp(0);
			}
		}
		else if(isInput)
		{
			AI.setKeyInfo(this, ref isTouchDown, ref isTouchStay, ref isTouchUp);
		}
		isTouchDown_ = isTouchDown;

		if(damageCnt_ > 0)
		{
			damageCnt_--;
		}

		//===========================================================
		// 状態ごとの処理
		//===========================================================
		if(state_ == STATE_WAIT || state_ == STATE_NORMAL)
		{
			if(isTouchDown)
			{
				if(isStatePullAble())
				{
					if(!isUserCat() || !gm.chPullTargetCat() || Vector2.Distance(touchPos_world_, transform.position) < PULL_TOUCH_CAT_R)
					{
						startPull();
					}
				}
				else if(!isGround_ && !isComboMiss_ && isUserCat())
				{
					// 空中ジャンプのタイミングを外した
					isComboMiss_ = true;
					Effect e = Effect._Instantiate();
					e.init_comboMiss(this);
				}
			}
			if(isGround_ && state_ == STATE_NORMAL)
			{
				rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
			}
		}
		else if(state_ == STATE_PULL)
		{
			// おにぎりゲージが満タンなら、押さえている間スーパー・ネコジャンプをチャージ
			if(isOnigiriAura())
			{
				onigiri_[1] = UtilGame.clampMax(onigiri_[1] + 1, getOnigiriDashTime());
			}
			if(isUserCat())
			{
				Vector2 pull = (touchPos_world_ - new Vector2(pullFirstPos_.x, pullFirstPos_.y)) / PULL_MAX_LEN;
				if(pull.magnitude > 1)
				{
					pull = pull.normalized;
				}
				pull_ = pull;
				dispPullTouch(true);
			}
			else
			{
				float dx = 0;
				float dy = 0;
				AI.setPullInfo(this, ref dx, ref dy);
				pull_ = new Vector2(dx, dy);
			}
			if(isGround_)
			{
				rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
			}

			if(!isInput)
			{
				endPull();
			}
			else if(isTouchUp || (isUserCat() && !isTouchStay) || (!isGround_ && stateCnt_ >= PULL_AIR_TIME))
			{
				if(pull_.magnitude < PULL_MIN_RATE && onigiri_[1] < getOnigiriDashTime())
				{
					endPull();
				}
				else
				{
					jamp(pull_.x, pull_.y);
				}
			}
		}
		else if(state_ == STATE_ONIGIRI_DASH)
		{
			rigidbody2D.velocity = new Vector2(0, ONIGIRI_DASH_VY);
			// クリアなどで通常プレイが終わったらダッシュも終わる
			if(stateCnt_ >= ONIGIRI_DASH_TIME || gm.state_ != GameManager.STATE_MAIN)
			{
				if(gm.state_ != GameManager.STATE_MAIN)
				{
					rigidbody2D.velocity = Vector2.zero;
				}
				changeState(STATE_NORMAL);
			}
		}

		//===========================================================
		// 数値
		//===========================================================
		if(isGround_)
		{
			gameValue_[GAMEVALUE_GROUNDCNT]++;
			termNormalJampPy2_ = 0;
		}
		else
		{
			gameValue_[GAMEVALUE_GROUNDCNT] = 0;
			termNormalJampPy2_ = transform.position.y - gameValueF_[GAMEVALUEF_JAMPSTART_PY];
		}

		// 登った高さの得点
		if(isUserCat() && address_[1] > score_[1])
		{
			addScore((address_[1] - score_[1]) * SCORE_HEIGHT);
			score_[1] = address_[1];
		}
		// 表示中の得点は本当の得点に近づけていく
		if(score_[2] < score_[0])
		{
			score_[2] += UtilGame.clampMin((score_[0] - score_[2]) / 8, 1);
		}
		else
		{
			score_[2] = score_[0];
		}

		if(!isGround_ && gm.jampComboAndJampRotate && gameValue_[GAMEVALUE_COMBO] > 0)
		{
			transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + (direct_ == 1 ? -ANIME_ROTATE_DEG : ANIME_ROTATE_DEG));
		}

		update_anime();
		update_fukidashi();
	}

	/// <summary>
	/// The steps of GameManager's round that wait on the player cat: the clear goes on to the
	/// camera move, and the fall game over goes on to the wait once the cat, which no longer lands
	/// on anything, has left the bottom of the view (or after 120 frames).
	/// </summary>
	private void update_gameState(GameManager gm)
	{
		if(gm.state_ == GameManager.STATE_GAMECLEAR_P00_PREPARE)
		{
			if(state_ == STATE_PULL)
			{
				endPull();
			}
			gm.changeState(GameManager.STATE_GAMECLEAR_P005_CAMERAMOVE);
		}
		else if(gm.state_ == GameManager.STATE_GAMEOVER_P01_CHGROUND)
		{
			if(state_ == STATE_PULL)
			{
				endPull();
			}
			float vpy = Camera.main.WorldToViewportPoint(transform.position).y;
			if(vpy < 0 || gm.stateCnt_ >= 120)
			{
				gm.changeState(GameManager.STATE_GAMEOVER_P02_WAIT);
			}
		}
	}

	//===========================================================
	// pull and jump
	//===========================================================
	private void startPull()
	{
		changeState(STATE_PULL);
		pull_ = new Vector2();
		if(isUserCat())
		{
			// 猫を引っ張る操作なら猫の位置から、どこでも引っ張る操作ならタッチした位置から
			if(GameManager.getInstance().chPullTargetCat())
			{
				pullFirstPos_ = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			}
			else
			{
				pullFirstPos_ = new Vector3(touchPos_world_.x, touchPos_world_.y, transform.position.z);
			}
		}
	}

	private void endPull()
	{
		// ジャンプせずにやめたら、まだ一度もジャンプしていなければ待機に戻る
		changeState(gameValue_[GAMEVALUE_PLAYING] == 1 ? STATE_NORMAL : STATE_WAIT);
		onigiri_[1] = 0;
		if(isUserCat())
		{
			dispPullTouch(false);
		}
	}

	/// <summary>
	/// Launches the cat opposite to the pull (dx, dy, each -1..1). The pull is a push on a body of
	/// the cat's mass, so light cats go faster; the cat's speed scales the sideways part. With a
	/// full onigiri meter charged for the charge time the jump becomes an onigiri dash instead.
	/// </summary>
	private void jamp(float dx, float dy)
	{
		GameManager gm = GameManager.getInstance();
		bool isAir = !isGround_;
		if(isUserCat())
		{
			dispPullTouch(false);
		}
		changeState(STATE_NORMAL);
		rigidbody2D.isKinematic = false;

		gameValue_[GAMEVALUE_JAMPNUM]++;
		gameValue_[GAMEVALUE_PLAYING] = 1;
		gameValueF_[GAMEVALUEF_JAMPSTART_PY] = transform.position.y;
		isGround_ = false;
		isComboMiss_ = false;

		bool isCharged = onigiri_[1] >= getOnigiriDashTime();
		onigiri_[1] = 0;
		if(isOnigiriAura() && isCharged)
		{
			onigiri_[0] = 0;
			changeState(STATE_ONIGIRI_DASH);
			rigidbody2D.velocity = new Vector2(0, ONIGIRI_DASH_VY);
			return;
		}

		float power = JAMP_POWER[gm.chCharacterJamp2 ? 1 : 0] / mass_;
		rigidbody2D.velocity = new Vector2(-dx * power * speedRate_, -dy * power);
		if(dx != 0)
		{
			direct_ = dx < 0 ? 1 : 0;
		}

		// 空中ジャンプはコンボ
		if(isAir)
		{
			gameValue_[GAMEVALUE_COMBO]++;
			gameValue_[GAMEVALUE_COMBO_MAX] = UtilGame.clampMin(gameValue_[GAMEVALUE_COMBO_MAX], gameValue_[GAMEVALUE_COMBO]);
			if(isUserCat())
			{
				addScore(gameValue_[GAMEVALUE_COMBO] * SCORE_COMBO);
				Effect e = Effect._Instantiate();
				e.init_combo(this);
				regist_fukidashi(3);
			}
		}
	}

	/// <summary>
	/// Shows the pull marks of the player: the start point, the pulled point, the line between
	/// them, the line of the launch direction and the trajectory balls.
	/// </summary>
	private void dispPullTouch(bool isDisp)
	{
		if(obj_pullTouchFirst_ == null)
		{
			return;
		}
		obj_pullTouchFirst_.renderer.enabled = isDisp;
		obj_pullTouchSecond_.renderer.enabled = isDisp;
		obj_pullTouchLine_.GetComponent<LineRenderer>().renderer.enabled = isDisp;
		obj_pullTouchLine2_.renderer.enabled = isDisp;
		if(!isDisp)
		{
			CalJamp.hide();
			return;
		}

		float z = transform.position.z - 0.1f;
		Vector3 first = new Vector3(pullFirstPos_.x, pullFirstPos_.y, z);
		Vector3 second = new Vector3(pullFirstPos_.x + pull_.x * PULL_MAX_LEN, pullFirstPos_.y + pull_.y * PULL_MAX_LEN, z);
		obj_pullTouchFirst_.transform.position = first;
		obj_pullTouchSecond_.transform.position = second;
		LineRenderer line = obj_pullTouchLine_.GetComponent<LineRenderer>();
		line.SetPosition(0, first);
		line.SetPosition(1, second);
		LineRenderer line2 = obj_pullTouchLine2_.GetComponent<LineRenderer>();
		line2.SetPosition(0, new Vector3(transform.position.x, transform.position.y, z));
		line2.SetPosition(1, new Vector3(transform.position.x - pull_.x * PULL_MAX_LEN, transform.position.y - pull_.y * PULL_MAX_LEN, z));

		if(pull_.magnitude >= PULL_MIN_RATE && onigiri_[1] < getOnigiriDashTime())
		{
			float power = JAMP_POWER[GameManager.getInstance().chCharacterJamp2 ? 1 : 0] / mass_;
			CalJamp.setJumpLine(transform.position, new Vector2(-pull_.x * power * speedRate_, -pull_.y * power), gravityScale_);
		}
		else
		{
			CalJamp.hide();
		}
	}

	//===========================================================
	// collision
	//===========================================================
	/// <summary>
	/// Keeps the cat between the walls, lands it on the start floor, the roof, blocks and
	/// enemies, breaks blocks and knocks enemies away during an onigiri dash, and takes items.
	/// </summary>
	public void collision()
	{
		isGroundOld_ = isGround_;
		isGround_ = false;
		Vector2 v = rigidbody2D.velocity;
		float goalPy = GameManager.getInstance().getGoalPy();

		//===========================================================
		// 左右の壁
		//===========================================================
		float leftX = -StageParts.DEFAULT_GAMEWIDTH / 2;
		float rightX = StageParts.DEFAULT_GAMEWIDTH / 2;
		StageParts stageParts = StagePartsManager.getInstance().getNowStageParts();
		if(stageParts != null)
		{
			leftX = stageParts.getLeftWallX();
			rightX = stageParts.getRightWallX();
		}
		if(transform.position.x - imgW_ / 2 < leftX)
		{
			transform.position = new Vector3(leftX + imgW_ / 2, transform.position.y, transform.position.z);
			if(v.x < 0) v = new Vector2(-v.x, v.y);
		}
		if(transform.position.x + imgW_ / 2 > rightX)
		{
			transform.position = new Vector3(rightX - imgW_ / 2, transform.position.y, transform.position.z);
			if(v.x > 0) v = new Vector2(-v.x, v.y);
		}

		bool isRise = v.y > 0.01f;
		float footY = transform.position.y - imgH_ / 2;
		// 落下でゲームオーバーになったら、何にも乗らずに落ちていく
		bool isFallOut = gameValue_[GAMEVALUE_GAMEOVER] == 1;
		bool isInBlock = false;

		//===========================================================
		// スタート地点の床と屋上
		//===========================================================
		if(isInitPos_ && transform.position.y <= firstPos_.y && !isRise && !isFallOut)
		{
			landing(firstPos_.y - imgH_ / 2);
		}
		if(transform.position.y > goalPy)
		{
			isReachGoal_ = true;
		}
		if(isReachGoal_ && footY <= goalPy && !isRise && state_ != STATE_ONIGIRI_DASH)
		{
			landing(goalPy);
		}

		//===========================================================
		// ブロック
		//===========================================================
		BlockManager blockMana = BlockManager.getInstance();
		List<Block> blockList = blockMana.collision_blockList_high_;
		if(blockList != null)
		{
			for(int i = blockList.Count - 1 ; i >= 0 ; i--)
			{
				Block block = blockList[i];
				if(block == null || !block.renderer.enabled)
				{
					continue;
				}
				if(Mathf.Abs(transform.position.x - block.transform.position.x) > imgW_ / 2 + block.imgW_ / 2)
				{
					continue;
				}
				if(state_ == STATE_ONIGIRI_DASH)
				{
					// ダッシュ中は足より上のブロックを壊す
					if(block.transform.position.y > footY && chRectHitRect(transform.position, imgW_, imgH_, block.transform.position, block.imgW_, block.imgH_))
					{
						blockMana.setBreakBlock(block, this);
						block.delete();
						if(isUserCat())
						{
							addScore(Item2.SCORE_BLOCK_BROKEN);
						}
					}
					continue;
				}
				if(isFallOut)
				{
					continue;
				}
				// 通り抜けられないブロックに下から当たると止まる。ネコ缶があるか3コンボ目なら壊す
				if(block.type_ == Block.TYPE_METALBLOCK && isRise && block.transform.position.y > transform.position.y && chRectHitRect(transform.position, imgW_, imgH_, block.transform.position, block.imgW_, block.imgH_))
				{
					if(isUseItem(1) || gameValue_[GAMEVALUE_COMBO] >= 3)
					{
						blockMana.setBreakBlock(block, this);
						block.delete();
						if(isUserCat())
						{
							addScore(Item2.SCORE_BLOCK_BROKEN);
						}
					}
					else
					{
						v = new Vector2(v.x, 0);
					}
					continue;
				}
				float top = block.transform.position.y + block.imgH_ / 2;
				footY = transform.position.y - imgH_ / 2;
				if(footY < top - LAND_DEPTH && chRectHitRect(transform.position, imgW_, imgH_, block.transform.position, block.imgW_, block.imgH_))
				{
					isInBlock = true;
				}
				// 速く落ちてきて1フレームで上面を通り過ぎた場合も、前のフレームで上にいたなら着地
				if(!isRise && footY <= top + LAND_MARGIN && (footY >= top - LAND_DEPTH || oldPy_ - imgH_ / 2 >= top - LAND_MARGIN))
				{
					landing(top);
					block.rideChara(this);
				}
			}
		}

		// 上昇中とブロックに重なっている間はすり抜ける（物理で上に押し出されないように）
		if(collider2D != null)
		{
			collider2D.enabled = !isRise && !isFallOut && !isInBlock;
		}

		//===========================================================
		// 敵
		//===========================================================
		List<Enemy> enemyList = EnemyManager.getInstance().collision_enemyList_high_;
		if(enemyList != null)
		{
			for(int i = 0 ; i < enemyList.Count ; i++)
			{
				Enemy enemy = enemyList[i];
				if(enemy == null || enemy.state_ == Enemy.STATE_FUTTOBI_YARARE)
				{
					continue;
				}
				if(!chRectHitRect(transform.position, imgW_, imgH_, enemy.transform.position, enemy.imgW_, enemy.imgH_))
				{
					continue;
				}
				float top = enemy.transform.position.y + enemy.imgH_ / 2;
				footY = transform.position.y - imgH_ / 2;
				if(state_ == STATE_ONIGIRI_DASH)
				{
					// ダッシュ中は敵を吹き飛ばす
					enemy.rigidbody2D.isKinematic = false;
					enemy.rigidbody2D.velocity = new Vector2(enemy.transform.position.x < transform.position.x ? -2f : 2f, 2f);
					enemy.changeState(Enemy.STATE_FUTTOBI_YARARE);
					if(isUserCat())
					{
						addScore(SCORE_ENEMY);
					}
				}
				else if(isFallOut)
				{
				}
				else if(!isRise && footY >= top - LAND_DEPTH)
				{
					// 上に乗る
					landing(top);
					enemy.rideChara(this);
				}
				else if(damageCnt_ == 0)
				{
					damage(enemy);
					v = rigidbody2D.velocity;
					isRise = v.y > 0.01f;
				}
			}
		}

		//===========================================================
		// アイテム
		//===========================================================
		List<Item2> itemList = ItemManager.getInstance().collision_itemList_high_;
		if(itemList != null)
		{
			CharacterManager charaMana = CharacterManager.getInstance();
			for(int i = 0 ; i < itemList.Count ; i++)
			{
				Item2 item = itemList[i];
				if(item == null || item.step_ != Item2.STEP_NORMAL)
				{
					continue;
				}
				if(!chRectHitRect(transform.position, imgW_, imgH_, item.transform.position, item.imgW_, item.imgH_))
				{
					continue;
				}
				item.getCharaId_ = id_;
				item.initPos_ = new Vector3(item.transform.position.x, item.transform.position.y, item.transform.position.z);
				item.changeStep(Item2.STEP_GET);
				if(isUserCat() && (item.type_ == Item2.TYPE_COIN || item.type_ == Item2.TYPE_COIN_BIG) && charaMana.cnt_seGetCoin_ >= 4)
				{
					charaMana.cnt_seGetCoin_ = 0;
					SoundManager2.Instance.PlaySE(55);
				}
			}
		}

		//===========================================================
		// 着地したフレーム
		//===========================================================
		if(isGround_)
		{
			v = new Vector2(v.x, v.y < 0 ? 0 : v.y);
			if(!isGroundOld_)
			{
				v = new Vector2(0, v.y);
				gameValue_[GAMEVALUE_COMBO] = 0;
				isComboMiss_ = false;
				transform.rotation = Quaternion.Euler(0, 0, 0);
				if(fallVy_ < -SANDCLOUDS_VY && isUserCat())
				{
					Effect e = Effect._Instantiate();
					e.init_sandClouds(this);
				}
			}
			gameValueF_[GAMEVALUEF_FALLBASE_PY] = transform.position.y;
		}
		else
		{
			fallVy_ = v.y;
		}
		if(!rigidbody2D.isKinematic)
		{
			rigidbody2D.velocity = v;
		}
		oldPy_ = transform.position.y;
	}

	/// <summary>
	/// Puts the cat's feet on the height py.
	/// </summary>
	private void landing(float py)
	{
		isGround_ = true;
		transform.position = new Vector3(transform.position.x, py + imgH_ / 2, transform.position.z);
	}

	/// <summary>
	/// Hit by an enemy: the cat bounces back, loses some coins, which fly off as CharacterCoin,
	/// and cannot be hit again for DAMAGE_TIME frames.
	/// </summary>
	private void damage(Enemy enemy)
	{
		damageCnt_ = DAMAGE_TIME;
		if(state_ == STATE_PULL)
		{
			endPull();
		}
		float dir = transform.position.x < enemy.transform.position.x ? -1f : 1f;
		rigidbody2D.isKinematic = false;
		rigidbody2D.velocity = new Vector2(dir * 1.0f, 1.0f);
		regist_fukidashi(2);

		if(!isUserCat())
		{
			return;
		}
		// しっかり度の割合（少なくとも最低数）だけ落とす。がま口があればしっかり度が最高のネコと同じ
		float rate = isUseItem(2) ? CatData.PARAM_TIGHT_DATA_RATE[2] : tightRate_;
		int minValue = isUseItem(2) ? CatData.PARAM_TIGHT_DATA_MINVALUE[2] : tightTime_;
		int coinNum = GameManager.getInstance().chCoinThrow ? DAMAGE_COIN_THROW : UtilGame.clampMax(UtilGame.clampMin((int)(gameValue_[GAMEVALUE_COIN] * rate), minValue), gameValue_[GAMEVALUE_COIN]);
		addCoin(-coinNum);
		for(int i = 0 ; i < coinNum ; i++)
		{
			CharacterCoin coin = CharacterCoin._Instantiate(Item2.TYPE_COIN);
			coin.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
			coin.firstWait_ = i * 2;
			coin.rigidbody2D.velocity = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(1.0f, 2.5f));
		}
	}

	//===========================================================
	// animation, speech bubble
	//===========================================================
	public void update_anime()
	{
		// ジャンプする前は、ライバルはプレイヤーの方を向く
		if(gameValue_[GAMEVALUE_PLAYING] == 0 && !isUserCat())
		{
			direct_ = gameValue_[GAMEVALUE_LEFTSIDE] == 1 ? 1 : 0;
		}

		int anime = ANIME_STAND + (stateCnt_ % 40) / 20;
		if(damageCnt_ > DAMAGE_TIME / 2)
		{
			anime = ANIME_DAMAGE;
		}
		else if(state_ == STATE_PULL)
		{
			anime = ANIME_PULL;
		}
		else if(state_ == STATE_ONIGIRI_DASH)
		{
			anime = ANIME_DASH;
		}
		else if(!isGround_)
		{
			anime = rigidbody2D.velocity.y > 0 ? ANIME_JUMP : ANIME_FALL;
		}

		int img = ANIME_RIVAL_IMG + (stateCnt_ % 40) / 20;
		if(isUserCat())
		{
			img = ANIME_CAT_IMG * (catData_ != null ? catData_.imgIndex_ : 0) + anime;
		}
		GetComponent<SpriteRenderer>().sprite = apdat_.resCat_.img[img];
		transform.localScale = new Vector3(direct_ == 1 ? -1 : 1, 1, 1);
	}

	public void regist_fukidashi(int fukidashiId)
	{
		// FUKIDASHI_RATE is a chance out of 10000.
		if(Random.value * 10000 > FUKIDASHI_RATE[fukidashiId])
		{
			return;
		}
		fukidashi_[0] = 1;
		fukidashi_[1] = fukidashiId;
		fukidashi_[2] = FUKIDASHI_DATA[fukidashiId][Random.Range(0, FUKIDASHI_DATA[fukidashiId].GetLength(0))];
		fukidashi_[3] = 0;

		obj_fukidashi_.renderer.enabled = true;
		obj_fukidashi_.GetComponent<SpriteRenderer>().sprite = apdat_.resGame_.img[fukidashi_[2]];
		obj_fukidashi_.transform.position = new Vector3(transform.position.x, transform.position.y + 0.288f, transform.position.z - 0.1f);
	}

	private void update_fukidashi()
	{
		if(fukidashi_[0] == 0)
		{
			return;
		}
		fukidashi_[3]++;
		if(fukidashi_[3] >= FUKIDASHI_TIME[fukidashi_[1]])
		{
			fukidashi_[0] = 0;
			obj_fukidashi_.renderer.enabled = false;
		}
		obj_fukidashi_.transform.position = new Vector3(transform.position.x, transform.position.y + 0.288f, transform.position.z - 0.1f);
	}
}
