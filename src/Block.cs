/*
 * Runs one scaffold block: its per-frame behaviour by type, how it tracks a character riding it,
 * and how it bounces off other blocks. A caller drives each frame through update(). Ride tracking
 * expects collisionPripare() to reset the contact count, then one rideChara() call per character
 * contact, then collisionAfter() to tally the result. collision() reads BlockManager's y-sorted
 * collision_blockList_high_, so that list should be rebuilt before it runs. A falling block hands
 * off to BlockManager.setBreakBlock to spawn pieces and removes itself from blockList_, while
 * moving blocks carry their rider by adding their own per-frame velocity to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Block : MonoBehaviour
{
	public const bool FIXING_V = false;

	public const int TYPE_NORMAL		=(0);
	public const int TYPE_RIDE_FALL		=(1);
	public const int TYPE_METALBLOCK	=(2);
	public const int TYPE_MOVE_YOKO		=(3);
	public const int TYPE_MOVE_TATE		=(4);
	public const int TYPE_BELT_CONVEYOR	=(5);

	public const int TYPE_MAX		=(6);

	public const int BLOCKBUILD_MAX	=(10);

	public float test_guideLinePosRate_;


	public const int STEP_START          = ( 0);
	public const int STEP_RIDEFALL_WAIT  = (10);
	public const int STEP_RIDEFALL_WAIT2 = (11);
	public const int STEP_RIDEFALL_FALL  = (12);
	public const int STEP_RIDEFALL_BREAK = (13);
	public const int STEP_RIDEMOVE_WAIT  = (20);
	public const int STEP_RIDEMOVE_MOVE  = (21);


	public const int NOTHIT_TIME = 5;

	/// <summary>
	/// Frame counts for the falling block. Index 0 is the wait after the block counts as ridden,
	/// and the metal block also reuses it as its wait before moving. Index 1 is how long the block
	/// shakes before it drops.
	/// </summary>
	public static int[] STEP_RIDEFALL_DATA_WAIT		=  { 30 , 60 };

	/// <summary>
	/// Added to the position once per update() call, so a moving block travels 0.007 world units
	/// per frame along its axis; setBlockType picks the sign.
	/// </summary>
	public static Vector3 baseSpeed = new Vector3(0.007f , 0.007f , 0); // スピードの大きさ
	/// <summary>
	/// A character must stay in contact for this many consecutive rideCharaCount() calls before
	/// isRideBlock() reports the block as ridden.
	/// </summary>
	public const int JUDGERIDE_CNT = 10;

	public int id_;			    // ブロックのID
	public int type_;			// ブロックのタイプ
	public int rideCharaId_;	// 乗っているキャラID ない場合は-1
	public int rideCnt_;		// 乗っている時間
	public int rideCharaHitNum_; // キャラとブロックの当たり判定判定が残っているか
	public int step_;			// 行動
	public int stepCnt_;		// 行動フレームカウント

	public int[] address_;		// アドレス
	public int[] initAddress_;	// 配置したアドレス

	public Vector3 oldPos_;		// 動かす前のポジション
	public Vector3 v_;			// Velocity移動量
	public int moveDirect_;		// 移動方向 

	public float imgW_;			// 幅
	public float imgH_;			// 高さ

	public int notHitCnt_;		// 当たり判定を無視する

	public Rect rect_; 			// 空いたエリア

	/// <summary>
	/// init() must run before setBlockType() because init() resets type_ to TYPE_NORMAL. The new
	/// block is not yet in blockList_, so the getId() call inside init() only sees the other
	/// blocks.
	/// </summary>
	public static Block _Instantiate( int type , int addressX , int addressY )
	{
		GameObject gameObj = (GameObject)Instantiate(Resources.Load("Prefabs/game/Block"));
		Block block = (Block)gameObj.GetComponent("Block");
		block.init( addressX , addressY );
		block.setBlockType( type );
		return block;
	}

	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// アドレス追加のみ
		if( address_ != null && address_.GetLength(0) > 0 ) {
			// Keeps address_ matched to the current world position, so a block that has moved is
			// found by isExistBlockAddress at its new cell.
			int[] address = StagePartsManager.getAddress( transform.position );
			address_[0] = address[0];
			address_[1] = address[1];
		}
	}
	/// <summary>
	/// BlockをStageParts単位で使うためのUpdate()
	/// </summary>
	public void update()
	{
		// stepCnt_ counts frames since the last changeStep(), which sets it to 0; each step below
		// compares it against its own timeout.
		stepCnt_++;

		// あたり判定残りカウント
		if (notHitCnt_ > 0) {
			notHitCnt_--;
		}

		oldPos_ = new Vector3(transform.position.x, transform.position.y, transform.position.z);

		if (type_ == TYPE_NORMAL) {
		}
		else if (type_ == TYPE_RIDE_FALL) {
			// A falling block moves through these steps: START until ridden for JUDGERIDE_CNT
			// frames, WAIT for 30 frames, WAIT2 shaking for 60 frames, FALL under physics, then
			// BREAK once it has landed.
			if (step_ == STEP_START) {
				if (isRideBlock()) {
					changeStep(STEP_RIDEFALL_WAIT);
				}
			}
			else if (step_ == STEP_RIDEFALL_WAIT) {
				if (stepCnt_ >= STEP_RIDEFALL_DATA_WAIT[0]) {
					changeStep(STEP_RIDEFALL_WAIT2);
					// Sounds play only when the rider is the user's cat; if the rider has left,
					// the step still advances, just without sound.
					if (isRideBlock () == true) {
						Character character1 = CharacterManager.getInstance ().getCharacter (rideCharaId_);
						if (character1 != null && character1.isUserCat () == true) {
							SoundManager2.Instance.PlaySE (75);
						}
					}
				}
			}
			else if (step_ == STEP_RIDEFALL_WAIT2) {
				// ブルブル動く
				if (stepCnt_ % 3 == 0) {
					// The shake is measured from the world position of initAddress_ rather than
					// the current x, so the random offsets never add up; every third frame x
					// becomes that base plus a random offset built from r = 0.02.
					Vector3 wPos = StagePartsManager.getWorldPos (initAddress_);

					float r = 0.02f;
					float rr = UtilGame.rateConvert (UnityEngine.Random.value, 0, 1, -r, r, true);
					transform.position = new Vector3 (wPos.x + rr, transform.position.y, transform.position.z);
				}

				if (stepCnt_ >= STEP_RIDEFALL_DATA_WAIT [1]) {
					// ブロック落下のため物理を有効にする
					gameObject.rigidbody2D.isKinematic = false;

					changeStep (STEP_RIDEFALL_FALL);
				
					if (isRideBlock() == true) {
						Character character1 = CharacterManager.getInstance().getCharacter( rideCharaId_ );
						if ( character1 != null && character1.isUserCat() == true ) {
							SoundManager2.Instance.PlaySE (76);
						}
					}
				}
			}
			else if (step_ == STEP_RIDEFALL_FALL) {
				// After 30 frames of falling, a vertical velocity of -0.001 or more, meaning
				// stopped or moving up, is taken as having landed.
				if ( stepCnt_ >= 30 ) {
					if( rigidbody2D.velocity.y >= -0.001f ) {
						// 壊れる
						Character character = null;
						// The null is typed as Character, which selects the Character overload;
						// with no character, that overload pushes the centre piece upward at
						// reduced force.
						BlockManager.getInstance().setBreakBlock( this , character );
						
						changeStep(STEP_RIDEFALL_BREAK);
						renderer.enabled = false;
						collider2D.enabled = false;
						
						// この段は削除してしまってOK
						BlockManager.getInstance().blockList_.Remove( this );
						// Destroy(this) removes only the Block component; the GameObject stays,
						// with its renderer and collider disabled. Returning here skips the
						// address update at the end of update().
						Destroy( this );
						return;
					}
				}
			}
			else if (step_ == STEP_RIDEFALL_BREAK) {
			}
		}
		else if (type_ == TYPE_METALBLOCK) {
			if (step_ == STEP_START) {
			}
			else if (step_ == STEP_RIDEMOVE_WAIT) {
				// The metal block reuses the first falling wait of 30 frames before it starts
				// moving.
				if (stepCnt_ >= STEP_RIDEFALL_DATA_WAIT [0]) {
					changeStep (STEP_RIDEMOVE_MOVE);
				}
			}
			else if (step_ == STEP_RIDEMOVE_MOVE) {
				transform.position = transform.position + v_;
				
				if (isCharacterRide () == true) {
					Character character = CharacterManager.getInstance ().getCharacter (rideCharaId_);
					// Unlike the two moving types below, this carry neither checks nor sets
					// isBlockMove_.
					character.transform.position = character.transform.position + v_;
				}
			}
		}
		else if (type_ == TYPE_MOVE_YOKO) {
			if (step_ == STEP_START) {
				transform.position = transform.position + v_;
				
				if (isCharacterRide () == true) {
					Character character = CharacterManager.getInstance ().getCharacter (rideCharaId_);
					// Only a block that finds isBlockMove_ false shifts the character, and it then
					// sets the flag; while the flag stays set, a character touching two moving
					// blocks is shifted only once.
					if ( character.isBlockMove_ == false ) {
						character.transform.position = character.transform.position + v_;
						character.isBlockMove_ = true;
					}
				}
			}
		}
		else if (type_ == TYPE_MOVE_TATE) {
			if (step_ == STEP_START) {
				transform.position = transform.position + v_;
				
				if (isCharacterRide () == true) {
					Character character = CharacterManager.getInstance ().getCharacter (rideCharaId_);
					if ( character.isBlockMove_ == false ) {
						character.transform.position = character.transform.position + v_;
						character.isBlockMove_ = true;
					}
				}
			}
		}
		else if (type_ == TYPE_BELT_CONVEYOR) {
			if (step_ == STEP_START) {
			}
		}
		
		// During WAIT2 the x position is being jittered, so address_ keeps the cell it had when
		// shaking began.
		if( address_.GetLength(0) > 0 ) {
			// ブロックが壊れる場合、最後は表示しているものに合わせる
			bool bAddressPosSet = true;
			if( type_ == TYPE_RIDE_FALL && step_ == STEP_RIDEFALL_WAIT2 ) {
				bAddressPosSet = false;
			}
			
			if( bAddressPosSet == true ) {
				int[] address = StagePartsManager.getAddress( transform.position );
				address_[0] = address[0];
				address_[1] = address[1];
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void init(int addressX, int addressY)
	{
		// id
		id_ = getId();
		// タイプ
		type_ = TYPE_NORMAL;
		rideCharaId_ = -1;
		rideCnt_ = 0;
		rideCharaHitNum_ = 0;
		step_ = STEP_START;
		stepCnt_ = 0;

		// address_ tracks the current cell and is rewritten by update() as the block moves, while
		// initAddress_ keeps the placement cell, which the shake uses as its centre.
		address_ = new int[2];
		address_[0] = addressX;
		address_[1] = addressY;
		initAddress_ = new int[2];
		initAddress_[0] = addressX;
		initAddress_[1] = addressY;
		oldPos_ = new Vector3 ();
		v_ = new Vector3 ();
		moveDirect_ = 0;

		// The collision size in world units, used by chRectHitRect and by the wall and ground
		// clamps; it does not follow the sprite scale.
		imgW_ = 0.23f;
		imgH_ = 0.23f;

		notHitCnt_ = 0;
	}

	public void delete() {
		// The block removes itself from the manager's list before destroying its GameObject;
		// BlockManager.delete() relies on this removal to empty that list.
		BlockManager.getInstance().blockList_.Remove( this );
		Destroy( gameObject );
	}

	/// <summary>
	/// ID生成
	/// </summary>
	public static int getId()
	{
		// Returns the smallest id not used by any block in blockList_, trying 0, 1, 2 and so on.
		// For example, with ids 0, 1 and 3 in use it returns 2. The search stops after 999
		// attempts.
		int id = 0;
		List<Block> blockList = BlockManager.getInstance().blockList_;
		
		for (int i=1; i<1000; i++) {
			bool isUse = false;
			foreach( Block block in blockList ) {
				if( block.id_ == id ) {
					isUse = true;
					break;
				}
			}
			
			if( isUse == true ) {
				id++;
			}
			else {
				break;
			}
		}
		
		return id;
	}
	
	/// <summary>
	/// Raises the collision stay2 d event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	void OnCollisionStay2D(Collision2D collision)
	{
		// While the user cat's gameValue_[5] equals 1, each physics contact frame with this block
		// adds one to its gameValue_[6].
		if (Character.getUserCat().gameValue_[5] == 1) {
			Character.getUserCat().gameValue_[6]++;
		}
	}

	// ========================================================================================================================
	// ブロックタイプセット
	public void setBlockType(int type)
	{
		type_ = type;

		// サイズ変更
		Sprite sp = BlockManager.getInstance().blockSprite_[type];
		SpriteRenderer renderer = this.gameObject.GetComponent<SpriteRenderer>();
		renderer.sprite = sp;

		if (type_ == TYPE_NORMAL) {
		} else if (type_ == TYPE_RIDE_FALL) {

		} else if (type_ == TYPE_METALBLOCK) {
			// 移動方向
			moveDirect_ = ( ((UnityEngine.Random.value) < 0.5f) ? 0 : 1 );
			// Each moving type picks a direction with a 50/50 draw: moveDirect_ 0 gives positive
			// speed (right or up), and 1 gives negative speed.
			v_ = new Vector3(  ( moveDirect_ == 0 ? baseSpeed.x : -baseSpeed.x ) , 0 ,0 );
		} else if (type_ == TYPE_MOVE_YOKO) {
			// 移動方向
			moveDirect_ = ( ((UnityEngine.Random.value) < 0.5f) ? 0 : 1 );
			v_ = new Vector3(  ( moveDirect_ == 0 ? baseSpeed.x : -baseSpeed.x ) , 0 ,0 );
		} else if (type_ == TYPE_MOVE_TATE) {
			// 移動方向
			moveDirect_ = ( ((UnityEngine.Random.value) < 0.5f) ? 0 : 1 );
			v_ = new Vector3( 0, ( moveDirect_ == 0 ? baseSpeed.y : -baseSpeed.y ) , 0 );
		} else if (type_ == TYPE_BELT_CONVEYOR) {
		}
	}

	public bool isRideBlock()
	{
		if (rideCnt_ >= JUDGERIDE_CNT) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Step切り替え
	/// </summary>
	public void changeStep( int step ) {
		step_ = step;
		stepCnt_ = 0;
	}

	/// <summary>
	/// 当たり判定 Block側から対応
	/// </summary>
	public void collision() {
		// A metal block collides only while in RIDEMOVE_MOVE, while a horizontal mover collides in
		// any step.
		if( type_ == TYPE_METALBLOCK || type_ == TYPE_MOVE_YOKO ) {
			if ((type_ == TYPE_METALBLOCK && step_ == STEP_RIDEMOVE_MOVE) || type_ == TYPE_MOVE_YOKO) {
				// 左右の壁判定
				//------------------------
				StageParts nowStageParts = StagePartsManager.getInstance().getNowStageParts();
				if (nowStageParts != null)
				{
					// Worked example of the wall clamp: with imgW_ 0.23 and a left wall at -1.6, a
					// block at x -1.55 has its left edge at -1.665, so it is placed at -1.485 and
					// its x velocity is reversed.
					if (transform.position.x - imgW_ / 2 < nowStageParts.getLeftWallX()) {
						transform.position = new Vector3 (imgW_ / 2 + nowStageParts.getLeftWallX(), transform.position.y, transform.position.z);
						v_ = new Vector3 ( -v_.x ,  v_.y ,  v_.z );
					}
					if (transform.position.x + imgW_ / 2 > nowStageParts.getRightWallX()) {
						transform.position = new Vector3 (-imgW_ / 2 + nowStageParts.getRightWallX(),transform.position.y, transform.position.z);
						v_ = new Vector3 ( -v_.x ,  v_.y ,  v_.z );
					}
				
					// ブロック同士の判定
					//------------------------
					if( isHitAble() == true ) {
						
						List<Block> blockList = BlockManager.getInstance().blockList_;
						BlockManager blockManager = BlockManager.getInstance();
						
						// 自分のindexを見つける
						int myIndex = blockManager.collision_blockList_high_.Count-1;
						for (int i=0; i<blockManager.collision_blockList_high_.Count; i++) {
							if (blockManager.collision_blockList_high_[i] == null) {
								continue;
							}

							if( id_ == blockManager.collision_blockList_high_[i].id_ ) {
								myIndex = i;
								break;
							}
						}
						
						if( myIndex != -1 ) {
							bool isHitBlock = false;
							
							// 前方向から当たり判定
							for( int i = myIndex; i < blockManager.collision_blockList_high_.Count; i++ ) {
								Block block = blockManager.collision_blockList_high_[i];
								if( block == null ) {
									continue;
								}
								
								if( id_ == block.id_ ) {
									continue;
								}
								
								// 当たり判定可能か
								if( block.isHitAble() == false ) {
									continue;
								}
								
								// 当たり判定
								isHitBlock = collisionBlock( ref block );
								if( isHitBlock == true ) {
									break;
								}
								else {
									// ここまで
									float py = Mathf.Abs( transform.position.y - block.transform.position.y );
									if( py >= 0.5f ) {
										break;
									}
								}
							}
							
							// 後ろから当たり判定
							if( isHitBlock == false ) {
								for( int i = myIndex - 1; i >= 0; i-- ) {
									Block block = blockManager.collision_blockList_high_[i];
									if( block == null ) {
										continue;
									}
									
									if( id_ == block.id_ ) {
										continue;
									}
									
									// 当たり判定可能か
									if( block.isHitAble() == false ) {
										continue;
									}
									
									
									// 当たり判定
									isHitBlock = collisionBlock( ref block );
									if( isHitBlock == true ) {
										break;
									}
									else {
										// ここまで
										float py = Mathf.Abs( transform.position.y - block.transform.position.y );
										if( py >= 0.5f ) {
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		else if( type_ == TYPE_MOVE_TATE ) {
			// 上下判定
			if( transform.position.y - imgH_ / 2 < StagePartsManager.GROUND_PY ) {
				// Vertical movers bounce between the ground line and 0.4 below GOAY_PY. The
				// velocity is flipped only when it points into the bound, so a block already
				// heading away is just clamped.
				transform.position = new Vector3( transform.position.x , imgH_ / 2 + StagePartsManager.GROUND_PY , transform.position.z );
				if( v_.y < 0 ) {
					v_ = new Vector3( v_.x , -v_.y , v_.z );
				}
			}
			if( transform.position.y + imgH_ / 2 > StagePartsManager.GOAY_PY - 0.4f ) {
				transform.position = new Vector3( transform.position.x , -imgH_ / 2 + StagePartsManager.GOAY_PY - 0.4f , transform.position.z );
				if( v_.y > 0 ) {
					v_ = new Vector3( v_.x , -v_.y , v_.z );
				}
			}

			// ブロック同士当たり判定
			if( isHitAble() == true ) {
				
				List<Block> blockList = BlockManager.getInstance().blockList_;
				BlockManager blockManager = BlockManager.getInstance();
				
				// 自分のindexを見つける
				int myIndex = blockManager.collision_blockList_high_.Count-1;
				// As in the horizontal case, a null entry is skipped while searching for this
				// block's own index.
				for (int i=0; i<blockManager.collision_blockList_high_.Count; i++) {
					if (blockManager.collision_blockList_high_[i] == null) {
						continue;
					}
					if( id_ == blockManager.collision_blockList_high_[i].id_ ) {
						myIndex = i;
						break;
					}
				}
				
				// Here an empty list is excluded by the Count check rather than by testing
				// myIndex.
				if( blockManager.collision_blockList_high_.Count > 0 ) {
					bool isHitBlock = false;
					
					// 前方向から当たり判定
					for( int i = myIndex; i < blockManager.collision_blockList_high_.Count; i++ ) {
						Block block = blockManager.collision_blockList_high_[i];
						if( block == null ) {
							continue;
						}
						
						if( id_ == block.id_ ) {
							continue;
						}
						
						// 当たり判定可能か
						if( block.isHitAble() == false ) {
							continue;
						}
						
						// 当たり判定
						isHitBlock = collisionBlock( ref block );
						if( isHitBlock == true ) {
							break;
						}
						else {
							// ここまで
							float py = Mathf.Abs( transform.position.y - block.transform.position.y );
							if( py >= 0.5f ) {
								break;
							}
						}
					}
					
					// 後ろから当たり判定
					if( isHitBlock == false ) {
						for( int i = myIndex - 1; i >= 0; i-- ) {
							Block block = blockManager.collision_blockList_high_[i];
							if( block == null ) {
								continue;
							}

							if( id_ == block.id_ ) {
								continue;
							}
							
							// 当たり判定可能か
							if( block.isHitAble() == false ) {
								continue;
							}

							// 当たり判定
							isHitBlock = collisionBlock( ref block );
							if( isHitBlock == true ) {
								break;
							}
							else {
								// ここまで
								float py = Mathf.Abs( transform.position.y - block.transform.position.y );
								if( py >= 0.5f ) {
									break;
								}
							}
						}
					}
				}
			}
		}
	}

	public void collisionPripare() {
		// Resets the contact count before this frame's rideChara() calls; collisionAfter() then
		// decides whether the rider is still present.
		rideCharaHitNum_ = 0;
	}

	public void collisionAfter() {
		rideCharaCount();
	}

	public void setNotHitCnt( bool isChara ) {
		notHitCnt_ = 0;
	}
	// 当たり判定可能か
	public bool isHitAble() {
		return ( notHitCnt_ == 0 );
	}

	/// <summary>
	/// Upper bound on the number of separation steps in collisionBlock.
	/// </summary>
	private static int chMaxNum = 100;

	/// <summary>
	/// 当たり判定
	/// </summary>
	private bool collisionBlock( ref Block b )
	{
		// 当たり判定
		bool isHit = chRectHitRect(transform.position, imgW_, imgH_ , b.transform.position, b.imgW_, b.imgH_);
		if (isHit == true) {
			if( type_ == TYPE_RIDE_FALL && step_ == STEP_RIDEFALL_FALL ) {
				return false;
			}
			if( b.type_ == TYPE_RIDE_FALL && b.step_ == STEP_RIDEFALL_FALL ) {
				return false;
			}

			if( type_ == TYPE_RIDE_FALL && step_ == STEP_RIDEFALL_WAIT2 ) {
				return false;
			}
			if( b.type_ == TYPE_RIDE_FALL && b.step_ == STEP_RIDEFALL_WAIT2 ) {
				return false;
			}

			// 速度逆転
			v_ = v_ * -1;
			b.v_ = b.v_ * -1;
			
			// 同じ向きならどっちかもう片方反転
			if (v_.x * b.v_.x > 0.0f) {
				b.v_.x *= -1;
			}
			if (v_.y * b.v_.y > 0.0f) {
				b.v_.y *= -1;
			}
			
			setNotHitCnt( false );
			b.setNotHitCnt( false );
			
			// Moves both blocks along their new velocities until the rectangles stop overlapping
			// or 100 steps pass. The method returns true only if the blocks still overlap after
			// 100 steps; a pair that separated returns false, so the caller's scan carries on.
			for(int i=0;i<chMaxNum;i++) {

				// 位置調整
				transform.position = transform.position + v_;
				b.transform.position = b.transform.position + b.v_;

				isHit = chRectHitRect(transform.position, imgW_, imgH_ , b.transform.position, b.imgW_, b.imgH_);
				if (isHit == true) {
					continue;
				}				
				break;
			}
		}

		return isHit;
	}

	/// <summary>
	/// 当たり判定
	/// </summary>
	private static bool chRectHitRect(Vector3 pos1, float width1, float height1, Vector3 pos2, float width2, float height2) {

		// Overlap test on the centres: two rectangles overlap unless the centre gap on x or on y
		// exceeds half their summed sizes, and touching edges count as a hit. For example, two
		// blocks 0.23 wide overlap while their x gap is 0.23 or less.
		float px = Mathf.Abs(pos1.x - pos2.x);
		
		if (px > width1 / 2  + width2 / 2) {
			return false;
		}
		
		float py = Mathf.Abs(pos1.y - pos2.y);
		
		if (py > height1 / 2 + height2 / 2) {
			return false;
		}
		
		return true;
	}
	
	// ========================================================================================================================

	/// <summary>
	/// 乗っているキャラがいるか
	/// </summary>
	public bool isCharacterRide() {
		if( rideCharaId_ == -1 ) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// キャラと当たり判定中はこの関数を呼ぶ
	/// </summary>
	public void rideChara(Character character)
	{
		// A change of rider restarts rideCnt_, so the ride timer belongs to one character; several
		// contacts from the same character in one frame only raise rideCharaHitNum_.
		if (character == null) {
			return;
		}
		
		// 上のキャラが変わったら
		if (rideCharaId_ != character.id_) {
			rideCnt_ = 0;
		}
		
		rideCharaId_  = character.id_;
		rideCharaHitNum_++;
		
	}

	public void rideCharaCount()
	{
		// 当たり判定が無くなったら
		if (rideCharaHitNum_ == 0) {
			rideCharaId_  = -1;
			rideCnt_ = 0;
		}
		
		if (isCharacterRide() == true) {
			rideCnt_++;
		}
		else {
			rideCnt_ = 0;
		}
	}
}
