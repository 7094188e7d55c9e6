/*
 * Sets up the main orthographic camera from a designer-set base screen width and maps
 * base-resolution pixel positions to world units. Start derives the base height from the real
 * screen aspect, then sizes the camera and centres its viewport.
 */
using UnityEngine;

/// <summary>
/// カメラ管理クラス
/// </summary>
public class CameraManager : MonoBehaviour {
	public const float PixelToUnits = 100;
	private static CameraManager instance_;

	// 基準の画面サイズ
	public float BaseScreenWidth;
	public float BaseScreenHeight;

	Vector2 windowOrigin = new Vector2(0, 0);

	public static CameraManager getInstance() {
		if (instance_ == null) {
			// Looks up the camera object by name on first use and caches the component for later
			// calls.
			instance_ = (CameraManager) GameObject.Find ("Main Camera").GetComponent ("CameraManager");
		}
		return instance_;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		// 基準となる画面サイズから縦の長さを計算する
		BaseScreenHeight = Screen.height / (Screen.width / BaseScreenWidth);

		// FrameRateを設定
		Application.targetFrameRate = 60;

		// カメラの設定
		Camera camera = gameObject.GetComponent<Camera>();
		// Orthographic size is half the visible height in world units; a base height of 1136 gives
		// 5.68.
		camera.orthographicSize = BaseScreenHeight / PixelToUnits / 2.0f;

		float windowAspect = (float)Screen.height / (float)Screen.width;
        float baseAspect = BaseScreenHeight / BaseScreenWidth;
        // A base that is taller than the window narrows the viewport and centres it horizontally;
        // otherwise the viewport is shortened and centred vertically.
        if (baseAspect > windowAspect) {
            float x = windowAspect / baseAspect;
            camera.rect = new Rect((1.0f - x ) /2.0f, 0.0f, x, 1.0f);
        } else {
            float x = baseAspect / windowAspect;
            camera.rect = new Rect(0.0f, (1.0f - x ) /2.0f, 1.0f, x);
        }
	}

	public Vector2 SetV(Vector2 _pos){
		Vector2 V = new Vector2(); 
		float pixelPerUnit = PixelToUnits;
		float width = BaseScreenWidth;
		float height = BaseScreenHeight;
		
		// Pixel origin is top-left with y pointing down; with width 640, x 0 maps to -3.2 and x
		// 640 maps to 3.2.
		V.x = ((-width*0.5f/pixelPerUnit)+((_pos.x)/pixelPerUnit));
		V.y = ((height*0.5f/pixelPerUnit)+(-(_pos.y)/pixelPerUnit));
		return V;
	}

	/// <summary>
	/// Update
	/// </summary>
	void Update () {
	}
}
