/*
 * Moves a sprite vertically to match the main orthographic camera's height. Awake stores the
 * original y, measured against an 800-unit reference height. FunctionFit scales that y by the
 * camera's height over 800. It then adds a correction of half the sprite's pixel-rect height times
 * one minus that ratio, signed by poseition_revise_e.
 */
using UnityEngine;

public class ImageFit : MonoBehaviour {
	public enum POSITION_REVISE_e
	{
		AUTO = 0,	// 自動修正の画像の上下
		UP,			// 上方向に押し出す
		DOWN,		// 下方向に押し出す
	};
	
	public bool update_fit = false;
	
	public POSITION_REVISE_e poseition_revise_e = POSITION_REVISE_e.AUTO;
	
	float org_pos_y;
	
	SpriteRenderer sprite_renderer;
	
	// Use this for initialization
	void Awake () {
		org_pos_y = this.transform.position.y;
		sprite_renderer = this.GetComponent<SpriteRenderer>();
	}
	
	// Use this for initialization
	void Start () {
		FunctionFit();
	}
	
	// Update is called once per frame
	// 画面切り替え時とかにも使うと思う
	void Update () {
		if( update_fit )
		{
			FunctionFit();
		}
	}
	
	void FunctionFit()
	{
		float cam_h = Camera.main.orthographicSize * 2;
		
		// カメラ中央からの距離(orgを100で表現してみよう)
		float length = org_pos_y * cam_h / GameEnv.VIEW_PORT_HEIGHT;
		
		// 画像の補カル
		Rect rect = sprite_renderer.sprite.rect;
		// With orthographicSize 5, cam_h is 10, so org_pos_y 200 becomes length 2.5 and a 100
		// pixel tall rect gives (100 - 100 * 10 / 800) / 2 = 49.375.
		float length_hosei = (rect.height - rect.height * ( cam_h / GameEnv.VIEW_PORT_HEIGHT ))/ 2;
		
		if( poseition_revise_e == POSITION_REVISE_e.AUTO )
		{
			// AUTO subtracts the correction above the camera centre and adds it at or below it; UP
			// always adds and DOWN always subtracts.
			if( length > 0 ){
				length_hosei = - length_hosei;
			}
		}
		else if( poseition_revise_e == POSITION_REVISE_e.UP ){
		}
		else if( poseition_revise_e == POSITION_REVISE_e.DOWN ){
			length_hosei = - length_hosei;
		}
		
		// 計算した距離から位置をだす
		this.transform.position = new Vector3( this.transform.position.x , length + length_hosei , this.transform.position.z );
	}
}
