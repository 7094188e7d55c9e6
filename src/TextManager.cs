/*
 * Scales a GUIText font to the current screen width relative to the camera's base width, and
 * applies any default text. It can also make the text follow its parent's on-screen position every
 * frame.
 */
using UnityEngine;

/// <summary>
/// テキスト管理クラス
/// </summary>
public class TextManager : MonoBehaviour {
	private int defaultFontSize_;
    public bool isExistFukidashiParent_;
    public string defalutStr_;

    /// <summary>
    /// 初期化
    /// </summary>
	void Awarke() {
	}
	/// <summary>
	/// Needs CameraManager set up first; a font size of 20 on a 1280-wide screen with base width
	/// 640 becomes 40.
	/// </summary>
	void Start () {
		// ベースサイズを取得
		defaultFontSize_ = this.guiText.fontSize;
		
		// 基準となるものとの倍率を求め、サイズに適用
		this.guiText.fontSize = (int)((float)defaultFontSize_ * (float)Screen.width / CameraManager.getInstance().BaseScreenWidth);
		// デフォルトの文字列が設定されてたら反映
		if (0 < this.defalutStr_.Length) this.guiText.text = this.defalutStr_;
	}
	
	/// <summary>
	/// 毎 frame の更新
	/// </summary>
	void Update () {
        // 親がいる場合は表示位置を調整する
        if (this.isExistFukidashiParent_) {
            GameObject parent = transform.parent != null ? transform.parent.gameObject : null;
            if (parent != null) {
                // Turns the parent's world position into 0–1 viewport coordinates, the space
                // GUIText positions are given in.
                Vector2 positionParent = Camera.main.WorldToViewportPoint(parent.transform.position);
                transform.position = new Vector2(positionParent.x, positionParent.y);
            }
        }
	}
}
