using UnityEngine;

/**
 * ゲーム画面のフォーム
 * シーン：ゲーム（moveScene(1)）
 * While it is the top of AppData2's touch stack the round runs; a window pushed over it (the
 * pause menu, advice) stops GameManager, GameCamera, UI, Effect and Enemy.
 */
public class GameForm2 : MyFormBase2 {
	[HideInInspector]
	public AppData2 apdat_;

	private static GameForm2 instance_;		// シングルトンインスタンス

	// シングルトンインスタンス取得
	public static GameForm2 getInstance() {
		if (instance_ == null) {
			GameObject go = GameObject.Find("GameForm");
			if (go == null) {
				return null;
			}
			// Found by the GameObject name "GameForm" and registered on the touch stack at once,
			// so the first isTopForm() call already finds it there.
			instance_ = (GameForm2)go.GetComponent("GameForm2");
			instance_.init();
		}
		return instance_;
	}

	public void init() {
		setFormId(AppData2.FORMID_GAME);
		apdat_ = AppData2.getInstance();
		apdat_.chExistSoundManager();
		apdat_.push_touchForm(this);
	}

	void Start() {
		getInstance();
	}

	/// <summary>
	/// True while this form is the top of the touch stack.
	/// </summary>
	public bool isTopForm() {
		return apdat_.getTopForm() == this;
	}

	/// <summary>
	/// The cat can be changed only while the round is in normal play and the player's cat is
	/// standing and not being pulled.
	/// </summary>
	public bool isChangeAbleCatData() {
		Character cat = Character.getUserCat();
		return isTopForm() && GameManager.getInstance().state_ == GameManager.STATE_MAIN && cat != null && cat.isStatePullAbleGroundOnly();
	}
}
