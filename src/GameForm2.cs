using UnityEngine;

/**
 * ゲーム画面のフォーム
 * シーン：ゲーム（moveScene(1)）
 * While it is the top of AppData2's touch stack the round runs; a window pushed over it (the
 * pause menu, advice) stops GameManager, GameCamera, UI, Effect and Enemy, and the physics
 * (Time.timeScale 0), so the cats keep their place and speed until the round runs again.
 */
public class GameForm2 : MyFormBase2 {
	[HideInInspector]
	public AppData2 apdat_;

	private static GameForm2 instance_;		// シングルトンインスタンス

	private int catId_ = -1;		// ネコ選択画面を開いたときのネコのID (-1:開いていない)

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

	// ポーズ中に画面を移っても、次の画面の時間は止めない
	void OnDestroy() {
		Time.timeScale = 1;
	}

	// ネコ選択画面で選んだネコは、ゲームにタッチが戻ったときにプレイヤーのネコになる
	void Update() {
		Time.timeScale = isTopForm() ? 1 : 0;
		if (catId_ >= 0 && isTopForm()) {
			if (apdat_.getSelectCatData().id_ != catId_) {
				Character.getUserCat().setCatData(apdat_.getSelectCatData().id_);
			}
			catId_ = -1;
		}
	}

	/// <summary>
	/// The Cathand button (its SpriteButton in the scene): the cat selection window over the round.
	/// </summary>
	public void pushCathand() {
		if (!isChangeAbleCatData()) {
			return;
		}
		catId_ = apdat_.getSelectCatData().id_;
		SubForm2 form = SubForm2._Instantiate(SubForm2.TYPE_CAT_SELECT);
		form.createWindow();
		SubForm2.push(form.gameObject, gameObject);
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
