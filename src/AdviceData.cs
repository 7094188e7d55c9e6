/*
 * Holds one advice entry parsed from a tab-separated row, plus its saved appearance state, and
 * draws one advice to show as a popup. pushAdvice filters the entries in AppData2's advice array
 * by the flag for the requested moment, by the once-only rule and by each entry's condition
 * script. It then makes a weighted random pick, marks the pick active and pushes a popup under the
 * given parent. Only state_ goes into the save stream, so parsing rebuilds every other field each
 * run. setting caches the first entry flagged for game clear in data_gameClearData_.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class AdviceData {
    [HideInInspector]
    public AppData2			apdat_;
    public int      id_;
    public int      flag_;
    public int      state_;	            //状態
    public int      stateCnt_;	        //継続フレーム
    public bool     new_;	            //初めてのもの
    public string   name_;
    /// <summary>
    /// Condition script parsed by EventData.readScript; pushAdvice passes it to
    /// AppData2.checkTermScript and skips the entry when that returns false.
    /// </summary>
    public int[][]  termsScript_;
    /// <summary>
    /// Extra draw weight at stage select; pushAdvice adds 1, so a value of 0 still gives a weight
    /// of 1.
    /// </summary>
    public int      stageSelect_randomValue_;
    public int      gameStart_randomValue_;
    public int      imgIndex_;
    public string   explain_;

	static public AdviceData data_gameClearData_;

    //フラグ
    public const int FLAG_APPEAR_GAMECLEAR   = 1 << 0;   //ゲームクリアで出現
    public const int FLAG_APPEAR_STAGESELECT = 1 << 1;   //ステージセレクトで出現
    public const int FLAG_APPEAR_STAGESTART  = 1 << 2;   //ゲームスタートで出現
    public const int FLAG_ONCE_ONLY          = 1 << 3;   //一度のみ
    public const int FLAG_ENDING1            = 1 << 4;   //エンディング１
    public const int FLAG_ENDING2            = 1 << 5;   //エンディング２

    //状態
    public const int STATE_NOT_ACT	= 0;	//未出現	
    public const int STATE_ACT		= 1;	//出現	

    //アドバイスのタイプ
    public const int ADVICETYPE_STAGESELECT = 0;
    public const int ADVICETYPE_STAGESTART  = 1;
    public const int ADVICETYPE_GAMECLEAR       = 2;



    // コンストラクタ
    public AdviceData()
    {
		apdat_ = AppData2.getInstance();
    }


    // コンストラクタ
    public AdviceData(string src)
    {
		apdat_ = AppData2.getInstance();
        load(src);
    }


    //-------------------------------------------
    // ロード
    //-------------------------------------------
    public void load(string src) {
        // Fields are read in fixed order by the running index c: id, name, condition script,
        // stage-select weight, game-start weight, image index, explanation, flags. A row with
        // fewer than eight fields throws on the index, and a non-numeric number field throws in
        // int.Parse.
        int c = 0;
        string[] n = StringUtil2.split(src, "\t");
        id_		   = int.Parse(n[c++]);
        name_      = n[c++];
        termsScript_ = EventData.readScript(n[c++]);
        stageSelect_randomValue_   = int.Parse(n[c++]);
        gameStart_randomValue_     = int.Parse(n[c++]);
        imgIndex_  = int.Parse(n[c++]);
        explain_   = n[c++];
        // When the tag appears anywhere, the first six characters (the tag's length) are dropped,
        // so this expects the tag at the very start; <br> then becomes a newline.
        if (explain_.IndexOf("<po=m>") != -1) { explain_ = explain_.Substring(6); }
        explain_   = explain_.Replace("<br>","\n");
        flag_      = int.Parse(n[c++]);
    }


    //-------------------------------------------
    // セーブ
    //-------------------------------------------
    public void serialize(BinaryWriter bw) {
        // Writes only state_; deserialize must read the same single int at the same position in
        // the stream.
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
        state_   = STATE_NOT_ACT;
    }


    //-------------------------------------------
    // 新規にゲームを開始する
    //-------------------------------------------
    public void newGame() {
        init();
    }


    //-------------------------------------------
    // 状態変化
    //-------------------------------------------
    public void changeState(int state) {
        state_   = state;
        stateCnt_   = 0;
    }



	/// <summary>
	/// Candidate pairs of {id, weight}, cleared at the start of each pushAdvice call.
	/// </summary>
	static public List<int[]> adviceList_ = new List<int[]>();
	/**
	 * アドバイスポップアップをペアレントゲームオブジェクトにpushする
	 */ 
	static public void pushAdvice(	int adviceType,
									GameObject parent_gameObject )
	{
	    AppData2 apdat = AppData2.getInstance();

		//
		//	抽選処理
		//
		adviceList_.Clear();
		foreach(AdviceData adviceData in apdat.adviceData_) {
			// Base weight of 1; the game-clear type, and any type value not handled below, keeps
			// it at 1 and skips no entry for flags.
			int randomValue = 1;
			if(adviceType == ADVICETYPE_STAGESELECT) {
				if(!BitUtil2.check(adviceData.flag_, FLAG_APPEAR_STAGESELECT)) {
					continue;
				}
				randomValue += adviceData.stageSelect_randomValue_;
			} else if(adviceType == ADVICETYPE_STAGESTART) {
				if(!BitUtil2.check(adviceData.flag_, FLAG_APPEAR_STAGESTART)) {
					continue;
				}
				randomValue += adviceData.gameStart_randomValue_;
			} else if(adviceType == ADVICETYPE_GAMECLEAR) {
				if(!BitUtil2.check(adviceData.flag_, FLAG_APPEAR_GAMECLEAR)) {
					continue;
				}
			}
			
			//一度のみ
			if(adviceData.state_ == AdviceData.STATE_ACT && BitUtil2.check(adviceData.flag_, FLAG_ONCE_ONLY)) {
				continue;
			}
			
			//出現条件をチェック
			if(!apdat.checkTermScript(adviceData.termsScript_)) {
				continue;
			}
			// Stores id_, which is later used as the index into adviceData_, so ids must match
			// array positions.
			adviceList_.Add(new int[]{adviceData.id_, randomValue});
		}
		
		//抽選対象がなければここで終了
		if(adviceList_.Count == 0) {
			return;
		}
		
		//ランダム処理
		int allCnt = 0;
		int randomIndex = 0;
		for(int i=0; i<adviceList_.Count; i++) {
			int[] data = adviceList_[i];
			allCnt   += data[1];
		}
		
		//	乱数
        randomIndex = UnityEngine.Random.Range(0, allCnt);
		
		AdviceData currentAdviceData = null;
		for(int i=0; i<adviceList_.Count; i++) {
			int[] data = adviceList_[i];
			if(randomIndex < data[1]) {
				currentAdviceData = apdat.adviceData_[data[0]];
				break;
			}
			randomIndex -= data[1];
		}
		if(currentAdviceData == null) {
			return;
		}
		
		//状態チェンジ
		currentAdviceData.changeState(AdviceData.STATE_ACT);
		
		//アドバイスポップアップを
		SubForm2 subForm = SubForm2._Instantiate((int)SubForm2.ID.APPEAR_ADVICE);
		subForm.adviceData_ = currentAdviceData;
		subForm.createWindow();
		
		SubForm2.push(subForm.gameObject, parent_gameObject);


		// The save counters are raised only for stage-select and stage-start popups; nothing here
		// writes the save to storage.
		if (adviceType == ADVICETYPE_STAGESELECT)
		{
		    apdat.save_.ints[(int)DataSaveInt.ADVICE_COUNT_SELECT ]++;
		}
		if (adviceType == ADVICETYPE_STAGESTART)
		{
		    apdat.save_.ints[(int)DataSaveInt.ADVICE_COUNT_START ]++;
		}


	}

	static public void setting() {
	    AppData2 apdat = AppData2.getInstance();
		// Stops at the first match, so with several game-clear entries only the earliest in the
		// array is cached; with none, the static field keeps its previous value.
		for(int i=0; i<apdat.adviceData_.GetLength(0); i++ ) {
			AdviceData adviceData = apdat.adviceData_[i];
			if(BitUtil2.check(adviceData.flag_, FLAG_APPEAR_GAMECLEAR)) {
				data_gameClearData_ = adviceData;	//クリア時用データ
				break;
			}
		}
	}

}
