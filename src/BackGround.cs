/*
 * Moves a background sprite with the main camera each frame. It is kept no lower than its starting
 * height or the bottom edge of the view, whichever is higher, and offset downward in proportion to
 * camera height for parallax.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	/// <summary>
	/// A larger speed makes the background slide further down as the camera rises; 0 keeps it fixed
	/// to the view.
	/// </summary>
	public float ScrollSpeed;	// 背景のスクロール速度：0は固定
	private Vector3 initOffPos_;
	private float   initCameraDisY_;
	
	public GameObject firstBackGroundObj_;
	
	public float viewPy;
	public float WorldViewBtmPy;
	public float initPy;
	public float nowPy;
	
	// 初期化
	void Start () {
		// 置いておいた
		initOffPos_ = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		// Initial camera-to-background gap, used only for the first placement each frame.
		initCameraDisY_ = Camera.main.transform.position.y - transform.position.y;
	}
	
	
	// 毎フレーム
	void Update () {
		Vector3 cameraPos = Camera.main.transform.position;
		
		// 一定の割合で移動をしていて
		float newPos = UtilGame.rateConvert(cameraPos.y, 0, 1000, 0, -ScrollSpeed, false);
		transform.position = new Vector3(cameraPos.x, cameraPos.y - initCameraDisY_ + newPos, transform.position.z);
		
		// 最下限を下回ったら
		float backGroundPy = transform.position.y;
		
		Vector3 sc = Camera.main.WorldToViewportPoint(transform.position);
		viewPy = sc.y;
		initPy = initOffPos_.y;
		
		Vector3 judgePos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		
		Vector3 viewWorldBtm = Camera.main.ViewportToWorldPoint((Vector3)new Vector2(0, 0));
		
		WorldViewBtmPy = viewWorldBtm.y;
		
		// This y replaces the camera-relative y set above, so the background never sinks below its
		// start height or off the bottom of the view.
		float newY = initOffPos_.y > viewWorldBtm.y ? initOffPos_.y : viewWorldBtm.y;			// どちらか大きい方
		
		transform.position = new Vector3(transform.position.x, newY + newPos, transform.position.z);	// 新しいポジション代入
		nowPy = transform.position.y;
	}
	public void setScrollSpeed(float scrollSpeed){
		ScrollSpeed = scrollSpeed;
	}
}
