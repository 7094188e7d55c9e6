/*
 * Holds one stage's settings, parsed from a tab-separated record, together with the player's saved
 * progress on that stage. load fills the settings, while init, newGame and changeState manage the
 * progress fields and the found and new status. serialize and deserialize write and read only the
 * progress fields, in the same order. getAreaData resolves areaDataId_ as an index into
 * apdat_.areaData_.
 */
using UnityEngine;
using System.IO;

public class StageData {
	/// <summary>
	/// Bit values for flag_. They are distinct powers of two, so several can be combined in one
	/// flag_; newGame tests FLAG_INIT.
	/// </summary>
	public const int	FLAG_INIT = 1;
	public const int	FLAG_2LINE = 2;
	public const int	FLAG_2LINE_GOAL_OPPOSITE = 4;
	public const int	FLAG_2LINE_GOAL_RANDOM = 8;
	public const int	FLAG_3MAME_RANDOM = 16;

	public const int	STATE_UNFINDED	= 0;
	public const int	STATE_FINDED	= 1;
	public const int	STATE_PLAY		= 2;
	/// <summary>
	/// The clear state shares the value 2 with STATE_PLAY, so state_ cannot tell the two apart.
	/// </summary>
	public const int	STAGESTATE_CLEAR	= STATE_PLAY;

	public const int	WEATHERTYPE_RAIN	= 0;
	public const int	WEATHERTYPE_SNOW	= 1;
	public const int	WEATHERTYPE_SAKURA	= 2;
	public const int	WEATHERTYPE_MAPLE	= 3;
	public const int	WEATHERTYPE_NONE	= 4;

	[HideInInspector]
	public AppData2 apdat_;
	public long highScore_;
	public int starNum_;
	public int maxComboNum_;
	public int startNum_;
	public bool isClear_;

	public int getCoinNumMax_;
	public int		id_;
	public int		flag_;
	public int		state_;
	public int		stateCnt_;
	public bool		new_;

	public string name_;
	public int	areaDataId_;
	public int	stageNo_;
	public int	stageBackGroundDataId_;
	public int	soundId_;
	public int	difficult_;
	public int	baseSetType_;
	public int	enemyDifficult_;
	public int	blackHoleDifficult_;
	public int	itemGetNum_;
	public int	rivalNum_;
	public int[]	rivalAILv_;
	public int	weatherType_;
	public int	weatherParam_;
	public int	starDifficult_;
	public float	scrollSpeed_;
	public int	stageNum_;
	public float	guideH_;
	public int	guideRandom_;
	public int[]	shakeRate_;
	public float[]	lenMin_;
	public float[]	lenMax_;
	public int[]	itemRate_;
	public int itemRateTop_;
	public int itemRateBetween_;
	public int itemRateBeziCoin_;
	public int enemyRateTop_;
	public int enemyRateBetween_;
	public int enemyRateBackHole_;
	public float	backHoleLineH_;
	public int[][]	blockTypeRate_;
	public int[][]	blockBuildRate_;

	public StageData() {
		apdat_ = AppData2.getInstance();
	}

	public StageData(string src) {
		apdat_ = AppData2.getInstance();
		load(src);
	}

	/// <summary>
	/// Consumes 41 tab-separated columns in a fixed order through setRow. A short record throws
	/// IndexOutOfRangeException and a malformed number throws FormatException. float.Parse without
	/// a format provider follows the current culture's decimal separator.
	/// </summary>
	public void load(string src){
		int setRow = 0;
		string[] parameters = StringUtil2.split(src, "\t");

		id_ = int.Parse(parameters[setRow++]);
		name_ = parameters[setRow++];
		areaDataId_ = int.Parse(parameters[setRow++]);
		stageNo_ = int.Parse(parameters[setRow++]);
		stageBackGroundDataId_ = int.Parse(parameters[setRow++]);
		soundId_ = int.Parse(parameters[setRow++]);
		difficult_ = int.Parse(parameters[setRow++]);
		baseSetType_ = int.Parse(parameters[setRow++]);
		enemyDifficult_ = int.Parse(parameters[setRow++]);
		blackHoleDifficult_ = int.Parse(parameters[setRow++]);
		itemGetNum_ = int.Parse(parameters[setRow++]);
		rivalNum_ = int.Parse(parameters[setRow++]);
		rivalAILv_ = new int[2];
		rivalAILv_[0] = int.Parse(parameters[setRow++]);
		rivalAILv_[1] = int.Parse(parameters[setRow++]);
		weatherType_ = int.Parse(parameters[setRow++]);
		weatherParam_ = int.Parse(parameters[setRow++]);
		starDifficult_ = int.Parse(parameters[setRow++]);
		scrollSpeed_ = float.Parse(parameters[setRow++]);
		stageNum_ = int.Parse(parameters[setRow++]);
		guideH_ = float.Parse(parameters[setRow++]);
		guideRandom_ = int.Parse(parameters[setRow++]);
		shakeRate_ = new int[2];
		shakeRate_[0] = int.Parse(parameters[setRow++]);
		shakeRate_[1] = int.Parse(parameters[setRow++]);
		lenMin_ = new float[2];
		lenMin_[0] = float.Parse(parameters[setRow++]);
		lenMin_[1] = float.Parse(parameters[setRow++]);
		lenMax_ = new float[2];
		lenMax_[0] = float.Parse(parameters[setRow++]);
		lenMax_[1] = float.Parse(parameters[setRow++]);
		itemRate_ = new int[2];
		itemRate_[0] = int.Parse(parameters[setRow++]);
		itemRate_[1] = int.Parse(parameters[setRow++]);
		itemRateTop_ = int.Parse(parameters[setRow++]);
		itemRateBetween_ = int.Parse(parameters[setRow++]);
		itemRateBeziCoin_ = int.Parse(parameters[setRow++]);
		enemyRateTop_ = int.Parse(parameters[setRow++]);
		enemyRateBetween_ = int.Parse(parameters[setRow++]);
		enemyRateBackHole_ = int.Parse(parameters[setRow++]);
		backHoleLineH_ = float.Parse(parameters[setRow++]);
		blockTypeRate_ = new int[6][];
		int[] rate0 = StringUtil2.splitIntegers(parameters[setRow++], "&");
		int[] rate1 = StringUtil2.splitIntegers(parameters[setRow++], "&");
		// Pairs the two &-lists column-wise. With rate0 1&2&3&4&5&6 and rate1 7&8&9&10&11&12,
		// blockTypeRate_[2] becomes {3, 9}. Each list needs at least six entries, and any extra
		// entries are ignored.
		for(int loop = 0; loop < 6; loop+=1){
			blockTypeRate_[loop] = new int[2];
			blockTypeRate_[loop][0] = rate0[loop];
			blockTypeRate_[loop][1] = rate1[loop];
		}
		blockBuildRate_ = new int[10][];
		int[] rate2 = StringUtil2.splitIntegers(parameters[setRow++], "&");
		int[] rate3 = StringUtil2.splitIntegers(parameters[setRow++], "&");
		// Same column-wise pairing as blockTypeRate_, but with ten entries taken from each list.
		for(int loop = 0; loop < 10; loop+=1){
			blockBuildRate_[loop] = new int[2];
			blockBuildRate_[loop][0] = rate2[loop];
			blockBuildRate_[loop][1] = rate3[loop];
		}
		flag_ = int.Parse(parameters[setRow++]);
	}

	public AreaData getAreaData() {
		return apdat_.areaData_[areaDataId_];
	}

	/// <summary>
	/// Resets the progress fields only; new_ and stateCnt_ keep their current values.
	/// </summary>
	public void init(){
		state_ = STATE_UNFINDED;
		highScore_ = 0;
		starNum_ = 0;
		maxComboNum_ = 0;
		startNum_ = 0;
		isClear_ = false;
		getCoinNumMax_ = 0;
	}

	public void newGame() {
		init();
		// init has just set state_ to STATE_UNFINDED, so changeState sets new_ to true. The next
		// line clears it, so a stage that is available from the start is found without being
		// marked new.
		if(BitUtil2.check(flag_, FLAG_INIT)) {
			changeState(STATE_FINDED);
			new_ = false;
		}
	}

	/// <summary>
	/// new_ is raised only when leaving STATE_UNFINDED; later state changes leave it as it is.
	/// stateCnt_ restarts at 0 on every call.
	/// </summary>
	public void changeState(int state){
		if(state_ == STATE_UNFINDED) {
			new_ = true;
		}

		state_ = state;
		stateCnt_ = 0;
	}

	/// <summary>
	/// Writes seven progress values: state, high score as a long, stars, max combo, startNum_, the
	/// clear flag and the coin count. deserialize must read them in exactly this order and type, or
	/// every later value is misread.
	/// </summary>
	public void serialize(BinaryWriter bw) {
		//状態
		StreamUtil2.writeInt(bw, state_);
		//ハイスコア
		StreamUtil2.writeLong(bw, highScore_);
		//星の数
		StreamUtil2.writeInt(bw, starNum_);
		//最大コンボ数
		StreamUtil2.writeInt(bw, maxComboNum_);
		StreamUtil2.writeInt(bw, startNum_);
		//クリア状態
		StreamUtil2.writeBoolean(bw, isClear_);
		//取得予定コイン数
		StreamUtil2.writeInt(bw, getCoinNumMax_);

		
	}

	/// <summary>
	/// Mirrors serialize. The settings from load are not restored here, so they must come from the
	/// data record.
	/// </summary>
	public void deserialize(BinaryReader br) {
		//状態
		state_ = StreamUtil2.readInt(br);
		//ハイスコア
		highScore_ = StreamUtil2.readLong(br);
		//星の数
		starNum_ = StreamUtil2.readInt(br);
		//最大コンボ数
		maxComboNum_ = StreamUtil2.readInt(br);
		startNum_ = StreamUtil2.readInt(br);
		//クリア状態
		isClear_ = StreamUtil2.readBoolean(br);
		//取得予定コイン数
		getCoinNumMax_ = StreamUtil2.readInt(br);

	}

}
