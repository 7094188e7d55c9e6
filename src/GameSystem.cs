using System;
using UnityEngine;

/// <summary>
/// ゲームシステム
/// </summary>
public class GameSystem : MonoBehaviour {

    // タッチ判定タイプ
    public static int TOUCHOBJ_NAME = 0;
	public static int TOUCHOBJ_TAG = 1;
	public static int TOUCHOBJ_LAYER = 2;
	
	// タッチした gameObject を保持
	static GameObject touchGameObject = null;


    /// <summary>
    ///  初期化
    /// </summary>
    void Start () {
    }


    /// <summary>
    /// アップデート
    /// </summary>
    void Update () {
    }


	/// <summary>
	/// タッチしたオブジェクトを判定する
	/// </summary>
	/// <param name="objType">判定方法（名前、タグ、レイヤー）</param>
	/// <param name="name">判定するオブジェクトを表す文字列（GameObject名、Tag名、Layer名）</param>
	/// <returns>判定結果（true: 該当オブジェクト, false: 該当オブジェクトでない）</returns>
	public static bool isTouchObject(int objType, string name) {
		//タッチしたオブジェクトが存在しない場合は false を返す
		if (touchGameObject == null) return false;
		
		// タッチしたオブジェクトの名前を判定
		if (objType == TOUCHOBJ_NAME) {
			// 名前が一致すれば true を返す
			if (touchGameObject.name.Equals(name)) {
				return true;
			}
		// タッチしたオブジェクトのタグを判定
		} else if (objType == TOUCHOBJ_TAG) {
			// タグが一致すれば true を返す
			if (touchGameObject.tag.Equals(name)) {
				return true;
			}
		// タッチしたオブジェクトのレイヤーを判定
		} else if (objType == TOUCHOBJ_LAYER) {
			// レイヤーが一致すれば true を返す
			if (LayerMask.LayerToName(touchGameObject.layer).Equals(name)) {
				return true;
			}
		}
		// Unknown objType values also end here.
		return false;
	}

    /// <summary>
    /// 画像(スプライト)をマスターから取得する
    /// </summary>
    public static Sprite GetSprite(string fileName, string spriteName) {
        // Every sprite under the path is loaded; Find returns the first with that exact name, or
        // null if none.
        Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
        return Array.Find<Sprite>(sprites, sprite => sprite.name.Equals(spriteName));
    }

    /// <summary>
    /// 画像(スプライト)をマスターから取得する
    /// </summary>
    public static Sprite GetSprite(string fileName) {
        // Splits at the first "/", so "a/b/c" gives path "a" and sprite "b/c"; without a "/",
        // IndexOf is -1 and Substring throws.
        int dashIndex = fileName.IndexOf("/");
        string filePath = fileName.Substring(0, dashIndex);
        string spriteName = fileName.Substring(dashIndex+1, fileName.Length - (dashIndex+1));
        Sprite[] sprites = Resources.LoadAll<Sprite>(filePath);
        return Array.Find<Sprite>(sprites, sprite => sprite.name.Equals(spriteName));
    }

	/// <summary>
	/// 音をマスターから取得する
	/// </summary>
	public static AudioClip GetSound(string fileName) {
        // The same split runs here, so a name without "/" throws before any load.
        int dashIndex = fileName.IndexOf("/");
        string filePath = fileName.Substring(0, dashIndex);
        string soundName = fileName.Substring(dashIndex+1, fileName.Length - (dashIndex+1));
        // Loads by the whole string, slash included; a missing asset gives null, and a
        // non-AudioClip asset makes the cast throw.
        return (AudioClip) Resources.Load(fileName);
	}
}
