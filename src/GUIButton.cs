/*
 * Turns a GUITexture into a button. Each frame it hit-tests the first touch, or the mouse when
 * there is none, against the texture. A press inside swaps in off_texture or darkens the colour
 * and sets button_keep. A release inside while button_keep is set sends ExeMethodName to
 * ExeObject. button_keep is cleared whenever the pointer is held or released outside, so dragging
 * out cancels the click.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour {

	// 呼び出すメソッド名
	public string ExeMethodName = string.Empty;
	// メッセージを呼び出すオブジェクト
	public GameObject ExeObject;
	public bool use_gray_color = true;
	public Texture off_texture;
	Texture normal_texture;
	
	GUITexture gui;
	bool button_keep;
	
	// Use this for initialization
	void Start () {
		gui = this.GetComponent<GUITexture>();
		normal_texture = gui.texture;
	}
	
	// Update is called once per frame
	void Update () {
		
		bool ch_on = false;
		if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)){
			Vector3 pos = Vector3.zero;
			if( Input.touchCount > 0 ) {
				pos = Input.touches[0].position;
			} else {
				pos = Input.mousePosition;	
			}
			if(gui.HitTest(pos)){
				// マウスボタンのリリース時のSprite判定して、ボタンが押されていたらメッセージを呼び出す
			    if(Input.GetMouseButtonUp(0) && button_keep){
					if( ExeMethodName != string.Empty ) {
						ExeObject.SendMessage(ExeMethodName , SendMessageOptions.DontRequireReceiver);
					}
			    }
				
			    if(Input.GetMouseButtonDown(0)){
					// オフ用画像があるならそれを使い
					// なければ灰と通常の色差し替え
					if( off_texture != null ){
						gui.texture = off_texture;
					} else if( use_gray_color ){
						gui.color = new Color(0.25F , 0.25F , 0.25F);	
					}
					
					button_keep = true;
			    }
				ch_on = true;
			}
			else{
			    button_keep = false;
			}
		}
		
		// On the release frame ch_on is still true, so the normal look comes back one frame later.
		if( ! ch_on ) {
			// オフ用画像があるならそれを使い
			// なければ灰と通常の色差し替え
			if( off_texture != null ){
				if( gui.texture != normal_texture ){
					gui.texture = normal_texture;
				}
			} else if( use_gray_color ){
				gui.color = new Color(0.5F , 0.5F , 0.5F);	
			}
		}
		
	}
	
	
}
