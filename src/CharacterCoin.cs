/*
 * Spawns a coin from a prefab, keeps it hidden for firstWait_ frames, then animates it and
 * destroys it once it falls 4 units below the camera or nearly stops moving. _Instantiate picks
 * the prefab, runs init and only then sets type_, because init resets type_ to 0.
 */
using UnityEngine;

public class CharacterCoin : MonoBehaviour {
	private int frame_;

	public const int STATE_START = 0;
	public const int STATE_MOVE = 1;

	[HideInInspector]public int state_;
	[HideInInspector]public int stateCnt_;

	[HideInInspector]public int firstWait_;

	private int type_;

	public static CharacterCoin _Instantiate(int type)
	{
		GameObject gameObject_;
		if(type == 2)
		{
			gameObject_ = (GameObject)Instantiate(Resources.Load("Prefabs/game/CharacterCoin"));
		}
		else
		{
			gameObject_ = (GameObject)Instantiate(Resources.Load("Prefabs/game/CharacterCoinBig"));
		}
		CharacterCoin characterCoin = (CharacterCoin)gameObject_.GetComponent("CharacterCoin");
		characterCoin.init();
		characterCoin.type_ = type;
		return characterCoin;
	}

	public void init()
	{
		frame_ = 0;

		state_ = STATE_START;
		stateCnt_ = 0;
		type_ = 0;
	}

	public void delete()
	{
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		frame_++;
		stateCnt_++;
		
		if(state_ == STATE_START)
		{
			renderer.enabled = false;
			// stateCnt_ is raised before this check, so a firstWait_ of 0 or 1 shows the coin on
			// its first frame.
			if(stateCnt_ >= firstWait_)
			{
				renderer.enabled = true;
				changeState(STATE_MOVE);
			}
		}
		else if(state_ == STATE_MOVE)
		{
			// Cycles 0..3, one step every 4 frames; type 0 uses sprites 4..7 and every other type
			// uses 0..3.
			int anni = (frame_ % 16) / 4;
			GetComponent<SpriteRenderer>().sprite = ItemManager.getInstance().coinSprite_[((type_==0) ? 4 : 0)+anni];

			float diffY = Camera.main.transform.position.y - transform.position.y;
			
			if(diffY > 4)
			{
				delete();
				return;
			}
			
			if(Mathf.Sqrt(rigidbody2D.velocity.x * rigidbody2D.velocity.x + rigidbody2D.velocity.y * rigidbody2D.velocity.y) < 0.005f)
			{
				delete();
			}
		}
	}

	//ステート切り替え
	public void changeState(int state)
	{
		state_ = state;
		stateCnt_ = 0;
	}
}
