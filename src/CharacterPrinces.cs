/*
 * Makes a figure face the highest character and, during the main game state, hop toward it along a
 * roof line at random intervals. Each frame it flips its sprite toward that target and alternates
 * two images every 30 frames; the NORMAL state waits, plans a jump and switches to MOVE, which
 * follows a 12-frame arc back down to roofPy_. init, run from Start, sets roofPy_ to -1, so
 * setInitPos must come after Start for its height to hold.
 */
using UnityEngine;

public class CharacterPrinces : MonoBehaviour {
	public const int STATE_NORMAL = 0;
	public const int STATE_MOVE = 1;

	public const float LIMIT_JUMP_MOVEW = 0.24f;	//x方向に動く際の移動量の制限
	public const float JUMP_H = 0.12f;				//ジャンプの高さ
	public const int JUMP_TIME = 12;				//ジャンプにかかる時間

	[HideInInspector]public AppData2 apdat_;

	private int state_;
	private int stateCnt_;
	private int waitTime_;

	private Vector3 startPos_;
	private Vector3 goalPos_;

	private int direct_;

	public float roofPy_;

	private int frame_;

	// Use this for initialization
	void Start () {
		init();
	}

	public void init()
	{
		apdat_ = AppData2.getInstance();

		roofPy_ = -1;
	}

	// Update is called once per frame
	void Update () {
		Character charaTop = getTopCharacter();
		if(charaTop == null)
		{
			return;
		}

		direct_ = (transform.position.x > charaTop.transform.position.x) ? 0 : 1;
		transform.localScale = new Vector3((direct_ == 0) ? 1 : -1, 1, 1);

		frame_++;
		int anni = (frame_ % 60) / 30;
		
		GetComponent<SpriteRenderer>().sprite = apdat_.resGame_.img[4+anni];
		
		stateCnt_++;

		if(state_ == STATE_NORMAL)
		{
			if(GameManager.getInstance().state_ != GameManager.STATE_MAIN)
			{
				return;
			}
			// waitTime_ starts at 0, so the first jump is planned at once; later waits are 20..109
			// frames because the int Range excludes its top.
			if(stateCnt_ >= waitTime_)
			{
				waitTime_ = Random.Range(20, 110);
				stateCnt_ = 0;
				startPos_ = new Vector3(transform.position.x, transform.position.y, transform.position.z);
				// A third of the gap, capped at 0.24: a 0.9 gap gives 0.24 and a 0.3 gap gives
				// 0.1, then the sign points it toward the target.
				float moveW = Mathf.Abs(transform.position.x - charaTop.transform.position.x) / 3;
				if(moveW > LIMIT_JUMP_MOVEW)
				{
					moveW = LIMIT_JUMP_MOVEW;
				}
				if(transform.position.x > charaTop.transform.position.x)
				{
					moveW *= -1;
				}
				goalPos_ = new Vector3(transform.position.x + moveW, roofPy_, transform.position.z);
				
				changeState(STATE_MOVE);
			}
		}
		else if(state_ == STATE_MOVE)
		{
			float x = UtilGame.rateConvert(stateCnt_, 0, JUMP_TIME, startPos_.x, goalPos_.x, true);
			float y = UtilGame.getParabolaValue(JUMP_H, JUMP_TIME, stateCnt_);
			transform.position = new Vector3(x, roofPy_+y, transform.position.z);
			
			if(stateCnt_ >= JUMP_TIME)
			{
				changeState(STATE_NORMAL);
			}
		}
	}
	
	//ステート切り替え
	private void changeState(int state)
	{
		state_ = state;
		stateCnt_ = 0;
	}

	public Character getTopCharacter()
	{
		CharacterManager characterManager = CharacterManager.getInstance();
		Character charaTop = null;
		// Starting at 0 means only characters above y 0 can be picked; the result is null if there
		// are none.
		float height = 0;
		for(int i = 0 ; i < characterManager.characterList_.Count ; i++)
		{
			if(characterManager.characterList_[i] == null)
			{
				continue;
			}
			if(height < characterManager.characterList_[i].transform.position.y)
			{
				height = characterManager.characterList_[i].transform.position.y;
				charaTop = characterManager.characterList_[i];
			}
		}
		return charaTop;
	}

	public void setInitPos(Vector3 initPos)
	{
		transform.position = new Vector3(initPos.x, initPos.y, initPos.z);
		roofPy_ = initPos.y;
	}
}
