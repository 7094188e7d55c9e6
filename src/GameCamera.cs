/*
 * Keeps the camera on the player character. Update sets y each frame to the character's y plus the
 * offset CharaDis_, and FixedUpdate eases x toward the character. Update does nothing until
 * setInitCharaInfo supplies the followed object and its starting offset. GameManager's state picks
 * the behavior: a glide to the goal at the start of the clear effect, normal following during
 * play, pause and clear-wait states, and a slide back to x = 0 on CLEAR.
 */
using UnityEngine;
using UnityEngine.UI;

// カメラ全般を扱う

public class GameCamera : MonoBehaviour {
	// 追従オブジェクトの参照

	GameObject				obj_kairokun;	
	public Vector3 			firstPos_;
	
	/// <summary>
	/// Camera y minus the followed object's y. It shrinks as the character climbs and grows again
	/// through update_charaDis.
	/// </summary>
	public float			CharaDis_;
	public float			initCharaDis_;

	public float			NowScrollSpeed_;
	public float			topHeight_;				

	public float 			RECOVER_VALUE;

	public float 			initCharaPy_;

	static GameCamera instance_;

	
	public static GameCamera getInstance()
	{
		if (instance_ == null)
		{
			instance_ = (GameCamera)GameObject.Find("Main Camera").GetComponent("GameCamera");
			instance_.init(); 
		}
		return instance_;
	}

	public void init()
	{
		transform.position	= new Vector3(firstPos_.x, firstPos_.y, firstPos_.z);
	}

	// Use this for initialization
	void Start () {
		firstPos_ = new Vector3(transform.position.x, transform.position.y, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		if (GameForm2.getInstance().isTopForm() == false) return;
		if (obj_kairokun == null) return;
		GameManager gm = GameManager.getInstance();

		// クリアエフェクト荷段階で管理下の処理
		if (gm.state_ >= GameManager.STATE.CLEAR_EFFECT_INIT && gm.state_ <= GameManager.STATE.CLEAR_EFFECT_WAIT_METALMON)
		{
			if (gm.state_ == GameManager.STATE.CLEAR_EFFECT_INIT)
			{
				Character chara = CharacterManager.getInstance().getCharacter(AppData2.getInstance().save_.ints[(int)AppData2.eINT.LEADER_ID]);
				
				Vector3 goalPos = new Vector3(
					chara.transform.position.x,
					gm.getGoalPy() + 0.9f,
					Camera.main.transform.position.z
				);
				
				// Glides toward a point above the goal at the leader's x. The rateConvert step is
				// capped at the remaining distance, so it lands exactly. Once within 0.01, it
				// calls regist_fukidashi(6) and moves on to CLEAR_EFFECT_WAIT.
				float dis = Vector3.Distance(goalPos, Camera.main.transform.position);
				if (dis > 0.01f)
				{
					float temp_vel = 0.1f;
					float v = UtilGame.rateConvert(dis, 3f, 1f, temp_vel, temp_vel / 3f, true);
					if (v > dis)	v = dis;
					
					Camera.main.transform.position += (goalPos - Camera.main.transform.position).normalized * v;
				}
				
				// 段階変更
				if (dis <= 0.01f)
				{
					chara.regist_fukidashi(6);
					gm.changeState(GameManager.STATE.CLEAR_EFFECT_WAIT);
				}
			}
		}
		else if (gm.state_ == GameManager.STATE.MAIN || 
		         (gm.state_ >= GameManager.STATE.PAUSE && gm.state_ <= GameManager.STATE.END) || 
		         gm.state_ == GameManager.STATE.CLEAR_EFFECT_WAIT)
		{
			bool charaDisToInit = (gm.state_ == GameManager.STATE.CLEAR_EFFECT_WAIT);
			update_main(charaDisToInit);
			
			if (gm.state_ == GameManager.STATE.MAIN)
			{
				Character userCat = Character.getUserCat();

				float offsetY = -0.1f;
				// During play the camera never drops below the user character's starting y plus
				// initCharaDis_, less 0.1.
				if (transform.position.y < userCat.firstPos_.y + initCharaDis_ + offsetY)
				{
					transform.position = new Vector3(transform.position.x, userCat.firstPos_.y + initCharaDis_ + offsetY, transform.position.z);
				}
			}
		}
		else if (gm.state_ == GameManager.STATE.CLEAR)
		{
			// 位置補正
			float v = 0f - transform.position.x;
			
			// Steps x toward 0 by at most 0.1 per frame: from 0.25 it goes to 0.15, then 0.05,
			// then exactly 0.
			if (v != 0f)
			{
				float mode_sp = 0.1f;
				if (Mathf.Abs(v) < mode_sp)
				{
					mode_sp = Mathf.Abs(v);
				}
				
				if (v < 0f)
				{
					mode_sp *= -1;
				}
				
				transform.position = new Vector3(transform.position.x + mode_sp, transform.position.y, transform.position.z);
			}
		}
	}

	void update_main(bool charaDisToInit)
	{
		float posX  = transform.position.x;

		// Positive only when the character passes its highest recorded y.
		float heightYSa = obj_kairokun.transform.position.y - topHeight_;		//カイロくんが登った高さ
		
		if (heightYSa > 0) {											//カメラに映ってるカイお君の高さの最高値が更新されたら
			topHeight_ = obj_kairokun.transform.position.y;
			
			Character userCat = Character.getUserCat();
			if (userCat.state_ == Character.STATE.RIDE_BALLOON)
			{
				//------------
				// 煙に乗ってる場合
				//------------
				CharaDis_ -= heightYSa / 15;
			}
			else
			{
				// Only part of each climb comes out of CharaDis_, so the camera rises by the rest.
				// Climbing 0.3 at 33 percent cuts CharaDis_ by 0.099 and lifts the camera 0.201.
				// At 100 percent the camera holds still, and on a balloon it rises 0.28.
				float fixRate = 33f;
				// カイロくんがジャンプ中の場合
				if (userCat.state_ == Character.STATE.JUMP && userCat.termNormalJampPy2_ < 0.2f)
				{
					fixRate = 100f;
				}
				
				CharaDis_ -= heightYSa * fixRate / 100;
			}
		}

		// カメラを最初の位置に戻していく。（カイロ君が落下した際の演出として行う）
		if (obj_kairokun.transform.position.y < initCharaPy_ + 0.1f) 
		{
			// Near the starting height, CharaDis_ steps toward initCharaDis_ by SCROLL_SPEED only
			// while the gap exceeds one step, so it can stop up to one step short.
			float dis1 = Mathf.Abs(CharaDis_ - initCharaDis_);
			float dis2 = StagePartsManager.getInstance().SCROLL_SPEED;
			
			if (dis1 > dis2) {
				CharaDis_ += (CharaDis_ > initCharaDis_) ? -dis2 : dis2;
			}
		}
		
		// CharaDis_ changes after this write, so they show next frame.
		transform.position = new Vector3(posX, obj_kairokun.transform.position.y + CharaDis_, -10f);
		
		if (charaDisToInit)
		{
			float mode_sp = StagePartsManager.getInstance().SCROLL_SPEED * 10f;
			float dis = Mathf.Abs(CharaDis_ - initCharaDis_);

			if (dis > 0f)
			{
				// Capped at the gap so CharaDis_ lands exactly on initCharaDis_.
				if (mode_sp > dis)	mode_sp = dis;
				CharaDis_ += (CharaDis_ > initCharaDis_) ? -mode_sp : mode_sp;
			}
		}
		else
		{
			update_charaDis();
		}
	}

	// FixedUpdateは物理演算の後に動くので、カメラの移動と物理演算がずれてしまうので、ほぼ同時に実行される順番の中で一番最後に動くFixedUpdateにしておくと
	// ずれにくくなります。カメラの移動はYに関してはUpdateにしないと、上昇カーブで、常が常に低くみえてしまう状態になるので、Xだけ移動にできるようにわけました。 
	
	void FixedUpdate() {
		if (GameForm2.getInstance().isTopForm() == false) return;
		GameManager gm = GameManager.getInstance();

		if (gm.state_ == GameManager.STATE.MAIN || 
		    (gm.state_ == GameManager.STATE.CLEAR_EFFECT_WAIT && CharacterManager.getInstance().getCharacter(AppData2.getInstance().save_.ints[(int)AppData2.eINT.LEADER_ID]).id_ 
		 	== Character.getUserCat().id_))
		{
			// 操作中のキャラクターが存在するなら追従
			update_posX();
		}
	}


	//--------------
	// Y座標軌道変更
	//--------------
	public void update_charaDis()
	{
		var gm = GameManager.getInstance();
		Character userCat = Character.getUserCat();
		
		// 回復
		if (topHeight_ > obj_kairokun.transform.position.y)
		{
			// Moving topHeight_ by -RECOVER_VALUE lets later climbs over that height count again
			// in update_main.
			topHeight_ += -RECOVER_VALUE;
		}

		// chara_dis_を定位置まで加速していく
		if (CharaDis_ < initCharaDis_)
		{
			var rate = UtilGame.rateConvert(Mathf.Abs(CharaDis_ - initCharaDis_), 0, 2, 1, 15, true);
			NowScrollSpeed_	= (StagePartsManager.getInstance().SCROLL_SPEED) * rate;
			// Both branches add NowScrollSpeed_, so CharaDis_ keeps growing past initCharaDis_.
			// Below it, the step is SCROLL_SPEED scaled by a rateConvert factor of the gap.
			CharaDis_ += NowScrollSpeed_;

		}
		
		// chara_dis_を定位置まで減速し元の位置に
		else
		{
			var rate = 1f;
			NowScrollSpeed_	= (StagePartsManager.getInstance().SCROLL_SPEED) * rate;
			CharaDis_ += NowScrollSpeed_;
		}
	}

	//--------------
	// X座標の軌道
	//--------------
	public void update_posX()
	{
		float px  = transform.position.x;

		float dis = Mathf.Abs(transform.position.x - obj_kairokun.transform.position.x);
		float line = 0.10f;
		// Within 0.10 of the character, camera x does not move. Beyond that, the rateConvert step
		// is capped at the gap and signed toward the character.
		if (dis >= line)
		{
			var value = UtilGame.rateConvert(dis, line, 1f, 0.01f, 0.19999999f, true);
			if (value > dis)	value = dis;

			if (value > 0)
			{
				if (transform.position.x > obj_kairokun.transform.position.x) value *= -1;

				px += value;
			}
		}

		transform.position = new Vector3(px, transform.position.y, transform.position.z);
	}
	
	public void setInitCharaInfo(Character initChara)
	{
		obj_kairokun 		= initChara.gameObject;
		topHeight_			= obj_kairokun.transform.position.y;
		
		initCharaPy_		= obj_kairokun.transform.position.y;
		// The starting offset is the character's y minus AppData2's getAdmobH value.
		initCharaDis_		= initCharaPy_ - AppData2.getInstance().getAdmobH();
		
		CharaDis_			= initCharaDis_;
	}
	
	public void setInitInfo()
	{
		CharaDis_			= initCharaDis_;
		topHeight_			= initCharaPy_;
	}
}
