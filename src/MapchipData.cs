/*
 * Holds one map tile definition parsed from a tab-separated text record, together with class-wide
 * integer constants and offset tables used when placing and drawing tiles. Both constructors fetch
 * the shared AppData2 instance. The string constructor then hands the record to load, which fills
 * the per-tile fields in a fixed column order. drawMapchip and drawMapchip2 look a tile up by id
 * in apdat_.mapchipData_ and forward to the static draw_mapchip overloads. The static tile
 * references and tables are shared by every instance rather than stored per tile.
 */
using UnityEngine;

public class MapchipData{

	[HideInInspector]
	public AppData2 apdat_;
	public int		id_;
	public int		flag_;
	public int		state_;
	public int		stateCnt_;
	public bool		new_;
	public string	name_;
	public int		img_;
	public int		seb_;
	public int		depth_;
	/// <summary>
	/// Jagged array with four rows. Each row is an int list split from one &amp;-separated column,
	/// so rows may differ in length.
	/// </summary>
	public int[][]	depthOption_;

	public int	coverDrawFrameOff_;
	public int	coverDrawNum_;

	public int	animeStartFrame_;
	public int	animeDrawNum_;
	public int	animeDrawMa_;

	public int		baseGameDataId_;

	/// <summary>
	/// Four rows, each holding an x,y pair, read from eight consecutive columns in row-major order.
	/// </summary>
	public int[,]	offPos_;
	public int		spInfo_;
	public int[]	routeNotDirect_;
	public int		movableBlockType_;

	public int		groundMapchipInfo_;
	public int		autoDoorInfo_;
	public int		counterInfo_;
	public int		wallInfo_;
	public int		buildAreaInfo_;
	public int		floorColorInfo_;
	public int		buildAreaColorInfo_;
	public int		windowInfo_;
	public int		spDrawInfo_;
	public int		mapchipAnimeType_;
	public int		buildLayoutPattern_;
	public int		clerkUsePosDataId_;
	public int		buildMathDataId_;
	public int[]	seasonInfo_;
	public int[]	wallPutInfo_;

	public int dataIndex_;

	/// <summary>
	/// Static, so one set of these references is shared by all MapchipData instances rather than
	/// held per tile.
	/// </summary>
	public static MapchipData skyMapchipData;
	public static MapchipData clerkUsePosMapchipData;
	public static MapchipData[] baseRoadMapchipData;
	public static MapchipData baseRoadOutMapchipData;
	public static MapchipData baseRoadOutWalkMapchipData;
	public static MapchipData[] buildAreaMapchipData;
	public static MapchipData[] autoDoorDatas;
	public static MapchipData[] counterDatas;
	public static MapchipData[] wallDatas;

	public Vector3[] offGPos;
	
	/// <summary>
	/// Bit values for flag_. Each is a distinct power of two, so several can be combined in one
	/// flag_ and tested separately with a mask.
	/// </summary>
	public static int FLAG_GROUND	  		= 1;
	public static int FLAG_ROAD	  			= 2;
	public static int FLAG_OUTMAP			= 4;
	public static int FLAG_INSTORE			= 8;
	public static int FLAG_BUILDABLE_ROAD	= 16;	// 経路、または業現地が建築可能
	public static int FLAG_CLERKUSEPOS		= 32;
	public static int FLAG_BASE_ROAD		= 64;
	public static int FLAG_BASE_ROAD_OUT	= 128;
	public static int FLAG_BASE_ROAD_OUTWALK= 256;
	public static int FLAG_BASE_BUILDAREA   = 512;
	public static int FLAG_GM_DISPLAYANIME  = 1024;	// GM表示中のアニメあり設定
	public static int FLAG_GM_UPDOWN  		= 2048;	// ブロックセット可上下
	public static int FLAG_GM_COVERDRAW  	= 4096;	// カバー表示（マップチップによって、一部のマップチップの上に更に描画される必要がある場合）
	public static int FLAG_GM_ANIMEDRAW  	= 8192;	// アニメ表示（マップチップによって、動きがある）

	public static int SPINFO_NONE			= 0;
	public static int SPINFO_ENTRANCE_LEFT	= 1;
	public static int SPINFO_ENTRANCE_RIGHT	= 2;

	public static int ROUTE_PASS			= 0;
	public static int ROUTE_NOT_PASS		= 1;
	
	public static int MOVABLEBLOCKTYPE_ROAD				= 0;
	public static int MOVABLEBLOCKTYPE_GAMEMACHINE 		= 1;
	public static int MOVABLEBLOCKTYPE_OUTOBJ	   		= 2;

	public static int GROUNDMAPCHIPINFO_NONE 		= 0;
	public static int GROUNDMAPCHIPINFO_INSTORE 	= 1;
	public static int GROUNDMAPCHIPINFO_OUTSTORE 	= 2;
	public static int GROUNDMAPCHIPINFO_OUTSTOREWALK= 3;
	public static int GROUNDMAPCHIPINFO_OUT_SP1		= 4;
	public static int GROUNDMAPCHIPINFO_OUT_SP2		= 5;
	public static int GROUNDMAPCHIPINFO_ENTRANCE00	= 6;
	public static int GROUNDMAPCHIPINFO_ENTRANCE01	= 7;
	public static int GROUNDMAPCHIPINFO_ENTRANCE02	= 8;
	public static int GROUNDMAPCHIPINFO_ENTRANCE03	= 9;

	public static int USEDIRECT_NG					= 0;
	public static int USEDIRECT_OK					= 1;

	/// <summary>
	/// Six rows of three ints, grouped in pairs under the labels beside them.
	/// </summary>
	public static int[,] AUTODOOR_OFFPOS_CLOSE = {
		{ 35, 19, -1},	// 横
		{ 23, 13, -1},
		{ 36, 11, -1},	// 左
		{ 24, 17, -1},
		{ 60, 19,  0},	// 縦
		{ 19, -2,  0},
	};
	
	/// <summary>
	/// Static field initializers run in textual order. These two must stay above
	/// AUTODOOR_OFFPOS_OPEN; if moved below it, they would still be 0 when that table is built.
	/// </summary>
	private static int tempX = 10;
	private static int tempY = 5;
	/// <summary>
	/// Row-for-row counterpart of AUTODOOR_OFFPOS_CLOSE. The first two columns are shifted by
	/// amounts built from tempX and tempY, and the third column becomes -61 or -1. Row 0 gives
	/// 35-(10+4+2)=19 and 19-(5+2+1)=11.
	/// </summary>
	public static int[,] AUTODOOR_OFFPOS_OPEN = {
		{ 35 - (tempX + 4 + 2), 19 - (tempY + 2 + 1), -61},	// 横
		{ 23 + (tempX + 4),     13 + (tempY + 2),     -61},
		{ 36 - (tempX + 2 + 4), 11 + (tempY + 1 + 2), -61},	// 左
		{ 24 + (tempX + 2 + 4), 17 - (tempY + 1 + 2), -61},
        { 60 - (tempX + 4),     19 - (tempY + 2),     -1},	// 縦
		{ 19 + (tempX + 6),     -2 + (tempY + 3),     -1},
	};

	public static int[] COUNTER_DEPTH = new int[4];

	public static int WALLINFO_NONE			= -1;
	public static int WALLINFO_UP			= 0;
	public static int WALLINFO_LEFT			= 1;
	public static int WALLINFO_LEFTDOWN		= 2;
	public static int WALLINFO_DOWN			= 3;
	public static int WALLINFO_RIGHT		= 4;
	public static int WALLINFO_RIGHTUP		= 5;
	public static int WALLINFO_MAX			= 6;

	public static int BUILDAREAINFO_NONE	= -1;
	public static int BUILDAREAINFO_BASE 	= 0;
	public static int BUILDAREAINFO_OUT1	= 1;
	public static int BUILDAREAINFO_OUT2	= 2;

	public static int AUTODOOR_ALPHA		= 200;
	public static int WINDOW_ALPHA			= 200;

	public static int[,] WINDOWINFO_POS = {
		{ 19, -23, 0 },
		{ 12, -23, 1 },
		{ -1, -29, 1 },
	};

	public static int[,] WINDOWINFO_POS_CORNER = {
		{ 31, -29, 0 },
		{ 1, -30, 1 },
	};

	public static int[,] WINDOWINFO_POS_AUTODOOR = {
		{ 44,  11, 2 },
		{ 38,   7, 2 },
	};
	
	
	
	/// <summary>
	/// Indexed [group][row][column]: three groups, each of two rows of five ints.
	/// </summary>
	public static int[,,] WALLPUTINFO_POS = {
		{
			{ 18, -22, 0, 0, 0 },
			{ 24, -22, 1, 0, 0 },
		},
		{
			{ 18, -22, 0, 0, 0 },
			{ 24, -22, 1, 0, 0 },
		},
		{	// ここから本当はマイナス方向なんだけど描画順を考慮して同じ方向にしときます
			{ 29, -16, 0, 0, 0 },
			{ 23, -16, 1, 0, 0 },
		},
	};

	public static int SPDRAWINFO_NORMAL	= -1;
	public static int SPDRAWINFO_BIG00	= 0;

	public static int MAPCHIPANIMETYPE_NONE	= -1;
	public static int MAPCHIPANIMETYPE_ANIME	= 0;
	public static int MAPCHIPANIMETYPE_BIG00	= 1;

	public static int BUILDLAYOUTPATTERN_NORMAL	= 0;
	public static int BUILDLAYOUTPATTERN_BIG	= 1;
	public static int BUILDLAYOUTPATTERN_FLOOR	= 2;


	public static int SEASONINFO_TYPE 	= 0;
	/// <summary>
	/// Each value is derived from the one before it, so SEASONINFO_INDEX is 1 and SEASONINFO_MAX is
	/// 2. load sizes seasonInfo_ with SEASONINFO_MAX and therefore reads two columns for it.
	/// </summary>
	public static int SEASONINFO_INDEX	= SEASONINFO_TYPE + 1;
	public static int SEASONINFO_MAX  	= SEASONINFO_INDEX + 1;

	public static int SEASONINFOTYPE_NONE 			= 0;
	public static int SEASONINFOTYPE_SPRING_WINTER	= 1;
	public static int SEASONINFOTYPE_YEAR			= 2;

	public static int WALLPUTINFO_TYPE 	= 0;
	/// <summary>
	/// Same derivation as the season constants: WALLPUTINFO_MAX is 2, so load reads two columns
	/// into wallPutInfo_.
	/// </summary>
	public static int WALLPUTINFO_INDEX	= WALLPUTINFO_TYPE + 1;
	public static int WALLPUTINFO_MAX  	= WALLPUTINFO_INDEX + 1;

	public static int WALLPUTINFOTYPE_NONE 					= 0;
	public static int WALLPUTINFOTYPE_TRUMPET				= 1;
	public static int WALLPUTINFOTYPE_TRUMPET_CORNER		= 2;
	public static int WALLPUTINFOTYPE_BAND					= 3;


	public static int DISPMODE_INSERT = 0;
	public static int DISPMODE_NOW    = 1;


	public MapchipData(){
		apdat_ = AppData2.getInstance();
	}

	public MapchipData(string src){
		apdat_ = AppData2.getInstance();
		load(src);
	}

	/// <summary>
	/// Splits src on tabs and consumes the columns in order through setRow, 45 in total. Inserting,
	/// removing or reordering a column shifts every later field. A short record throws
	/// IndexOutOfRangeException and a non-numeric column throws FormatException from int.Parse; in
	/// both cases the fields read before it stay set.
	/// </summary>
	public void load(string src){
		
		int setRow = 0;
		string[] parameters = StringUtil2.split(src, "\t");
		
		id_		= int.Parse(parameters[setRow++]);
		name_	= parameters[setRow++];
		img_	= int.Parse(parameters[setRow++]);
		seb_	= int.Parse(parameters[setRow++]);

		// 合成深度情報はローカル変数にできない為ここで設定
		depth_ = int.Parse(parameters[setRow++]);
		depthOption_ = new int[4][];	//深度オプション情報
		for(int loop = 0; loop < 4; loop++){
			depthOption_[loop] = StringUtil2.splitIntegers(parameters[setRow++], "&");	//深度オプション
		}

		coverDrawFrameOff_ = int.Parse(parameters[setRow++]);
		coverDrawNum_ = int.Parse(parameters[setRow++]);

		animeStartFrame_ = int.Parse(parameters[setRow++]);
		animeDrawNum_ = int.Parse(parameters[setRow++]);
		animeDrawMa_ = int.Parse(parameters[setRow++]);

		baseGameDataId_ = int.Parse(parameters[setRow++]);

		offPos_ = new int[4 ,2];
		for(int loop = 0; loop < 4; loop++){
			offPos_[loop, 0] = int.Parse(parameters[setRow++]);
			offPos_[loop, 1] = int.Parse(parameters[setRow++]);
		}
		spInfo_ = int.Parse(parameters[setRow++]);
		routeNotDirect_ = StringUtil2.splitIntegers(parameters[setRow++], "&");
		movableBlockType_ = int.Parse(parameters[setRow++]);
		groundMapchipInfo_ = int.Parse(parameters[setRow++]);
		autoDoorInfo_ = int.Parse(parameters[setRow++]);
		counterInfo_= int.Parse(parameters[setRow++]);
		wallInfo_= int.Parse(parameters[setRow++]);
		buildAreaInfo_= int.Parse(parameters[setRow++]);
		floorColorInfo_= int.Parse(parameters[setRow++]);
		buildAreaColorInfo_= int.Parse(parameters[setRow++]);
		windowInfo_= int.Parse(parameters[setRow++]);
		spDrawInfo_ = int.Parse(parameters[setRow++]);
		mapchipAnimeType_ = int.Parse(parameters[setRow++]);
		buildLayoutPattern_= int.Parse(parameters[setRow++]);
		clerkUsePosDataId_= int.Parse(parameters[setRow++]);
		buildMathDataId_= int.Parse(parameters[setRow++]);
		seasonInfo_= new int[SEASONINFO_MAX];
		for(int loop = 0; loop < seasonInfo_.Length; loop++){
			seasonInfo_[loop]= int.Parse(parameters[setRow++]);
		}
		wallPutInfo_ = new int[WALLPUTINFO_MAX];
		for(int loop = 0; loop < wallPutInfo_.Length; loop++){
			wallPutInfo_[loop] = int.Parse(parameters[setRow++]);
		}
		dataIndex_ = int.Parse(parameters[setRow++]);
		// flag_ is the last column in the record even though it is declared near the top of the
		// class.
		flag_ = int.Parse(parameters[setRow++]);

		// After load, buildAreaInfo_ never holds OUT1 or OUT2: a value of 1 or 2 is rewritten to
		// NONE (-1), while BASE (0) and any other value pass through unchanged.
		if(buildAreaInfo_ == MapchipData.BUILDAREAINFO_OUT1 || buildAreaInfo_ == MapchipData.BUILDAREAINFO_OUT2) {
			buildAreaInfo_ = MapchipData.BUILDAREAINFO_NONE;
		}
	}

	/// <summary>
	/// Ignores this instance's own fields. The tile is fetched from apdat_.mapchipData_ by
	/// mapchipId and drawn in DISPMODE_NOW with a null gameDisplayMode and depth 0.
	/// </summary>
	public void drawMapchip(Graphics g, int dx, int dy, int mapchipId, int mapchipFrame) {

		MapchipData mapchipData = apdat_.mapchipData_[mapchipId];
		draw_mapchip(g, dx, dy, mapchipFrame, mapchipData, DISPMODE_NOW, null, 0);
	}

	public void drawMapchip2(Graphics g, int cx, int cy, int mapchipId, int inversion) {
		MapchipData mapchipData = apdat_.mapchipData_[mapchipId];

		// Turns the centre x into the draw origin by subtracting 30, so cx 100 gives dx 70. y is
		// used unchanged, and inversion is passed in the frame argument.
		int dx = cx - 30;
		int dy = cy;

		draw_mapchip(g, dx, dy, inversion, mapchipData, DISPMODE_NOW, null, 0);
	}
	
	public int getAbleInDirect() {
		return 2;
	}
	
	/// <summary>
	/// Swaps 0 with 2 and 1 with 3: 0 gives 2-0=2, and 3 gives 4-3=1. Inputs outside 0 to 3 also
	/// produce values, for example 4 gives 0.
	/// </summary>
	public static int getDirectChange(int direct) {
			if(direct == 0 || direct == 2) {
				return 2 - direct;
			}
			return 4 - direct;
	}
	
	/// <summary>
	/// Swaps 1 and 3 by returning 4 minus the frame. Every other frame, including 0 and 2, is
	/// returned as is.
	/// </summary>
	public static int getDirectFromMapchipFrame(int mapchipFrame) {
		if(mapchipFrame == 1 || mapchipFrame == 3) {
			return 4 - mapchipFrame;
		} else {
			return mapchipFrame;
		}
	}

	public static void setting_mapchipDataOffGPos(){
	}

	/// <summary>
	/// Forwards to the nine-argument overload with dark set to false.
	/// </summary>
	public static void draw_mapchip(Graphics g, int ox, int oy, int frame, MapchipData mapchipData, int dispMode, int[] gameDisplayMode, int depth) {
		draw_mapchip(g, ox, oy, frame, mapchipData, dispMode, gameDisplayMode, depth, false);
	}
	
	public static void draw_mapchip(Graphics g, int ox, int oy, int frame, MapchipData mapchipData, int dispMode, int[] gameDisplayMode, int depth, bool dark) {
	}
}
