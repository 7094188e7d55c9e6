/*
 * A Unity component on the camera that fits a 240-pixel-wide base resolution onto the device
 * screen and turns keyboard input into bit-mask key states. decideKeyState is called once per
 * logic frame. It samples the keys into the held state, a mask of keys newly pressed, and a
 * 60-entry ring buffer. checkKeyPulse, checkKeyRepeat and checkKeyDouble read those values. Soft
 * key labels are staged in softLabel_ and copied to showSoftLabel_ by updateSoftLabel. On Android,
 * Escape quits the application.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameCanvas : MonoBehaviour
{
	/// <summary>
	/// Each key is its own bit, so all keys held in one frame fit in a single int and can be tested
	/// with a mask.
	/// </summary>
	public const int KEY_LEFT		= 0x01;
	public const int KEY_RIGHT	= 0x02;
	public const int KEY_UP			= 0x04;
	public const int KEY_DOWN		= 0x08;
	public const int KEY_SELECT	= 0x10;
	public const int KEY_0			= 0x20;
	public const int KEY_1			= 0x40;
	public const int KEY_2			= 0x80;
	public const int KEY_3			= 0x100;
	public const int KEY_4			= 0x200;
	public const int KEY_5			= 0x400;
	public const int KEY_6			= 0x800;
	public const int KEY_7			= 0x1000;
	public const int KEY_8			= 0x2000;
	public const int KEY_9			= 0x4000;
	public const int KEY_POUND	= 0x8000;
	public const int KEY_ASTERISK= 0x10000;
	public const int KEY_SOFT1	= 0x20000;
	public const int KEY_SOFT2	= 0x40000;
	public const int KEY_IAPP            = 0x80000;

	public const int OP_REPL    = 0;
	public const int OP_ADD     = 1;
	public const int OP_SUB     = 2;

	public const int SOFT_KEY_1 = 0x00;
	public const int SOFT_KEY_2 = 0x01;

	protected const int KEYBUFFER_SIZE = 60;

	// We need to define 'true' screen dimensions (our base resolution).
	public static float PixelToUnits = 100.0f;	// Assets: Pixel Per Unit. Camera Orthographic Size: なるべく小さい数に。
	public static float BaseScreenWidth = 240.0f;
	/// <summary>
	/// Keeps the device aspect ratio at a width of 240. For example, a 1080x1920 screen gives 1920
	/// / (1080/240) = 1920 / 4.5 ≈ 426.7. This is evaluated once, when the class is first
	/// initialised.
	/// </summary>
	public static float BaseScreenHeight = Screen.height/(((float)Screen.width)/BaseScreenWidth);

	protected static GameCanvas instance_ = null;

	protected Graphics graphics_;
	protected bool isLock_ = false;
	protected int background_;

	protected string[] softLabel_ = { string.Empty, string.Empty };
	protected string[] showSoftLabel_ = { string.Empty, string.Empty };
	protected Font defaultFont_;

	protected int keyBufIndex_ = 0;
	protected int[] keyBuffer_ = new int[KEYBUFFER_SIZE];
	protected int keyState_ = 0;
	protected int keyPulse_ = 0;
	protected int keyEventState_ = 0;

	protected int defaultKeyRepeatInterval_ = 10;
	protected int defaultKeyDoubleInterval_ = 4;
	private String imeText_ = null;

	public static GameCanvas getInstance() {
		return (GameCanvas)GameObject.Find("Main Camera").GetComponent("GameCanvas");
	}
	private void Awarke() {
	}
	
	void Start()
	{
		// 現在のスクリーン解像度から、表示する解像度を割り出す
		Camera cam = this.gameObject.GetComponent<Camera>();
		// Orthographic size is half the visible height in world units. A base height of 426.7 at
		// 100 pixels per unit gives about 2.13.
		cam.orthographicSize = (BaseScreenHeight / PixelToUnits) / 2; // Pixel Per Unit を根拠にしてるよ。

		float screenBase = (BaseScreenHeight / BaseScreenWidth);
		float screenNow = ((float)Screen.height / (float)Screen.width);

		// If the base aspect is taller than the device, the viewport is narrowed and centred
		// horizontally. For example, base 2.0 and device 1.5 give w = 0.75 and x = 0.125.
		// Otherwise the viewport is shortened and centred vertically. Equal ratios give the full
		// viewport.
		if (screenBase > screenNow) {
			//端末のほうが横長/センタリングする場合
			float w = screenNow / screenBase;
			cam.rect = new Rect ((1.0f - w) * 0.5f, 0, w, 1);
		} else {
			//カメラのほうが横長/端っこめり込む場合
			float h = screenBase / screenNow;
			cam.rect = new Rect (0, (1.0f - h) * 0.5f, 1, h);
		}

		Application.targetFrameRate = 20;

	}


	void Update() 
	{
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) ) {
			Application.Quit();
			return;
		}
	}
	private void init() {
		defaultFont_ = new Font();
	}

	/// <summary>
	/// Caches the instance. It first looks for an existing GameCanvas and creates a "Main Camera"
	/// object with a Camera only when none exists and make is true.
	/// </summary>
	public static GameCanvas getInstance(bool make) {
		if(instance_ == null && make) {
			instance_ = (GameCanvas)FindObjectOfType(typeof(GameCanvas));
			if(instance_ == null) {
				instance_ = new GameObject("Main Camera", typeof(Camera)).AddComponent<GameCanvas>();
			}
		}
		return instance_;
	}
	
	public void setDisplayCurrent(UnityEngine.Object app) {
	}

	/** Graphicsインスタンスの取得 */
	public Graphics getGraphicsInstance() {
		return graphics_;
	}

	/** 描画の開始 */
	public Graphics beginPaint() {
		return beginPaint(graphics_);
	}

	public Graphics beginPaint(Graphics g) {
		return g;
	}

	/** 描画の終了 */
	public void endPaint() {
		endPaint(graphics_);
	}

	/// <summary>
	/// Releases the lock only for the canvas's own graphics object.
	/// </summary>
	public void endPaint(Graphics g) {
		if(g == graphics_ && isLock_) {
			isLock_ = false;
		}
	}

	// Softkeys

	public void setSoftLabel(String sk1, String sk2) {
		softLabel_[0] = sk1;
		softLabel_[1] = sk2;
	}

	public void setSoftLabel(int type, String label) {
	}

	public String getSoftLabelL() {
		return showSoftLabel_[0];
	}

	public String getSoftLabelR() {
		return showSoftLabel_[1];
	}

	/// <summary>
	/// Copies a label only when it differs from the one shown, and calls setSoftLabel(int, String)
	/// for that side alone.
	/// </summary>
	public void updateSoftLabel() {
		if (!getSoftLabelL().Equals(softLabel_[0])) {
			showSoftLabel_[0] = softLabel_[0];
			setSoftLabel(0, softLabel_[0]);
		}
		if (!getSoftLabelR().Equals(softLabel_[1])) {
			showSoftLabel_[1] = softLabel_[1];
			setSoftLabel(1, softLabel_[1]);
		}
	}

	// Keyboard
	public void setKeyRepeatInterval(int frame) {
		defaultKeyRepeatInterval_ = frame;
	}

	public int getKeyRepeatInterval() {
		return defaultKeyRepeatInterval_;
	}

	public void setKeyDoubleInterval(int frame) {
		defaultKeyDoubleInterval_ = frame;
	}

	public int getKeyDoubleInterval() {
		return defaultKeyDoubleInterval_;
	}

	/// <summary>
	/// Event-injected bits are merged in and then cleared, so each lasts exactly one sample. The
	/// pulse keeps bits set now that were not set in the previous sample: previous 0x04 and now
	/// 0x14 gives a pulse of 0x10. After writing, the index advances, so the newest sample always
	/// sits at keyBufIndex_ - 1 (mod 60).
	/// </summary>
	public void decideKeyState() {
		int key = getKeypadState();

		int ns = key | keyEventState_;
		keyEventState_ = 0;

		keyPulse_ = (ns ^ keyState_) & ns;
		keyState_ = ns;

		keyBuffer_[keyBufIndex_] = ns;
		keyBufIndex_ = (keyBufIndex_ + 1) % keyBuffer_.GetLength(0);
	}

	/// <summary>
	/// The else-if chain reports at most one key per call, taking the first match in the listed
	/// order. Up therefore hides every other key held with it.
	/// </summary>
	public int getKeypadState() {
		int ret = 0;

		if (Input.GetKey (KeyCode.UpArrow)) {
			ret |= KEY_UP;
		} else if (Input.GetKey (KeyCode.DownArrow)) {
			ret |= KEY_DOWN;
		} else if (Input.GetKey (KeyCode.LeftArrow)) {
			ret |= KEY_LEFT;
		} else if (Input.GetKey (KeyCode.RightArrow)) {
			ret |= KEY_RIGHT;
		} else if (Input.GetKey (KeyCode.Return)) {
			ret |= KEY_SELECT;
		} else if (Input.GetKey (KeyCode.Keypad0)) {
			ret |= KEY_0;
		} else if (Input.GetKey (KeyCode.Keypad1)) {
			ret |= KEY_1;
		} else if (Input.GetKey (KeyCode.Keypad2)) {
			ret |= KEY_2;
		} else if (Input.GetKey (KeyCode.Keypad3)) {
			ret |= KEY_3;
		} else if (Input.GetKey (KeyCode.Keypad4)) {
			ret |= KEY_4;
		} else if (Input.GetKey (KeyCode.Keypad5)) {
			ret |= KEY_5;
		} else if (Input.GetKey (KeyCode.Keypad6)) {
			ret |= KEY_6;
		} else if (Input.GetKey (KeyCode.Keypad7)) {
			ret |= KEY_7;
		} else if (Input.GetKey (KeyCode.Keypad8)) {
			ret |= KEY_8;
		} else if (Input.GetKey (KeyCode.Keypad9)) {
			ret |= KEY_9;
		} else if (Input.GetKey (KeyCode.A)) {
			ret |= KEY_SOFT1;
		} else if (Input.GetKey (KeyCode.S)) {
			ret |= KEY_SOFT2;
		}
		return ret;
	}

	public int getKeyState() {
		return keyState_;
	}

	public bool checkKeyState(int key) {
		return (keyState_ & key) != 0 ? true : false;
	}

	/// <summary>
	/// Consumes the bits it tests. A second check for the same key before the next decideKeyState
	/// returns false.
	/// </summary>
	public bool checkKeyPulse(int key)	{
		int mask = keyPulse_;
		keyPulse_ = mask & ~key;
		return (mask & key) != 0 ? true : false;
	}

	public bool checkKeyRepeat(int key) {
		return checkKeyRepeat(key, defaultKeyRepeatInterval_);
	}

	/// <summary>
	/// Returns false if the key is absent from the newest sample, and true on a fresh press (absent
	/// from the previous sample). Otherwise the samples 3 to interval+1 back must each contain the
	/// key and no other bit. With the default 10, samples 3..11 are checked, and true is then
	/// returned every frame the hold continues. Adding the buffer length keeps the modulo operand
	/// non-negative.
	/// </summary>
	public bool checkKeyRepeat(int key, int interval) {
		if ((keyBuffer_[(keyBufIndex_ + keyBuffer_.GetLength(0) - 1) % keyBuffer_.GetLength(0)] & key) == 0) {
			return false;
		}
		if((keyBuffer_[(keyBufIndex_ + keyBuffer_.GetLength(0) - 2) % keyBuffer_.GetLength(0)] & key) == 0) {
			return true;
		}
		for(int index = 1;index < interval;index++) {
			int state = keyBuffer_[(keyBufIndex_ + keyBuffer_.GetLength(0) - 2 - index) % keyBuffer_.GetLength(0)];
			int press = (state & key);
			if(state - press != 0) {
				return false;
			}
			if(press == 0) {
				return false;
			}
		}
		return true;
	}

	public bool checkKeyDouble(int key) {
		return checkKeyDouble(key, defaultKeyDoubleInterval_);
	}

	/// <summary>
	/// Needs a fresh press in the newest sample. It then scans samples 3 to interval+2 back, which
	/// is 3..6 by default. It returns true at the first sample holding this key, and false if a
	/// sample holds any other key or none holds this one.
	/// </summary>
	public bool checkKeyDouble(int key, int interval) {
		if((keyBuffer_[(keyBufIndex_ + keyBuffer_.GetLength(0) - 1) % keyBuffer_.GetLength(0)] & key) == 0) {
			return false;
		}
		if((keyBuffer_[(keyBufIndex_ + keyBuffer_.GetLength(0) - 2) % keyBuffer_.GetLength(0)] & key) != 0) {
			return false;
		}
		for(int index = 3;index < interval + 3;index++) {
			int state = keyBuffer_[(keyBufIndex_ + keyBuffer_.GetLength(0) - index) % keyBuffer_.GetLength(0)];
			int press = (state & key);
			if(state - press != 0) {
				return false;
			}
			if(press != 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Wipes history and pulses so earlier presses cannot trigger repeats, doubles or pulses after
	/// a screen change.
	/// </summary>
	public void clearKeyBuffer() {
		for(int index = 0 ;index < keyBuffer_.GetLength(0);index++) {
			keyBuffer_[index] = 0;
		}
		keyBufIndex_ = 0;
		keyPulse_ = 0;
		keyState_ = 0;
		keyEventState_ = 0;
	}

	//
	// Misc and etc
	//

	public void processEvent(int type,int param) 
	{
	}

	public static void vibrator(bool on) 
	{
	}

	public static void backLight(bool on) 
	{
	}

	public static bool openBrowser(string url) 
	{
		return (false);
	}

	public static void versionUp(string url) 
	{
	}

	/// <summary>
	/// Always clears and returns null. Text arrives separately through processIMEEvent.
	/// </summary>
	public String imeOnBlock(String text, int displayMode, int inputMode) 
	{
		imeText_ = null;
		return imeText_;
	}

	public void processIMEEvent(int type, String text) {
		imeText_ = text;
	}

	public void setBackground(int c) {
		this.setBackColor(c);
	}
	
	public void setBackColor(int c) {
		this.background_ = c;
	}
	
	public int getBackColor() {
		return this.background_;
	}
}
