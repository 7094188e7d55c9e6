/*
 * Keeps one object per tag alive across scene loads and destroys a copy when another active object
 * with tag_name exists.
 */
using UnityEngine;

//シーン遷移でオブジェクトを消さない
public class dontDestory : MonoBehaviour
{
	public string tag_name;

	void Awake ()
	{
		//自身が起動しているか確認
		this.gameObject.SetActive (false);

		//起動していなければ自分自身を起動してシーン遷移後も破棄させないようDontDestroyOnLoadを入れる
		var obj = GameObject.FindGameObjectWithTag (tag_name);
		// FindGameObjectWithTag finds only active objects, so deactivating first keeps this object
		// out of the search.
		if (!obj) {
			this.gameObject.SetActive (true);
			DontDestroyOnLoad (this);
		}else {
			Destroy(this.gameObject);
		}
	}

	void Start () {
		
	}

	void Update () {
	}
}
