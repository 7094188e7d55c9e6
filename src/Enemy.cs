/*
 * Drives an enemy that waits until it is near the camera's height and then walks. Type 0 also
 * turns at stage walls and carries a riding character, and in STATE_FUTTOBI_YARARE it blinks out
 * once it settles and is destroyed. Each frame the Update gate checks that the stage exists and
 * the form is on top, then runs the current state, refreshes the grid address from the position
 * and advances the animation. Riding is tracked per frame: collisionPripare clears the hit count,
 * rideChara records each contact and collisionAfter turns the count into a consecutive-frame
 * tally.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public static int[][] TYPE_DATA_RATE =
	{
		new int[]{100,100},
		new int[2]
	};
	public static int[] TYPE_DATA_RATE_ARY = new int[2];
	
	public static int[][] TYPE_IMGDATA =
	{
		new int[]{50,20},
		new int[]{16,16},
	};

	public const int TYPE_ENEMY00 = 0;
	public const int TYPE_ENEMY01 = 1;
	public const int TYPE_ENEMYMAX = 2;

	public const int STATE_START = 0;
	public const int STATE_MOVE = 1;
	public const int STATE_FUTTOBI_YARARE = 2;

	public const int JUDGERIDE_CNT = 10;

	public static Vector3 baseSpeed = new Vector3(0.0035f, 0.0035f, 0);

	public int id_;
	public int type_;
	public int rideCharaId_;
	public int rideCnt_;
	public int rideCharaHitNum_;
	public int state_;
	public int stateCnt_;
	public int deleteCnt_;

	public int[] address_;
	
	public Vector3 oldPos_;
	public Vector3 v_;
	
	public int moveDirect_;
	
	public float imgW_;
	public float imgH_;
	public int spriteIndex_;
	public Sprite[] enemySprite_;
	
	public static Enemy _Instantiate(int type, int addressX, int addressY)
	{
		GameObject gameObject_ = (GameObject)Instantiate(Resources.Load("Prefabs/game/Enemy"));
		Enemy enemy = (Enemy)gameObject_.GetComponent("Enemy");
		// init runs before setEnemyType because init resets type_ and v_, which setEnemyType then
		// fills.
		enemy.init(addressX, addressY);
		enemy.setEnemyType(type);
		return enemy;
	}
	
	public void init(int addressX, int addressY)
	{
		id_ = getId();
		type_ = 0;
		rideCharaId_ = -1;
		rideCnt_ = 0;
		rideCharaHitNum_ = 0;
		state_ = STATE_START;
		stateCnt_ = 0;
		deleteCnt_ = 0;
		address_ = new int[2];
		address_[0] = addressX;
		address_[1] = addressY;
		oldPos_ = new Vector3();
		v_ = new Vector3();
		moveDirect_ = 0;
		imgW_ = imgH_ = 0;
		spriteIndex_ = 0;
	}
	
	public void delete()
	{
		// Removed from the manager list first so getId and other list scans stop seeing it.
		EnemyManager.getInstance().enemyList_.Remove(this);
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.getInstance().isCreatedStage() == false)
		{
			return;
		}
		if( !GameForm2.getInstance().isTopForm() ) return;

		stateCnt_++;
		oldPos_ = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		if(type_ == TYPE_ENEMY00)
		{
			if(state_ == STATE_START)
			{
				// Turns it to face the player's cat: at x 1 with the cat at 0, a velocity of
				// +0.0035 gives a positive product and flips to -0.0035.
				if((transform.position.x - Character.getUserCat().transform.position.x) * v_.x > 0)
				{
					v_ = new Vector3(-1 * v_.x, v_.y, v_.z);
				}
				if(Mathf.Abs(transform.position.y - Camera.main.transform.position.y) < 1.44f)
				{
					changeState(STATE_MOVE);
				}
			}
			else if(state_ == STATE_MOVE)
			{
				transform.position += v_;
				if(isCharacterRide())
				{
					// The rider is moved by the same step so it stays on the enemy.
					CharacterManager.getInstance().getCharacter(rideCharaId_).transform.position += v_;
				}
				StagePartsManager stagePartsManager = StagePartsManager.getInstance();
				int stagePartsNumber = stagePartsManager.getStagePartsNumber(transform.position);
				StageParts stageParts = null;
				for(int i = 0 ; i < stagePartsManager.stagePartsList_.Count ; i++)
				{
					// Falls back to the last stage part when none matches the enemy's number.
					if(stagePartsManager.stagePartsList_[i].stagePartsNumber_ == stagePartsNumber || i == stagePartsManager.stagePartsList_.Count - 1)
					{
						stageParts = stagePartsManager.stagePartsList_[i];
						break;
					}
				}
				if(transform.position.x > stageParts.getRightWallX() * 2 || transform.position.x < stageParts.getLeftWallX() * 2)
				{
					v_ *= -1;
				}
			}
			else if(state_ == STATE_FUTTOBI_YARARE)
			{
				float diffY = Camera.main.transform.position.y - transform.position.y;
				
				if(diffY > 4)
				{
					delete();
					return;
				}
				
				// Below 0.1 speed the enemy blinks four frames on and four off and is removed
				// after 40 such frames in a row; any faster frame restarts the count, and 120
				// frames in this state remove it regardless.
				if(this.rigidbody2D.velocity.sqrMagnitude < 0.01f)
				{
					deleteCnt_++;
					this.renderer.enabled = ((deleteCnt_ % 8) / 4) == 0;
					if(deleteCnt_ >= 40)
					{
						delete();
					}
				}
				else
				{
					deleteCnt_ = 0;
				}
				
				if(stateCnt_ >= 40*3)
				{
					delete();
				}
			}
		}
		else if(type_ == TYPE_ENEMY01)
		{
			if(state_ == STATE_START)
			{
				if(Mathf.Abs(transform.position.y - Camera.main.transform.position.y) < 1.44f)
				{
					changeState(STATE_MOVE);
				}
			}
			else if(state_ == STATE_MOVE)
			{
				transform.position += v_;
			}
		}
		
		if(address_.GetLength(0) > 0)
		{
			bool accumulate = true;
			if(accumulate)
			{
				//アドレスの更新
				int[] address = StagePartsManager.getAddress(transform.position);
				address_[0] = address[0];
				address_[1] = address[1];
			}
		}

		collision();

		update_anime();
	}

	public static int getId()
	{
		int id = 0;
		System.Collections.Generic.List<Enemy> enemyList = EnemyManager.getInstance().enemyList_;
		// Returns the lowest id not held by any listed enemy, scanning upward from 0 and stopping
		// after 999 candidates.
		for(int j = 1 ; j < 1000 ; j++)
		{
			bool sameFlag = false;
			foreach(Enemy enemy in enemyList)
			{
				if(enemy.id_ == id)
				{
					sameFlag = true;
					break;
				}
			}
			if(sameFlag)
			{
				id++;
				continue;
			}
			break;
		}
		return id;
	}
	
	public static int getEnemyType(float posY)
	{
		int heightRate = StagePartsManager.getInstance().getHeightRate(posY);
		for (int i = 0; i < TYPE_DATA_RATE.GetLength(0); i++)
		{
			// Each type's weight runs from its first to its second number as heightRate goes
			// 0..100; with the rows as given, type 0 weighs 100 and type 1 weighs 0 at every
			// height.
			TYPE_DATA_RATE_ARY[i] = (int)UtilGame.rateConvert(heightRate, 0, 100, TYPE_DATA_RATE[i][0], TYPE_DATA_RATE[i][1], true);
		}
		int type = UtilGame.getAryRateIndex2(TYPE_DATA_RATE_ARY);
		return type;
	}
	
	public void setEnemyType(int type)
	{
		type_ = type;
		
		Sprite enemySprite = EnemyManager.SpriteList_[type][0];
		SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = enemySprite;
		
		if(type_ == TYPE_ENEMY00)
		{
			moveDirect_ = (Random.value < 0.5f)? 0 : 1;
			v_ = new Vector3((moveDirect_ == 0)? baseSpeed.x : -1 * baseSpeed.x, 0, 0);
			// Kinematic, so physics forces don't move it; only the v_ steps in Update do.
			rigidbody2D.isKinematic = true;
		}
		else if(type_ == TYPE_ENEMY01)
		{
			moveDirect_ = (Random.value < 0.5f)? 0 : 1;
			v_ = new Vector3((moveDirect_ == 0)? baseSpeed.x : -1 * baseSpeed.x, 0, 0);
		}
	}

	public bool isRideEnemy()
	{
		return rideCnt_ >= JUDGERIDE_CNT;
	}

	//ステート切り替え
	public void changeState(int state)
	{
		state_ = state;
		stateCnt_ = 0;
	}

	public void collision()
	{
	}

	public void collisionPripare()
	{
		rideCharaHitNum_ = 0;
	}

	public void collisionAfter()
	{
		rideCharaCount();
	}

	public void update_anime()
	{
		// Steps through sprites 0..3, one every 10 frames; facing is flipped from the sign of
		// v_.x.
		int anni = (stateCnt_ % 40) / JUDGERIDE_CNT;

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = enemySprite_[anni];
		
		transform.localScale = new Vector3((v_.x < 0) ? 1 : -1, 1, 1);
	}

	public bool isCharacterRide()
	{
		return rideCharaId_ != -1;
	}

	public void rideChara(Character character)
	{
		if(character == null)
		{
			return;
		}
		// A different rider restarts the tally.
		if(rideCharaId_ != character.id_)
		{
			rideCnt_ = 0;
		}
		rideCharaId_ = character.id_;
		rideCharaHitNum_++;
	}

	public void rideCharaCount()
	{
		// A frame with no contact clears the rider; otherwise the tally grows, and isRideEnemy
		// turns true on the 10th consecutive frame.
		if(rideCharaHitNum_ == 0)
		{
			rideCharaId_ = -1;
			rideCnt_ = 0;
		}

		if(isCharacterRide())
		{
			rideCnt_++;
		}
		else
		{
			rideCnt_ = 0;
		}
	}
}
