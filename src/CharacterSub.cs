/*
 * Shows timed speech balloons over a character and keeps randomized jump timings. init, called
 * from Start, creates a hidden balloon object under the Else object and fills the jump parameters;
 * Update counts frames and moves or hides any active balloon.
 */
using UnityEngine;

public class CharacterSub : MonoBehaviour {
	public const int TYPE_PRINCESS = 0;
	public const int TYPE_SUB = 1;

	public const int JAMPP_CNT = 0;
	public const int JAMPP_TIMEARY1 = 1;
	public const int JAMPP_TIMEARY2 = 2;
	public const int JAMPP_MAX = 3;
	public const float JAMP_H = 0.1f;	//ジャンプの高さ
	public const int JAMP_TIME = 14;	//ジャンプにかかる時間

	[HideInInspector]public AppData2 apdat_;

	[HideInInspector]public int[] fukidashi_;	// 0:表示中か, 1:吹き出しの種類, 2:吹き出しのスプライト番号, 3:カウンタ
	private GameObject obj_fukidashi_;

	private int type_;

	private Vector3 initPos_;

	public static int[] JAMP_WAIT = {40, 240};
	private int[] jamp_;
	private int frame_;
	
	// Use this for initialization
	void Start () {
		init();
	}

	public void init()
	{
		apdat_ = AppData2.getInstance();

		// Only slots 0..3 are read or written below.
		fukidashi_ = new int[6];
		obj_fukidashi_ = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/game/CharacterSubFukidashi"));
		obj_fukidashi_.renderer.enabled = false;
		GameObject elseObj = GameObject.Find("Else");
		obj_fukidashi_.transform.parent = elseObj.transform;

		setInitPos(this.transform.position);

		jamp_ = new int[JAMPP_MAX];
		setJampParam();
	}

	// Update is called once per frame
	void Update () {
		frame_++;

		update_fukidashi();
	}

	public void regist_fukidashi(int fukidashiId)
	{
		// The rate is out of 10000: a rate of 2500 shows a balloon about a quarter of the time,
		// and a rejected call leaves any current balloon untouched.
		if(Random.value * 10000 > Character.FUKIDASHI_RATE[fukidashiId])
		{
			return;
		}
		
		fukidashi_[0] = 1;
		fukidashi_[1] = fukidashiId;
		
		fukidashi_[2] = Character.FUKIDASHI_DATA[fukidashiId][Random.Range(0, Character.FUKIDASHI_DATA[fukidashiId].GetLength(0))];
		
		fukidashi_[3] = 0;
		
		obj_fukidashi_.renderer.enabled = true;
		SpriteRenderer spriteRenderer = obj_fukidashi_.GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = apdat_.resGame_.img[fukidashi_[2]];
	}

	public void update_fukidashi()
	{
		if(fukidashi_[0] == 0)
		{
			return;
		}
		fukidashi_[3]++;
		
		// Counts frames since the balloon appeared and hides it once the duration for its kind is
		// reached.
		if(fukidashi_[3] >= Character.FUKIDASHI_TIME[fukidashi_[1]])
		{
			fukidashi_[0] = 0;
			obj_fukidashi_.renderer.enabled = false;
		}
		
		obj_fukidashi_.transform.position = new Vector3(transform.position.x, transform.position.y + 0.288f, transform.position.z);
	}

	public void setJampParam()
	{
		jamp_[JAMPP_CNT] = 0;
		// 40..239 frames; for the princess type outside the main state it is quartered, so 200
		// becomes 50, and the end time is always 14 frames later.
		jamp_[JAMPP_TIMEARY1] = Random.Range(JAMP_WAIT[0], JAMP_WAIT[1]);					//ジャンプ開始時間
		if(type_ == TYPE_PRINCESS && GameManager.getInstance().state_ != GameManager.STATE_MAIN)
		{
			jamp_[JAMPP_TIMEARY1] /= 4;
		}
		jamp_[JAMPP_TIMEARY2] = jamp_[JAMPP_TIMEARY1] + JAMP_TIME;		//ジャンプ終了時間
	}

	public void setInitPos(Vector3 initPos)
	{
		initPos_ = new Vector3(initPos.x, initPos.y, initPos.z);
	}
}
