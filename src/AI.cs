/*
 * Decides, on each call, whether an automated character should press, hold or release its touch
 * input, and which pull vector to use. setKeyInfo sorts the character's state into three cases:
 * release while pulling, aim and press when a pull is allowed and a wait count has run out, or do
 * nothing. The aim comes from a shared static list of AIRecords, each pairing a pull vector with
 * the displacement it produced; decidePullVec interpolates between the two records closest to the
 * wanted displacement. recordStart and recordStop add new pairs to that list while the character
 * plays, so setting must create the list before any character aims.
 */
using UnityEngine;
using System.Collections.Generic;

// --------------------------------------
// AI

public class AI : MonoBehaviour {
	/// <summary>
	/// Rows give the min and max wait counts at AI levels 0, 50 and 100; getAIData_goWait
	/// interpolates between adjacent rows.
	/// </summary>
	public static int[][] AI_DATA_GOWAIT 					 = new int[][]{new int[]{50, 70}, new int[]{30, 50}, new int[]{2, 5}};	// 突入する瞬間待ち秒数
	/// <summary>
	/// Jump combo rates at AI levels 0, 50 and 100, compared against a roll from 0 to 100
	/// inclusive.
	/// </summary>
	public static int[]   AI_DATA_JUMPCOMBORATE 			 = new int[]{10, 30, 80};	// ジャンプコンボする確率
	/// <summary>
	/// Once the list exceeds this size, saveAiRecord drops the oldest entry.
	/// </summary>
	private static int	  SAVE_AIRECORD_MAX					 = 50;					// AIRecordの保存数限界
	
	// AMEFT
	public const int AMEFT_CNT   = 0;
	public const int AMEFT_TIME  = 1;
	public const int AMEFT_JUMPLINE_H = 2;
	public const int AMEFT_MAX   = 3;
 
	// RECORD
	public const int RECORD_STATE 		= 0;
	public const int RECORD_STATECNT 	= 1;
	public const int RECORD_MAX  		= 2;
	public const int RECORDSTATE_NORMAL = 0;
	public const int RECORDSTATE_RECORD = 1;
	
	// PROC
	private const int PROCTYPE_PULL		= 0;
	private const int PROCTYPE_PULLABLE = 1;
	private const int PROCTYPE_NOTPULL 	= 2;
	
	/// <summary>
	/// Shared by every AI instance, so the records one character adds shape how all the others aim.
	/// </summary>
	public	static 	List<AIRecord> aiRecordList_;	// 記録したAIRecord

	public 	Vector3  	 goalPos_;
	/// <summary>
	/// Pull vector: index 0 is x, index 1 is y, each within -1 to 1 once decided.
	/// </summary>
	public	float[]	 	 pullDis_;	// pull移動量
	public 	bool	 	 isJumpComboOk_;			// ジャンプコンボするかどうか
	public	int[] 		 ameft_;					// 休憩系
	public  GameObject 	 obj_puposePos_line_;		// 目的地まで線
	public  GameObject[] obj_puposePos_point_;		// 目的地まで点
	public 	int[] 		 record_;					// 移動ベクトル記録
	/// <summary>
	/// The record still waiting for recordStop to fill in its displacement.
	/// </summary>
	public	AIRecord  	 aiRecord_;					// 現在移動中のAIRecord
	public	int			 aiLv_;						// AIレベル

	// --------------------------------------
	// インスタンス化
	public static AI _Instantiate(){
		GameObject go_ai 	= (GameObject)Instantiate(Resources.Load("Prefabs/game/AI"));
		AI 		   ai 	= (AI)go_ai.GetComponent("AI");
		ai.init();
		return ai;
	}
	// 初期化
	public void init(){
		goalPos_	 		 = new Vector3();
		pullDis_	 		 = new float[2];
		isJumpComboOk_ 		 = false;
		ameft_ 				 = new int[AMEFT_MAX];
		
		// 500 thousandths gives 0.5 world units of clearance when getAmeftGoalPos looks for a
		// block above the character.
		ameft_[AMEFT_JUMPLINE_H] = 500;
		
		// The route line and the two route points exist only in local development builds.
		if(StagePartsManager.getInstance().LOCAL_DEVELOP){
			obj_puposePos_line_	 = (GameObject)Instantiate(Resources.Load("Prefabs/game/Route_line"));
			obj_puposePos_point_ = new GameObject[2];
			for(int i = 0; i < obj_puposePos_point_.GetLength(0); i++){
				obj_puposePos_point_[i] = (GameObject)Instantiate(Resources.Load("Prefabs/game/Route_guideLinePos"));
			}
		}
		
		record_				 = new int[RECORD_MAX];
		aiRecord_			 = null;
		aiLv_				 = 0;
	}
	
	// --------------------------------------
	// 毎フレームのキー入力
	public static void setKeyInfo(Character character, ref bool isTouchDown_, ref bool isTouchStay_, ref bool isTouchUp_){
		// Clearing all three outputs first means every call returns a fresh decision for this
		// frame.
		isTouchDown_ = false;
		isTouchStay_ = false;
		isTouchUp_ = false;
		
		bool isJampOk = false;
		// A pull is allowed from state 0 or 1 in two cases: a combo was rolled and the jump-only
		// check passes, or the ground-only check passes and gameValue_[12] is at least 10.
		if(character.state_ == 1 || character.state_ == 0){
			if(character.ai_.isJumpComboOk_ && character.isStatePullAbleJampOnly()){
				isJampOk = true;
			}
			if(character.isStatePullAbleGroundOnly() && character.gameValue_[12] >= 10){	// 壁ジャンプ系は
				isJampOk = true;
			}
		}
		// 処理分け
		int procType = 0;
		// State 2 takes priority, so a character already pulling is always released, even when a
		// pull is also allowed.
		if(character.state_ == 2){
			procType = PROCTYPE_PULL;
		}
		else if(isJampOk){
			procType = PROCTYPE_PULLABLE;
		}
		else{
			procType = PROCTYPE_NOTPULL;
		}
		
		// 記録
		if(character.ai_.record_[RECORD_STATE] == RECORDSTATE_RECORD && character.gameValue_[5] == 1){	// 記録中は
			// Because && binds tighter than ||, recording stops either when a non-combo pull
			// becomes possible again or when the character is below the recorded goal and falling.
			if(!character.ai_.isJumpComboOk_ && procType == PROCTYPE_PULLABLE || (character.transform.position.y < character.ai_.aiRecord_.goalPos_.y && character.rigidbody2D.velocity.y < 0)){	// コンボOKでない＆＞ジャンプコンボなら
				// プルが起きた時またはゴールよりも低い位置になったとき
				bool isPulled = !character.ai_.isJumpComboOk_ && procType == PROCTYPE_PULLABLE;
				// Landing somewhere that allows a pull raises the jump line; falling short lowers
				// it, so the next goal is chosen nearer.
				if(isPulled){
					character.ai_.amefto_front();
				}
				else{
					character.ai_.amfto_back();
				}
				character.ai_.recordStop(character);
			}
		}
		// 処理
		if(procType == PROCTYPE_PULL){	// プルすべき状態なら
			// Releasing the touch ends the pull that an earlier touch down started.
			isTouchUp_ = true;
		}
		else if(procType == PROCTYPE_PULLABLE){	// プル可能な状態なら
			// The character waits while the counter climbs toward its target; when the target is
			// reached, the counter resets and a new target is drawn for the next wait.
			bool isAmeftOutKeep = AI.ameft(character);
			if(isAmeftOutKeep){
				character.ai_.ameft_[AMEFT_CNT] = 0;
				character.ai_.ameft_[AMEFT_TIME] 	 = AI.getAIData_goWait(character);
				
				// Example: a jump line of 500 gives jumpH 0.5, so only blocks more than 0.5 units
				// above the character count as goals.
				float jumpH = character.ai_.ameft_[AMEFT_JUMPLINE_H]/1000f;
				Vector3 goalPos = getAmeftGoalPos(character, jumpH);
				character.ai_.goalPos_  = new Vector3(goalPos.x, goalPos.y, goalPos.z);// 有効上限を高さにして目標を決定
				// This must come before recordStart and before the combo check below, because it
				// sets both pullDis_ and isJumpComboOk_.
				AI.decidePullVec(character);	// お気持ち引力でpull方向を決める
				AI.setPurposeLine(character);
				if(!character.ai_.isJumpComboOk_){	// ジャンプコンボしない時の決定時の方式
					character.ai_.recordStart(character);
				}
				isTouchDown_ = true;
			}
		}
		else{
			
		}
	}
	// プル情報
	public static void setPullInfo(Character character, ref float dx, ref float dy){
		dx = character.ai_.pullDis_[0];
		dy = character.ai_.pullDis_[1];
	}
	// 休憩が入るのか
	public static bool ameft(Character character){
		// The counter goes up by one on each call, so the target is a number of calls rather than
		// a time. Its target starts at zero, so the first call returns true.
		character.ai_.ameft_[AMEFT_CNT]++;
		if(character.ai_.ameft_[AMEFT_CNT] >= character.ai_.ameft_[AMEFT_TIME]){
			return true;	
		}
		return false;
	}
	// 目的位置取得
	public static Vector3 getAmeftGoalPos(Character character, float jumpH){
		List<Block> blockList = BlockManager.getInstance().collision_blockList_high_;
		// ジャンプ可能な点の中で一番高い場所を取る
		int goalIndex = -1;
		// Takes the first non-null block in list order that is higher than the character plus
		// jumpH, not a search over all blocks.
		for(int i = 0; i < blockList.Count; i++){
			if(blockList[i] == null){
				continue;
			}
			
			if(character.transform.position.y + jumpH < blockList[i].transform.position.y){	// キャラクターの上ならば
				goalIndex = i;
				break;
			}
		}
		if(goalIndex == -1){
			// With no block high enough, the AI aims at a random x between -1 and 1, 0.5 above the
			// stage goal height.
			return new Vector3(Random.Range(-1f, 1f), GameManager.getInstance().getGoalPy() + 0.5f, 0);// x:ランダム値
		}
		else{
			return new Vector3(blockList[goalIndex].transform.position.x, blockList[goalIndex].transform.position.y + 0.5f, blockList[goalIndex].transform.position.z);
		}
	}
	
	// 方向とパワー決定
	public static void decideDirectAndPower(Character character){
		Vector3 goalPos = character.ai_.goalPos_;
		// 計算
		float param_xTodirect = 0.5f;
		// Aims through a control point halfway across in x and raised by the gaps. Example:
		// character (0,0), goal (2,2), with the height gap -2 mapping to 0 power: newV is (1,1),
		// so before scaling the pull is (-0.707,-0.707).
		float param_yToPower = UtilGame.rateConvert(character.transform.position.y - goalPos.y, -2, 2, 0f, 1f, true);
		float newVX = (character.transform.position.x + goalPos.x)/2f;
		float newVY = character.transform.position.y + Mathf.Abs(character.transform.position.x - goalPos.x) * param_xTodirect
												+ Mathf.Abs(character.transform.position.y - goalPos.y) * param_yToPower;
		Vector3 newV = new Vector3(newVX, newVY, 0);
		
		Vector3 v = new Vector3((newV - character.transform.position).x, (newV - character.transform.position).y, 0);
		Vector3 dirVec = v.normalized;
		// A random length from 0.5 to 1.5 varies the strength. The components are negated so the
		// pull points away from the travel direction, then clamped to -1..1.
		float   random_pow = Random.Range(0.5f, 1.5f);
		dirVec *= random_pow;
		
		float dix_dir = UtilGame.clamp(-dirVec.x, -1, 1);
		float dix_pow = UtilGame.clamp(-dirVec.y, -1, 1);
		
		// The combo roll below uses the level-based rate, so higher AI levels chain jumps more
		// often.
		character.ai_.pullDis_[0] = dix_dir;
		character.ai_.pullDis_[1] = dix_pow;
		
		// ジャンプコンボ判定
		character.ai_.isJumpComboOk_ = Random.Range(0, 101) < getAIData_jumpRate(character);
	}

	// AIRecordから引っ張る
	public static void decidePullVec(Character character){
		// Works backward from the wanted displacement from the character to the goal: it finds
		// recorded moves whose measured displacement was closest and blends their pull vectors.
		Vector3 goalPos = character.ai_.goalPos_;
		Vector2 keyVec 	= new Vector2(goalPos.x - character.transform.position.x, goalPos.y - character.transform.position.y);
		
		// keyVecから見た各レコードの距離を調べる
		foreach(AIRecord aiRecord in aiRecordList_){
			// dis_ is written onto the shared records and is only meaningful until the next call
			// overwrites it.
			aiRecord.dis_ = Vector2.Distance(aiRecord.disVec_, keyVec);
		}
		// 2ポイント選出
		float minDis = int.MaxValue;
		// Strict less-than means that on equal distances the earlier record, which is the older
		// one, wins.
		int firstMinIndex = -1;
		for(int i = 0; i < aiRecordList_.Count; i++){
			if(aiRecordList_[i].dis_ < minDis){
				minDis = aiRecordList_[i].dis_;
				firstMinIndex = i;
			}
		}
		float secondMinDist = int.MaxValue;
		int	  secondMinIndex = -1;
		// Skipping the first index means the second pick can have the same distance as the first,
		// but never the same record.
		for(int i = 0; i < aiRecordList_.Count; i++){
			if(i == firstMinIndex){
				continue;
			}
			if(aiRecordList_[i].dis_ < secondMinDist){
				secondMinDist = aiRecordList_[i].dis_;
				secondMinIndex = i;
			}
		}
		// 補正
		AIRecord firstAiRecord  = aiRecordList_[firstMinIndex];
		AIRecord secondAiRecord = aiRecordList_[secondMinIndex];
		// x and y are interpolated separately, each mapping the wanted component between the two
		// records' displacements onto their pull components, then clamped to -1..1.
		float dix_dir = UtilGame.rateConvert(keyVec.x, firstAiRecord.disVec_.x, secondAiRecord.disVec_.x, firstAiRecord.pullVec_.x, secondAiRecord.pullVec_.x, false);
		dix_dir = UtilGame.clamp(dix_dir, -1, 1);
		float dix_pow = UtilGame.rateConvert(keyVec.y, firstAiRecord.disVec_.y, secondAiRecord.disVec_.y, firstAiRecord.pullVec_.y, secondAiRecord.pullVec_.y, false);
		dix_pow = UtilGame.clamp(dix_pow, -1, 1);
		
		// Unlike decideDirectAndPower, the combo chance here is a flat 35 out of 101 and does not
		// depend on level.
		character.ai_.pullDis_[0] = dix_dir;
		character.ai_.pullDis_[1] = dix_pow;
		
		// ジャンプコンボ判定
		character.ai_.isJumpComboOk_ = Random.Range(0, 101) < 35;
	}
	
	// 目的地まで点線
	public static void setPurposeLine(Character character){
		// Drawn only when debug commands are on and screenshot mode is off.
		if(!mySystem.common.Config.DEBUG_CMD || mySystem.common.Config.DEBUG_SCREENSHOT){
			return;
		}
		if(StagePartsManager.getInstance().LOCAL_DEVELOP){
			character.ai_.obj_puposePos_line_.GetComponent<LineRenderer>().renderer.enabled = true;
			character.ai_.obj_puposePos_line_.GetComponent<LineRenderer>().SetPosition(0, character.transform.position);
			character.ai_.obj_puposePos_line_.GetComponent<LineRenderer>().SetPosition(1, character.ai_.goalPos_);
		}
		
		// Point 0 marks the character and point 1 marks the goal, both at z -1.
		for(int i = 0; i < character.ai_.obj_puposePos_point_.GetLength(0); i++){
			character.ai_.obj_puposePos_point_[i].GetComponent<SpriteRenderer>().renderer.enabled = true;
			if(i== 0){
				character.ai_.obj_puposePos_point_[i].transform.position = new Vector3(character.transform.position.x, character.transform.position.y, -1f);
			}
			else{
				character.ai_.obj_puposePos_point_[i].transform.position = new Vector3(character.ai_.goalPos_.x, character.ai_.goalPos_.y, -1f);
			}
		}
	}
	
	// --------------------------------------
	// RECORD
	// Record状態遷移
	public void changeRecordState(int recordState){
		// Changing state always restarts the state counter.
		record_[RECORD_STATE]    = recordState;
		record_[RECORD_STATECNT] = 0;
	}
	public void recordStart(Character character){
		changeRecordState(RECORDSTATE_RECORD);
		// record記録開始
		AIRecord aiRecord 		= new AIRecord();
		// Stores the pull vector decided just before, together with where the move started and
		// where it was aimed.
		aiRecord.pullVec_ 	 	= new Vector2(character.ai_.pullDis_[0], character.ai_.pullDis_[1]);
		aiRecord.startPos_		= new Vector3(character.transform.position.x, character.transform.position.y, 0);
		aiRecord.goalPos_		= new Vector3(character.ai_.goalPos_.x, character.ai_.goalPos_.y, 0);
		character.ai_.aiRecord_ = aiRecord;
		// The record joins the shared list at once, so it can be matched with a zero disVec_ until
		// recordStop fills it in.
		saveAiRecord(aiRecord);
	}
	public void recordStop(Character character){
		changeRecordState(RECORDSTATE_NORMAL);
		// record記録終了
		if(character.ai_.aiRecord_ != null){
			// The displacement is measured from the start position to where the character is when
			// recording stops, which is what decidePullVec later matches against.
			character.ai_.aiRecord_.disVec_ = new Vector2(character.transform.position.x - character.ai_.aiRecord_.startPos_.x, character.transform.position.y - character.ai_.aiRecord_.startPos_.y);
		}
	}
	public static void saveAiRecord(AIRecord aiRecord){
		aiRecordList_.Add(aiRecord);
		// Once a 51st record is added, the oldest one at index 0 is removed, so the list holds at
		// most 50.
		if(aiRecordList_.Count > SAVE_AIRECORD_MAX){
			aiRecordList_.RemoveAt(0);
		}
		logOutAIRecord();
	}
	public static void logOutAIRecord(){
	}
	
	// --------------------------------------
	// 設定
	public static void setting(){
		// aiRecordListを作成
		aiRecordList_ = new List<AIRecord>();
		// 初期化しておく
		if(aiRecordList_.Count > 0){
			aiRecordList_.Clear();
		}
		// 過去の記録にアクセス
		for(int i = 0; i < AIRecord.INIT_RECORD_DATA.GetLength(0); i++){
			// データ取得
			float[] initData = AIRecord.INIT_RECORD_DATA[i];
			// Seeds the list with one record per row of INIT_RECORD_DATA: columns 0 and 1 are the
			// pull vector, columns 2 and 3 the displacement.
			AIRecord aiRecord 	= new AIRecord();
			aiRecord.pullVec_ 	= new Vector2(initData[0], initData[1]);
			aiRecord.disVec_	= new Vector2(initData[2], initData[3]);
			    
			// 格納
			aiRecordList_.Add(aiRecord);	// リストの初期化
		}
	}	
	
	// --------------------------------------
	// 休憩情報代入(時折起きるアクションへの代入)
	public void amefto_front(){
		// Values 0 to 49 out of 0 to 100 double the jump line; otherwise it goes up by 100.
		// Example: 500 becomes 1000 or 600.
		int ProbStart = Random.Range(0, 101); 
		if(ProbStart < 50){
			ameft_[AMEFT_JUMPLINE_H] = ameft_[AMEFT_JUMPLINE_H] * 2;
		}
		else{
			ameft_[AMEFT_JUMPLINE_H] = ameft_[AMEFT_JUMPLINE_H] + 100;
		}
	}
	// 休憩時の行動
	public void amfto_back(){
		// Halves the jump line, and clampMin is given 100 as its floor. Example: 500 becomes 250.
		ameft_[AMEFT_JUMPLINE_H] = UtilGame.clampMin(ameft_[AMEFT_JUMPLINE_H] / 2, 100);
	}
	
	// ゴーアンドウェイトの値の決定
	public static int getAIData_goWait(Character character){
		// 決定
		int rangeMin = 0;
		int rangeMax = 0;
		int checkLevel = character.ai_.getAILv(character);
		// Levels below 50 use rows 0 and 1; other levels use rows 1 and 2. Example: level 25 gives
		// a range of about 40 to 60.
		if(checkLevel < 50){
			rangeMin = (int)UtilGame.rateConvert(checkLevel, 0, 50, AI_DATA_GOWAIT[0][0], AI_DATA_GOWAIT[1][0], true);
			rangeMax = (int)UtilGame.rateConvert(checkLevel, 0, 50, AI_DATA_GOWAIT[0][1], AI_DATA_GOWAIT[1][1], true);
		}
		else{
			rangeMin = (int)UtilGame.rateConvert(checkLevel, 50, 100, AI_DATA_GOWAIT[1][0], AI_DATA_GOWAIT[2][0], true);
			rangeMax = (int)UtilGame.rateConvert(checkLevel, 50, 100, AI_DATA_GOWAIT[1][1], AI_DATA_GOWAIT[2][1], true);
		}
		// 取得
		int ameftTarget = UnityEngine.Random.Range(rangeMin, rangeMax+1);
		// rangeMax+1 is needed because the integer Random.Range excludes its maximum, so rangeMax
		// itself can still be drawn.
		return ameftTarget;
	}
	// ジャンプコンボ率取得
	public static int getAIData_jumpRate(Character character){
		// 決定
		int jumpRate = 0;
		int checkLevel = character.ai_.getAILv(character);
		// Example: level 75 falls between the 30 and 80 rates, which gives about 55.
		if(checkLevel < 50){
			jumpRate = (int)UtilGame.rateConvert(checkLevel, 0, 50, AI_DATA_JUMPCOMBORATE[0], AI_DATA_JUMPCOMBORATE[1], true);
		}
		else{
			jumpRate = (int)UtilGame.rateConvert(checkLevel, 50, 100, AI_DATA_JUMPCOMBORATE[1], AI_DATA_JUMPCOMBORATE[2], true);
		}
		// 取得
		return jumpRate;
	}
	
	// --------------------------------------
	// aiLv設定
	public void setAILv(int aiLv){
		aiLv_ = aiLv;
	}
	public int getAILv(Character character){
		int aiLv = aiLv_;
		// This is the character's height in viewport units, so 0 is the bottom edge of the screen.
		float ajustFactor = Camera.main.WorldToViewportPoint(character.transform.position).y;

		// A character more than 10% of the view height below the screen gets 50 extra levels, up
		// to 100, so it waits less and combos more. Example: 30 becomes 80.
		if(ajustFactor < -0.1f){	// 画面じゃオーバー気味なら
			aiLv = UtilGame.clampMax(aiLv + 50, 100);
		}
		
		return aiLv;
	}
}
