/*
 * Holds one area parsed from a tab-separated row and tracks whether it has been found, with only
 * that state persisted. newGame resets the state and opens areas flagged as initial, and
 * changeState raises new_ when an area leaves the unfound state.
 */
using UnityEngine;
using System.IO;

public class AreaData {
    [HideInInspector]
    public AppData2			apdat_;
    public int      id_;
    public int      flag_;
    public int      state_;	            //状態
    public int      stateCnt_;	        //継続フレーム
    public bool     new_;	            //初めてのもの
    public string   name_;
    public int      areaNo_;
    public string   explain_;

    //フラグ
    public const int FLAG_INIT                 = 1 << 0;    //初期エリア
	public const int FLAG_2LINE                = 1 << 1;    //線で2分割
	public const int FLAG_2LINE_GOAL_OPPOSITE  = 1 << 2;    //ゴールが分割線の反対側
	public const int FLAG_2LINE_GOAL_RANDOM    = 1 << 3;    //ゴールが分割線のランダム(2つ分割線がある場合は無視)
	public const int FLAG_3MAME_RANDOM         = 1 << 4;    //3つの豆ランダム

    //状態
    public const int STATE_UNFINDED	= 0;	//未発見
    public const int STATE_FINDED	= 1;	//発見
    /// <summary>
    /// Aliases so callers can speak of closed and open areas with the same values as unfound and
    /// found.
    /// </summary>
    public const int AREASTATE_CLOSE = STATE_UNFINDED;
    public const int AREASTATE_OPEN = STATE_FINDED;

    // コンストラクタ
    public AreaData()
    {
		apdat_ = AppData2.getInstance();
    }


    // コンストラクタ
    public AreaData(string src)
    {
		apdat_ = AppData2.getInstance();
        load(src);
    }


    //-------------------------------------------
    // ロード
    //-------------------------------------------
    public void load(string src) {
        int c = 0;
        // Fields in order: id, name, area number, explanation, flags; a missing or non-numeric
        // number field throws.
        string[] n = StringUtil2.split(src, "\t");
        id_		   = int.Parse(n[c++]);
        name_      = n[c++];
        areaNo_    = int.Parse(n[c++]);
        explain_   = n[c++];
        flag_      = int.Parse(n[c++]);
    }


    //-------------------------------------------
    // セーブ
    //-------------------------------------------
    public void serialize(BinaryWriter bw) {
        // Only state_ is saved; new_ and stateCnt_ are not restored by deserialize.
        StreamUtil2.writeInt(bw, state_);
    }
    //-------------------------------------------
    // ロード
    //-------------------------------------------
    public void deserialize(BinaryReader br) {
        state_      = StreamUtil2.readInt(br);
    }


    //-------------------------------------------
    // 初期化
    //-------------------------------------------
    public void init() {
        state_   = STATE_UNFINDED;
    }


    //-------------------------------------------
    // 新規にゲームを開始する
    //-------------------------------------------
    public void newGame() {
        init();
		if(BitUtil2.check(flag_ , FLAG_INIT)) {
			// changeState sets new_ because the state was just reset to unfound, so the next line
			// clears it again; areas open from the start are not marked new.
			changeState(STATE_FINDED);
			new_ = false;
		}
	}


    //-------------------------------------------
    // 状態変化
    //-------------------------------------------
    public void changeState(int state) {
		// Checks the old state before overwriting it, so only a transition out of unfound sets
		// new_; calling this on an already found area leaves new_ as it is.
		if(this.state_ == STATE_UNFINDED) {
			new_ = true;
		}
        state_   = state;
        stateCnt_   = 0;
    }

}
