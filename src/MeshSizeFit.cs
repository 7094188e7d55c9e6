using UnityEngine;

public class MeshSizeFit : MonoBehaviour {
	
	/// <summary>
	/// Private and false, so fitting runs only once, at Start.
	/// </summary>
	bool update_fit = false;
	
	float org_pos_y;
	
	// Use this for initialization
	void Awake () {
		org_pos_y = this.transform.position.y;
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
		float scale_y = this.transform.localScale.y;

		// Uses localScale.y where ImageFit uses sprite height; the sign always follows the AUTO
		// rule.
		float length_hosei = (scale_y - scale_y * ( cam_h / GameEnv.VIEW_PORT_HEIGHT  ))/ 2;
		if( length > 0 ){
			length_hosei = - length_hosei;
		}
		
		// 計算した距離から位置をだす
		this.transform.position = new Vector3( this.transform.position.x , length + length_hosei , this.transform.position.z );
	}
}
