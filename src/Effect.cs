/*
 * Plays short sprite effects (combo badges, a miss badge, small and game-clear fireworks, and sand
 * clouds) and destroys each after a fixed frame count. A caller creates one with _Instantiate,
 * then picks its kind with one of the init_ methods, which position it and set type_. Update
 * advances only while the game's form is on top, picks frames from the threshold tables below, and
 * deletes the object when the last threshold is reached. The small fireworks sprites are loaded
 * once into a static list shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class Effect : MonoBehaviour {
	public const int TYPE_COMBO = 0;
	public const int TYPE_COMBO_MISS = 1;
	public const int TYPE_FIREWORKS = 2;
	public const int TYPE_SANDCLOUDS = 3;
	public const int TYPE_GAMECLEAR_FIREWORKS = 4;

	public AppData2 apdat_;

	public int state_;
	public int stateCnt_;

	public int type_;

	/// <summary>
	/// Static and filled on the first Start, so later effects reuse the same sprites.
	/// </summary>
	public static List<Sprite> fireworksSpriteList_;
	public Sprite[] comboBackSprite_;

	public int value1_;
	
	/// <summary>
	/// Frame thresholds: the frame index is the first entry greater than stateCnt_, and the effect
	/// is removed when stateCnt_ reaches the last entry.
	/// </summary>
	private static int[] FIREWORKS_ANIME = {5,10,15};
	private static int[] SANDCLOUDS_ANIME = {5,10,15,20};
	private static int[] GAMECLEARFIREWORKS_ANIME = {7,14,21,28,35,42,49,56};

	public static string[] FIREWORKS_FILENAME =
	{
		"Game/dropItem00_0",
		"Game/dropItem00_0",
		"Game/dropItem00_1",
		"Game/dropItem00_2"
	};
							
	public static Effect _Instantiate()
	{
		GameObject gameObject_ = (GameObject)Instantiate(Resources.Load("Prefabs/game/Effect"));
		Effect effect = (Effect)gameObject_.GetComponent("Effect");
		effect.init();
		return effect;
	}

	public void init()
	{
		apdat_ = AppData2.getInstance();
		state_ = 0;
		stateCnt_ = 0;
		type_ = TYPE_COMBO;
	}

	public void delete()
	{
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start () {
		if(fireworksSpriteList_ == null)
		{
			fireworksSpriteList_ = new List<Sprite>();
			for(int i = 0 ; i < FIREWORKS_FILENAME.GetLength(0) ; i++)
			{
				fireworksSpriteList_.Add(GameSystem.GetSprite(FIREWORKS_FILENAME[i]));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// トップのフォームじゃないなら更新しない
		if( !GameForm2.getInstance().isTopForm() ) return;

		//一時停止時に強制抜けだし時があるので、その対応
		if(this.renderer != null && this.renderer.enabled == false) this.renderer.enabled = true;
		
		// Counted only while the form is on top, so frames spent behind another form don't shorten
		// an effect.
		stateCnt_++;

		// Combo badges last 30 frames and miss badges 50; neither animates.
		if(type_ == TYPE_COMBO)
		{
			if(stateCnt_ >= 30)
			{
				delete();
				return;
			}
		}
		else if(type_ == TYPE_COMBO_MISS)
		{
			if(stateCnt_ >= 50)
			{
				delete();
				return;
			}
		}
		else if(type_ == TYPE_FIREWORKS)
		{
			int anniIndex = 0;
			for(int i = 0 ; i < FIREWORKS_ANIME.GetLength(0) ; i++)
			{
				// With thresholds 5,10,15 a stateCnt_ of 7 gives frame 1; the last-index check
				// keeps frame 2 from stateCnt_ 10 on.
				if(stateCnt_ < FIREWORKS_ANIME[i] || i == FIREWORKS_ANIME.GetLength(0) - 1)
				{
					anniIndex = i;
					break;
				}
			}
			
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			spriteRenderer.sprite = fireworksSpriteList_[anniIndex];
			
			if(stateCnt_ >= FIREWORKS_ANIME[FIREWORKS_ANIME.GetLength(0)-1])
			{
				delete();
				return;
			}
		}
		else if(type_ == TYPE_SANDCLOUDS)
		{
			int anniIndex = 0;
			for(int i = 0 ; i < SANDCLOUDS_ANIME.GetLength(0) ; i++)
			{
				if(stateCnt_ < SANDCLOUDS_ANIME[i] || i == SANDCLOUDS_ANIME.GetLength(0) - 1)
				{
					anniIndex = i;
					break;
				}
			}
			
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			spriteRenderer.sprite = apdat_.resEffect_.img[0+anniIndex];

			if(stateCnt_ >= SANDCLOUDS_ANIME[SANDCLOUDS_ANIME.GetLength(0)-1])
			{
				delete();
				return;
			}
		}
		else if(type_ == TYPE_GAMECLEAR_FIREWORKS)
		{
			int anniIndex = 0;
			for(int i = 0 ; i < GAMECLEARFIREWORKS_ANIME.GetLength(0) ; i++)
			{
				if(stateCnt_ < GAMECLEARFIREWORKS_ANIME[i] || i == GAMECLEARFIREWORKS_ANIME.GetLength(0) - 1)
				{
					anniIndex = i;
					break;
				}
			}
			
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			// Each value1_ variant uses a block of ten images starting at 10: value1_ 2 at
			// stateCnt_ 20 gives frame 2 and image 32.
			spriteRenderer.sprite = apdat_.resEffect_.img[10+10*value1_+anniIndex];
			
			if(stateCnt_ >= GAMECLEARFIREWORKS_ANIME[GAMECLEARFIREWORKS_ANIME.GetLength(0)-1])
			{
				delete();
				return;
			}
		}
	}

	public void setType(int type)
	{
		type_ = type;
		if(type == TYPE_COMBO)
		{

		}
		else if(type == TYPE_COMBO_MISS)
		{

		}
		else if(type == TYPE_FIREWORKS)
		{

		}
		else if(type == TYPE_SANDCLOUDS)
		{

		}
	}

	public void init_combo(Character character)
	{
		setType(Effect.TYPE_COMBO);

		transform.position = new Vector3(character.transform.position.x, character.transform.position.y+0.285f, character.transform.position.z);

		int combo = character.gameValue_[3];

		SpriteRenderer spriteRenderer_Back = GetComponent<SpriteRenderer>();
		spriteRenderer_Back.sprite = comboBackSprite_[0];

		transform.localScale = new Vector3(0.7f, 0.7f, 1);
		
		if(combo >= 10)
		{
			// Shows only the last two digits: 123 becomes 23, drawn as 3 at offset 0.187 and 2 a
			// further 0.152 to the left.
			combo %= 100;
			for(int i = 0 ; i < 2 ; i++)
			{
				NumberObj numberObj = NumberObj._Instantiate(null);
				numberObj.renderer.enabled = true;
				numberObj.transform.parent = transform;
				numberObj.transform.position = new Vector3(transform.position.x - 0.187f - 0.152f * i, transform.position.y+0.11f, transform.position.z - 0.01f);
				SpriteRenderer numberObjSprite = numberObj.GetComponent<SpriteRenderer>();
				int num = (i == 0) ? combo % 10 : combo / 10;
				// Digit sprites are at resCom_.img[200..209]; digits are parented to the badge so
				// they go when it is destroyed, and sit slightly off its z.
				numberObjSprite.sprite = apdat_.resCom_.img[200 + num];
			}
		}
		else
		{
			NumberObj numberObj = NumberObj._Instantiate(null);
			numberObj.renderer.enabled = true;
			numberObj.transform.parent = transform;
			numberObj.transform.position = new Vector3(transform.position.x - 0.24f - 0.015f, transform.position.y+0.11f, transform.position.z - 0.01f);
			SpriteRenderer numberObjSprite = numberObj.GetComponent<SpriteRenderer>();
			numberObjSprite.sprite = apdat_.resCom_.img[200 + combo];
		}
		
		// Each combo badge also spawns a separate small fireworks effect at its own position.
		Effect effect = _Instantiate();
		effect.init_fireWorks(transform.position);
	}

	public void init_comboMiss(Character character)
	{
		setType(Effect.TYPE_COMBO_MISS);

		transform.position = new Vector3(character.transform.position.x, character.transform.position.y+0.285f, character.transform.position.z);

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = comboBackSprite_[1];
		transform.localScale = new Vector3(0.7f, 0.7f, 1);
	}

	public void init_fireWorks(Vector3 pos)
	{
		setType(Effect.TYPE_FIREWORKS);
		transform.position = new Vector3(pos.x, pos.y, pos.z - 0.1f);
	}

	public void init_sandClouds(Character character)
	{
		setType(Effect.TYPE_SANDCLOUDS);
		transform.position = new Vector3(character.transform.position.x, character.transform.position.y - 0.18f, character.transform.position.z);
	}

	public void init_gameClearFireworks(Vector3 pos)
	{
		setType(Effect.TYPE_GAMECLEAR_FIREWORKS);
		transform.position = new Vector3(pos.x, pos.y, pos.z);
		// Range over ints excludes 3, so value1_ is 0, 1 or 2.
		value1_ = Random.Range(0, 3);

		SoundManager2.Instance.PlaySE(105);
	}
}
