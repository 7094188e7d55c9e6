using UnityEngine;

public class GuiTextBlink : MonoBehaviour {
	
  public float blink_time = 0.5f;//点滅間隔秒数

  float m_time;       // 経過時間
  GUIText gui_text;
  bool b_display = true;
  string org_text = string.Empty;
  
  // Use this for initialization
  void Start () {

    // 初期化
    m_time = 0.0f;       // 経過時間

	gui_text = this.GetComponent<GUIText>();
	// The text is captured once at Start; later changes are overwritten by the next visible phase.
	org_text = gui_text.text;
 
  }

  // Update is called once per frame
  void Update () {

    // 経過時間
    m_time += Time.deltaTime;
    
    // 点滅間隔の判定
    if( m_time > blink_time ){
		
		b_display = b_display ? false : true;

		if( b_display == true ) {
			gui_text.text = org_text;
		} else {
			gui_text.text = string.Empty;
		}

		// 時間初期化
		m_time = 0;
    }

  }
}
