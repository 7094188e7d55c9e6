/*
 * Creates, tracks and destroys the stage's Block objects and the pieces they break into.
 * createBlockList fills rows of stage addresses with runs of blocks. For each row, random draws,
 * height-based weights and GameManager switches decide whether to place blocks, where, how many
 * and of which type. createBlock registers each block in blockList_, and createCollisionList
 * copies that list into collision_blockList_high_, sorted by height, for Block.collision(). The
 * setBreakBlock overloads replace a block with a 3 by 3 grid of BlockParts and push the piece
 * nearest the hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockManager : MonoBehaviour {


	public static string[] BLOCK_FILENAME = {
		"Game/Scaffold_Normal" , 
		"Game/Scaffold_Fall" , 
		"Game/Scaffold_Impassable" , 
		"Game/Scaffold_Mov_L" , 
		"Game/Scaffold_Mov_V" 
	};

	// 任意ブロックが生成されるアドレス
	private static int[] CH_LINE_RATE = { 0 , 95 , 55 , 70 , 70 ,100 };
	
	/// <summary>
	/// Alternates normal and horizontal-moving types while chBlockMoveYoko is on; it is static and
	/// never reset here, so the alternation continues across stages.
	/// </summary>
	private static int chBlockMoveYokoCnt = 0;

	/// <summary>
	/// Filled by setBlockBaseAddressX(); createBlockList reads it, so that method must run first.
	/// </summary>
	public static int[] blockBaseAddressX_ = null;		// ステージ左右

	private static BlockManager instance_ = null;

	public  List<Block> blockList_ = null;

	/// <summary>
	/// The last row that received blocks; createBlockList indexes CH_LINE_RATE by the number of
	/// rows since then.
	/// </summary>
	public int priSetAddressY;
	
	public UnityEngine.Sprite[] blockSprite_ = null;
	
	
	/// <summary>
	/// Shared scratch weights for getBlockType, one per block type.
	/// </summary>
	public static int[] TYPE_DATA_RATE_ARY = new int[Block.TYPE_MAX];

	public static List<Sprite> SpriteList_ = null;

	// ========================================================================================================================
	void Start () {
		// collision_blockList_high_ is created here rather than in init(), so createCollisionList
		// needs Start to have run.
		collision_blockList_high_ = new List<Block> ();
	}
	
	void Update () {
	}

	private static int[] BLOCKBUILDNUM_ARY = new int[Block.BLOCKBUILD_MAX];
	
	public List<Block> collision_blockList_high_ = null;

	/// <summary>
	/// インスタンス取得
	/// </summary>
	public static BlockManager getInstance() {
		if (instance_ == null) {
			// Looks up the GameObject named BlockManager on first use and calls init() once.
			instance_ = (BlockManager)GameObject.Find("BlockManager").GetComponent("BlockManager");
			instance_.init();
		}
		
		return instance_;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void init()
	{
		blockList_ = new List<Block>();
		
		priSetAddressY = 0;
	}

	public void delete()
	{
		if( blockList_.Count > 0 ) {
			// Each Block.delete() removes that block from blockList_, so taking index 0 repeatedly
			// empties the list.
			while( true ) {
				if(blockList_.Count == 0 ) {
					break;
				}
				
				Block block = blockList_[0];
				block.delete();
			}
			blockList_.Clear();
		}
	}

	public void setBlockBaseAddressX()
	{
		// The playfield runs from the cell just inside x -1.6 on the left to the cell at x 1.6 on
		// the right.
		int[] adL = StagePartsManager.getAddress( new Vector3( -1.6f , 0f , 0f ) );
		int[] adR = StagePartsManager.getAddress( new Vector3( 1.6f , 0f , 0f ) );
		
		blockBaseAddressX_ = new int[2];
		blockBaseAddressX_[0] = adL[0] + 1;
		blockBaseAddressX_[1] = adR[0];
	}

	public void createBlockList ( int stageNumber ) {
		// Each stage covers 20 rows; for example, stage 1 spans rows 20 to 39. Stage 0 starts
		// halfway, at row 10.
		int addressYIni = (int)(stageNumber * 20.000002f);
		int addressYEnd = (int)((stageNumber + 1) * 20.000002f);
		if (stageNumber == 0) {
			addressYIni = addressYEnd / 2;
		}
		for (int i=addressYIni; i<addressYEnd; i++) {
			int rate = 0;
			// 確率
			int pIndex = (i - priSetAddressY);
			pIndex = UtilGame.clamp( pIndex , 0 , CH_LINE_RATE.GetLength( 0 ) - 1 );
			rate = CH_LINE_RATE[pIndex];
			
			if( GameManager.getInstance().chBlockOnlyLeft == true ) {
				if (pIndex >= 3) {
					rate = 100;
				} else {
					rate = 0;
				}
			}

			// A row is skipped when rate < Random.value*100, so rate 100 always places and rate 0
			// places only when the draw is exactly 0.
			if ( rate < ( UnityEngine.Random.value * 100f ) ) {
				continue;
			}
			
			if( i <= 0 ) {
				continue;
			}

			// ブロック生成
			priSetAddressY = i;
			
			// X座標
			int setAddressX = (int)UtilGame.rateConvert( UnityEngine.Random.value, 0f, 1f, blockBaseAddressX_[0] , blockBaseAddressX_[1], true );
			if( GameManager.getInstance().chBlockOnlyLeft == true ) {
				setAddressX = blockBaseAddressX_[0];
			}
			
			// 数
			int num = 1;
			// Run lengths come out as one block 10% of the time, two 15%, three 50%, four 20% and
			// five 5%.
			int numRate = (int)( UnityEngine.Random.value * 100f ) ;
			if( numRate < 10 ) {
				num = 1;
			} else if( numRate < 25 ) {
				num = 2;
			} else if( numRate < 75 ) {
				num = 3;
			} else if( numRate < 95 ) {
				num = 4;
			} else {
				num = 5;
			}
			
			if( GameManager.getInstance().chBlockMany == true ) {
				num = 10;
			}

			// type
			Vector3 wPos = StagePartsManager.getWorldPos( new int[]{ setAddressX , i } );
			int type = getInstance().getBlockType( wPos.y );
			if( GameManager.getInstance().chBlockOnlyLeft == true && type == Block.TYPE_MOVE_YOKO ) {
				type = Block.TYPE_NORMAL;
				num = 3;
			}
			if( GameManager.getInstance().chBlockMoveYoko == true ) {
				type = ( ( chBlockMoveYokoCnt % 2 ) == 0 ? Block.TYPE_NORMAL : Block.TYPE_MOVE_YOKO );
				chBlockMoveYokoCnt ++;
			}
			if( GameManager.getInstance().chBlockOnlyFall == true ) {
				type = Block.TYPE_RIDE_FALL;
			}
			
			// 横方向を決める
			int numRateX = ( ( UnityEngine.Random.value * 100f ) < 50f ? 1 : -1 );
			
			// セット
			for(int numCh=0; numCh<num; numCh++) {
				int chNum = numCh * numRateX;
				int addX = setAddressX + chNum;
				// Cells outside the playfield, or already holding a block, are skipped, so a run
				// can end up shorter than num.
				if( addX < blockBaseAddressX_[0] || addX > blockBaseAddressX_[1] ) {
					continue;
				}

				if (isExistBlockAddress ( setAddressX+chNum , i) == true) {
					continue;
				}
				
				createBlock (type, setAddressX + chNum, i);
			}
			
			// y方向に上がる
			if ( ( UnityEngine.Random.value * 100f ) < 50 ) {
				// Half the time i is decremented, so the loop's i++ revisits the same row; that
				// row just received blocks, so pIndex is 0 and rate is 0 there.
				i += -1;
			}
			else {
			}
		}
	}
	
	public Block createBlock(int setType , int addressX , int addressY)
	{
		Vector3 wPos = StagePartsManager.getWorldPos( new int[]{ addressX , addressY } );
		float posX = wPos.x;
		float posY = wPos.y;
		
		// Blocks are sized 24 by 24: localScale is 24 divided by the sprite's texture-rect size,
		// so a 48-pixel sprite would get scale 0.5.
		float width = 24.0f;
		float height = 24.0f;
		Block block = Block._Instantiate( setType , addressX , addressY );
		block.transform.parent = this.transform;
		
		SpriteRenderer spr = block.gameObject.GetComponent<SpriteRenderer> ();
		
		float w = spr.sprite.textureRect.width;
		float h = spr.sprite.textureRect.height;
		block.rect_ = new Rect (posX, posY, width, height);
		block.gameObject.transform.position = new Vector3 (posX, posY, 0);
		block.gameObject.transform.localScale = new Vector2 (width / w, height / h);
		
		// The block is added only after Block._Instantiate, so its getId() call did not see the
		// block itself.
		blockList_.Add( block );
		
		return block;
	}
	
	public void setBreakBlock( Block block , Character character ) {
		int Horizontal1Ch = 3;
		int Verticality1Ch = 3;
		// These are integer divisions: pieces are 10 by 10 units (0.1 world units after dividing
		// by 100), and each piece shows a 16 by 6 pixel region of the source texture.
		float blockWidth = 30 / Horizontal1Ch;
		float blockHeight = 30 / Verticality1Ch;
		float BrockImgWidth = 50 / Horizontal1Ch;
		float BrockImgHeight = 19 / Verticality1Ch;
		
		float power = 150f;
		
		int getY = -1;
		int getX = -1;
		float nowMinDis = float.MaxValue;
		if( character == null ) {
			// With no character, the centre piece (1, 1) is the one pushed.
			getX = Horizontal1Ch/2;
			getY = Verticality1Ch/2;
		}
		else {
			for (int yy=0; yy < Verticality1Ch; yy++) {
				for (int xx=0; xx < Horizontal1Ch; xx++) {
					// Piece centres sit at offsets of -0.10, 0 and 0.10 from the block centre on
					// each axis.
					float posX = block.transform.position.x - 0.15f + (blockWidth * xx + blockWidth / 2) / 100;
					float posY = block.transform.position.y - 0.15f + (blockHeight * yy + blockHeight / 2) / 100;
					
					float dis = Vector3.Distance( new Vector3(posX , posY , 0f) , character.transform.position );
					if( dis < nowMinDis ) {
						nowMinDis = dis;
						getY = yy;
						getX = xx;
					}
				}
			}
		}
			
		for (int yy=0; yy < Verticality1Ch; yy++) {
			for (int xx=0; xx < Horizontal1Ch; xx++) {
				float posX = block.transform.position.x - 0.15f + (blockWidth * xx + blockWidth / 2) / 100;
				float posY = block.transform.position.y - 0.15f + (blockHeight * yy + blockHeight / 2) / 100;
				
				BlockParts parts = BlockParts._Instantiate();
				parts.transform.position = new Vector3(posX , posY);
				float srcX = BrockImgWidth * xx;
				// Source rows are counted from the top of the image, so the bottom piece (yy 0)
				// shows source row 2.
				float srcY = BrockImgHeight * (Verticality1Ch-1 - yy);
				parts.setImageData (block, blockWidth, blockHeight, srcX, srcY, BrockImgWidth, BrockImgHeight);
				
				if (yy == getY && xx == getX) {
					float rrPower = power;
					Vector3 dir = Vector3.zero;
					if( character == null ) {
						dir = new Vector3(0,1); 
						// Without a character, the push goes straight up at 20% of the power: 150
						// × 20 / 100 = 30.
						rrPower = rrPower * 20 / 100;
					}
					else {
						// With a character, the push follows the direction of the character's
						// velocity; a character standing still gives a zero vector and so no push.
						dir = character.rigidbody2D.velocity.normalized;
					}
					parts.rigidbody2D.AddForce(new Vector2(rrPower * dir.x, rrPower * dir.y));
				}
			}
		}
	}
	
	public void setBreakBlock( Block fallBlock , GameObject hitObj ) {
		int Horizontal1Ch = 3;
		int Verticality1Ch = 3;
		float blockWidth = 30 / Horizontal1Ch;
		float blockHeight = 30 / Verticality1Ch;
		float BrockImgWidth = 50 / Horizontal1Ch;
		float BrockImgHeight = 19 / Verticality1Ch;
		
		float power = 50f;
		
		int getY = -1;
		int getX = -1;
		float nowMinDis = float.MaxValue;
		for (int yy=0; yy < Verticality1Ch; yy++) {
			for (int xx=0; xx < Horizontal1Ch; xx++) {
				float posX = fallBlock.transform.position.x - 0.15f + (blockWidth * xx + blockWidth / 2) / 100;
				float posY = fallBlock.transform.position.y - 0.15f + (blockHeight * yy + blockHeight / 2) / 100;
				
				float dis = Vector3.Distance( new Vector3(posX , posY , 0f) , hitObj.transform.position );
				if( dis < nowMinDis ) {
					nowMinDis = dis;
					getY = yy;
					getX = xx;
				}
			}
		}
		
		for (int yy=0; yy < Verticality1Ch; yy++) {
			for (int xx=0; xx < Horizontal1Ch; xx++) {
				float posX = fallBlock.transform.position.x - 0.15f + (blockWidth * xx + blockWidth / 2) / 100;
				float posY = fallBlock.transform.position.y - 0.15f + (blockHeight * yy + blockHeight / 2) / 100;
				
				BlockParts parts = BlockParts._Instantiate();
				parts.transform.position = new Vector3(posX , posY);
				float srcX = BrockImgWidth * xx;
				float srcY = BrockImgHeight * (Verticality1Ch-1 - yy);
				parts.setImageData (fallBlock, blockWidth, blockHeight, srcX, srcY, BrockImgWidth, BrockImgHeight);
				
				if (yy == getY && xx == getX) {
					float rrPower = power;
					// This overload pushes the piece nearest hitObj with power 50, in the
					// direction from the block towards hitObj.
					Vector3 dir = (hitObj.transform.position-fallBlock.transform.position).normalized;
					parts.rigidbody2D.AddForce(new Vector2(rrPower * dir.x, rrPower * dir.y));
				}
			}
		}
	}

	/// <summary>
	/// アドレスが存在するかどうか
	/// </summary>
	public bool isExistBlockAddress( int addressX , int addressY ) {
		List<Block> tBlockList = blockList_;
		
		for (int i=0; i<tBlockList.Count; i++) {
			Block block = tBlockList [i];
			
			// Compares against address_, which Block keeps updated from its current position.
			if (block.address_[0] == addressX && block.address_[1] == addressY) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// どのタイプのブロックにするか
	/// </summary>
	public int getBlockType( float posY )
	{
		StagePartsManager sm = StagePartsManager.getInstance();
		// heightRate sets, for each type, a weight between blockTypeAryMin and blockTypeAryMax;
		// the index that UtilGame.getAryRateIndex2 returns from these weights is the chosen type.
		int heightRate = sm.getHeightRate( posY );
		
		if( GameManager.getInstance().chBlockNormalNone == true ) {
			// A local copy with TYPE_NORMAL's weight set to zero, which leaves the shared array
			// untouched.
			int[] addressConvert = new int[ TYPE_DATA_RATE_ARY.GetLength(0) ];
			for(int i=0;i<TYPE_DATA_RATE_ARY.GetLength(0);i++)
			{
				addressConvert[i] = (int)UtilGame.rateConvert( heightRate , 0f , 100f , sm.blockTypeAryMin[i] , sm.blockTypeAryMax[i] , true );
			}
			addressConvert[Block.TYPE_NORMAL] = 0;
			int rateIndex = UtilGame.getAryRateIndex2( addressConvert );
			
			return rateIndex;
		}
		else {
			for(int i=0;i<TYPE_DATA_RATE_ARY.GetLength(0);i++)
			{
				TYPE_DATA_RATE_ARY[i] = (int)UtilGame.rateConvert( heightRate , 0f , 100f , sm.blockTypeAryMin[i] , sm.blockTypeAryMax[i] , true );
			}

			int rateIndex = UtilGame.getAryRateIndex2( TYPE_DATA_RATE_ARY );
			
			return rateIndex;
		}
	}
	
	/// <summary>
	/// 1行に並べるブロック数。1-10
	/// </summary>
	public int getBlockBuildNum( float posY )
	{
		StagePartsManager sm = StagePartsManager.getInstance();
		int heightRate = sm.getHeightRate( posY );
		
		for(int i=0;i<BLOCKBUILDNUM_ARY.GetLength(0);i++)
		{
			BLOCKBUILDNUM_ARY[i] = (int)UtilGame.rateConvert( heightRate , 0f , 100f , sm.blockNumMin[i] , sm.blockNumMax[i] , true );
		}

		int rateIndex = UtilGame.getAryRateIndex2( BLOCKBUILDNUM_ARY );
		
		// Adds 1 so that weight index 0 stands for a single block.
		return (rateIndex + 1);
	}

	public void createCollisionList() {
		if( collision_blockList_high_.Count > 0 ) {
			collision_blockList_high_.Clear();
		}

		for (int i=0; i<blockList_.Count; i++) {
			if( blockList_[i] == null ) {
				continue;
			}

			collision_blockList_high_.Add( blockList_[i] );
		}
		collision_blockList_high_.Sort ((Block a, Block b) => {
			// Sorts by ascending y; the difference is scaled by 100 and truncated, so blocks less
			// than 0.01 apart compare as equal. For example, a gap of 0.005 gives 0.
			return (int)( (a.transform.position.y - b.transform.position.y)*100 );
		} );
	}
}
