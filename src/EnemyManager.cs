/*
 * Spawns enemies row by row for each stage, places them in the world and keeps a y-sorted copy for
 * collision checks. Start loads the sprite table and creates the collision list. getInstance finds
 * the scene object on first use and calls init to reset the enemy list and spawn cursor.
 * createEnemyList walks a stage's rows, decides per row from the gap since the previous spawn, and
 * hands each spawn to createEnemy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnemyManager : MonoBehaviour
{
	/// <summary>
	/// Row of the most recent spawn. Only init resets it, so the gap it measures carries over from
	/// one createEnemyList call to the next.
	/// </summary>
	public 		int 					priSetAddressY;
	public 		List<Enemy> 			enemyList_;

	public 		List<Enemy>				collision_enemyList_high_;
	/// <summary>
	/// createCollisionList rebuilds only while this is true, and clears it itself.
	/// </summary>
	public 		bool					updateCollisionList_;

	static 		EnemyManager 			instance_;

	/// <summary>
	/// Start fills this with two lists, one per ENEMY_FILENAME row, holding the sprites in file
	/// order.
	/// </summary>
	public static	List<List<Sprite>>	SpriteList_;

    public static string[][] ENEMY_FILENAME = new string[2][]{
        new string[] {
                "Game/enemy00_4",
                "Game/enemy00_5",
                "Game/enemy00_6",
                "Game/enemy00_7",
                "Game/enemy00_8",
                "Game/enemy00_9",
                "Game/enemy00_10",
                "Game/enemy00_11",
        },
         new string[] {
                "Game/enemy01_4",
                "Game/enemy01_5",
                "Game/enemy01_6",
                "Game/enemy01_7",
                "Game/enemy01_8",
                "Game/enemy01_9",
                "Game/enemy01_10",
                "Game/enemy01_11",
        },
    };

    /// <summary>
    /// Spawn chance in percent, indexed by rows since the last spawn: gaps 0–8 get 0 and gaps 9–15
    /// get 5, then 10. Any gap past the end clamps onto the final 100.
    /// </summary>
    static int[] CH_LINE_RATE =
	{
		0,0,0,0,0,0,0,0,0,
		5,5,5,5,5,5,5,
		10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,
		100
	};

	// Use this for initialization
	void Start ()
	{

		SpriteList_ = new List<List<Sprite>>();

        for (int i = 0; i < 2; ++i)
        {
            List<Sprite> spriteList = new List<Sprite>();
            for (int j = 0; j < ENEMY_FILENAME[i].GetLength(0); ++j)
            {
                Sprite sprite = GameSystem.GetSprite(ENEMY_FILENAME[i][j]);
                spriteList.Add(sprite);
            }
            SpriteList_.Add(spriteList);
        }

        collision_enemyList_high_ 	= new List<Enemy>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public static EnemyManager getInstance()
	{
		if (instance_ == null)
		{
			instance_ = (EnemyManager)GameObject.Find("EnemyManager").GetComponent("EnemyManager");
			instance_.init();
		}
		return instance_;
	}

	public void init()
	{
		priSetAddressY = 0;
		enemyList_ = new List<Enemy>();
	}

	public void delete()
	{
		if (enemyList_.Count > 0)
		{
			while (true)
			{
				if (enemyList_.Count == 0) break;
				Enemy enemy = enemyList_[0];
				// Index 0 is read again on each pass, so the loop only ends if each enemy.delete()
				// takes that enemy out of enemyList_.
				enemy.delete();
			}
			enemyList_.Clear();
		}
	}
	
	public void createEnemyList(int stageNumber)
	{
		// Truncation makes each stage 20 rows: stage 1 covers rows 20 to 39, and stage 0 starts at
		// row 10 of 0 to 19.
		int startAddressY = (int)(stageNumber * 20.000002f);
		int endAddressY = (int)((stageNumber + 1) * 20.000002f);
		if (stageNumber == 0) startAddressY = endAddressY / 2;		// １画面目では徐々に敵が出現するように、スタートからではなく真ん中以降に敵を設置
		
		for (int i = startAddressY; i < endAddressY; i++)
		{
			//------------------------
			// 曲線中間部分の敵を混雑させる
			//------------------------
			int overrange_rate = 0;
			int chAddressY = i - priSetAddressY;
			chAddressY = UtilGame.clamp(chAddressY, 0, CH_LINE_RATE.GetLength(0) - 1);
			// Example: with the last spawn at row 30, row 42 has a gap of 12 and a 5 percent
			// chance. An entry of 100 always spawns, because Random.value*100 never exceeds 100.
			// An entry of 0 skips unless Random.value is exactly 0.
			overrange_rate = CH_LINE_RATE[chAddressY];
			
			if (GameManager.getInstance().chEnemyMany)	overrange_rate += 60;			// チャレンジ特別仕様
			
			// 敵が出現するか否かを算出
			if (overrange_rate < Random.value * 100)
			{
				continue;
			}
			
			//------------------------
			// 敵の設置
			//------------------------
			if (i < 1)
			{
				continue;
			}
			
			// 一つ前に敵を設置した座標を更新
			priSetAddressY = i;							

			// 座標決定
			int addressX = (int)UtilGame.rateConvert(Random.value, 0f, 1f, BlockManager.blockBaseAddressX_[0], BlockManager.blockBaseAddressX_[1], true);
			// 敵の種類が変わるまで、一度の敵の設置する数
			int one_createNum = 1;
			// 敵のタイプ
			Vector3 worldPos = StagePartsManager.getWorldPos(new int[2] {addressX, i});
			int setType = Enemy.getEnemyType(worldPos.y);
			
			// 設置
			for (int j = 0; j < one_createNum; j++)
			{
				int addressX_ = addressX + j;
				if (addressX_ < BlockManager.blockBaseAddressX_[0] || addressX_ > BlockManager.blockBaseAddressX_[1])
				{
					continue;
				}
				
				createEnemy(setType, addressX + j, i);
			}
			
			if (GameManager.getInstance().chEnemyMany && Random.value * 100 < 80)
			{
				// Reached only after a spawn, so the retried row has a gap of 0 and spawns only on
				// the extra 60 percent.
				i--;
			}
		}
	}

	public void createEnemy(int setType, int addressX, int addressY)
	{
		Vector3 blockPos = StagePartsManager.getWorldPos( new int[2]{addressX, addressY} );
		float px = blockPos.x;
		float py = blockPos.y;
		
		float imgW = Enemy.TYPE_IMGDATA[setType][0];
		float imgH = Enemy.TYPE_IMGDATA[setType][1];
		
		Enemy enemy = Enemy._Instantiate(setType, addressX, addressY);
		
		enemy.transform.parent = transform;
		
		enemy.imgW_ = imgW / 100f;
		enemy.imgH_ = imgH / 100f;
		
		enemy.transform.position = new Vector3(px, py, -0.1f); // 一番近く
		enemy.transform.localScale = new Vector2(1f, 1f);

		
		// 一列ブロックシステム
		enemyList_.Add(enemy);

		// 移動の対象が右の位置にいるか左にいるか判定し、向く方向を設定しておく
		if (px * enemy.v_.x > 0) {
			// Flips the horizontal velocity when it has the same sign as the x position, so the
			// enemy heads toward x = 0; for example, px 1.5 with v_.x 0.02 becomes -0.02.
			enemy.v_ = new Vector3(-enemy.v_.x, enemy.v_.y, enemy.v_.z);
		}
	}

	//---------------------------
	// 当たり判定に使用するモンスターリストを作成する
	//---------------------------
	public void createCollisionList()
	{
		if (isUpdateCollisionList() == false)
		{
			return;
		}
		
		updateCollisionList_ = false;
		
		//----
		// 削除
		//----
		if (collision_enemyList_high_.Count > 0)
		{
			collision_enemyList_high_.Clear();
		}

        //----------
        // 追加
        //----------
        for (int i = 0; i < enemyList_.Count; i++)
        {
            if (enemyList_[i] == null)
            {
                continue;
            }
            collision_enemyList_high_.Add(enemyList_[i]);
        }
		

		//-----------
		// リスト
		//-----------
		collision_enemyList_high_.Sort( delegate(Enemy a, Enemy b) {
			// Sorts ascending by world y. The difference is scaled by 100 and truncated, so
			// enemies less than 0.01 apart compare as equal.
			float value = ( a.transform.position.y - b.transform.position.y ) * 100;
			return (int)(value);
		});
	}

	//----------------------
	// リスト作成判定
	//----------------------
	public bool isUpdateCollisionList()
	{
		return updateCollisionList_;
	}
}
