/*
 * Holds the list of live characters behind a lazily found singleton and builds a height-sorted
 * snapshot of them for collision work. getInstance finds the object named CharacterManager on
 * first use and calls init, which replaces the list with an empty one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour {
	public List<Character> characterList_;
	public int cnt_seGetCoin_;

	public List<Character> collision_characterList_high_;

	private static CharacterManager instance_ = null;

	public static CharacterManager getInstance()
	{
		if(instance_ == null)
		{
			instance_ = (CharacterManager)GameObject.Find("CharacterManager").GetComponent("CharacterManager");
			instance_.init();
		}
		return instance_;
	}

	public void init()
	{
		characterList_ = new List<Character>();
		cnt_seGetCoin_ = 0;
	}

	// Use this for initialization
	void Start () {
		collision_characterList_high_ = new List<Character>();
	}
	
	// Update is called once per frame
	void Update () {
		// Frame counter that init resets to 0.
		cnt_seGetCoin_++;
	}

	public void delete()
	{
		if(characterList_.Count > 0)
		{
			while(true)
			{
				if(characterList_.Count == 0)
				{
					break;
				}
				Character character = characterList_[0];
				character.delete();
			}
			characterList_.Clear();
		}
	}

	public Character createCharacter(int id)
	{
		Character chara = Character._Instantiate(id);
		chara.transform.parent = this.transform;
		characterList_.Add(chara);
		return chara;
	}

	public Character getCharacter(int id)
	{
		// The id is a list index, so an out-of-range id gives null instead of throwing.
		if(id < 0 || id >= characterList_.Count)
		{
			return null;
		}
		return characterList_[id];
	}

	public void createCollisionList()
	{
		if(collision_characterList_high_.Count > 0)
		{
			collision_characterList_high_.Clear();
		}
		
		for(int i = 0 ; i < characterList_.Count ; i++)
		{
			if(characterList_[i] == null)
			{
				continue;
			}
			collision_characterList_high_.Add(characterList_[i]);
		}
		
		// Ascending by y, lowest first; the difference is scaled by 100 and truncated, so
		// characters less than 0.01 apart compare equal.
		collision_characterList_high_.Sort((a,b)=> (int)((a.transform.position.y - b.transform.position.y)*100));
	}
}
