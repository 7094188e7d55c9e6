/*
 * Scales a GUIText's font size and pixel offset against a 480x800 reference screen. Portrait
 * screens use the width ratio and others use the height ratio. Start records the original size,
 * offset and position, and fontResize always scales from those values, so repeated calls with
 * update_fit on do not compound. The text's y position is also nudged up by a share of the font
 * growth.
 */
using UnityEngine;

public class GUIFontSizeFit : MonoBehaviour {
	public bool update_fit = false;
	// 幅の解像度(テスト環境)
	float fixWidth = 480;
	// 高さの解像度(テスト環境)
	float fixHeight = 800;
	float corTall = 1;
	float corWide = 1;
	public float coorect_rate = 0.1f;
	
	// 文字の大きさ
	int fixFontSize;
	float pixX , pixY;
	float posX , posY;

 	GUIText gui_text;
	
	void Awake() {
		gui_text = this.GetComponent<GUIText>();
	}
	
	void Start () {
		fixFontSize = guiText.fontSize;
		pixX = guiText.pixelOffset.x;
		pixY = guiText.pixelOffset.y;
		posX = transform.position.x;
		posY = transform.position.y;
		
		fontResize();
	}

	// リザルトから戻る時更新する場合
	void Update() {
		if( update_fit ) {
			fontResize();
		}
	}
	
	// 文字の大きさを調整する
	void fontResize () {

		// 現在の解像度
		float WIDTH = Screen.width;
		float HEIGHT = Screen.height;

		// 考えてみよう※）この値を100で割ると、現在の解像度でテスト解像度の高さ・幅が何％ずつになるか
		float w = 100 / (fixWidth / WIDTH);
		float h = 100 / (fixHeight / HEIGHT);

		float param;          
		if(WIDTH < HEIGHT){
			param = w * corTall;
		} else{
			param = h * corWide;
		}
		
		// With fontSize 20 and param 150 this gives 30; the int cast truncates fractions.
		int newFontSize = (int)(fixFontSize * ( param / 100));
		int newPixX = (int)(pixX * ( param / 100 ));
		int newPixY = (int)(pixY * ( param / 100 ));

		gui_text.fontSize = newFontSize;
		gui_text.pixelOffset = new Vector2(newPixX , newPixY) ;

		// アライメントに合わせて位置を変更
		int dF = newFontSize - fixFontSize;
		// Font 20 grown to 30 gives dF 10, then (int)(10 * 0.1) = 1, and 1 / 800 = 0.00125 is
		// added to y.
		dF = (int)( dF * coorect_rate );		// 調整用の係数
		float dPos = dF / fixHeight;
		if(gui_text.anchor == TextAnchor.LowerLeft   || gui_text.anchor == TextAnchor.LowerRight  || gui_text.anchor == TextAnchor.LowerCenter) {
			// 下に動かさないといけないのだが、
			// TrueTypeFontを使うとギャップが発生してしまうのでぴったりに下に移動しない。
		}
		// Only middle anchors halve the shift; the lower and upper branches change nothing, so
		// every other anchor gets the full dPos.
		if(gui_text.anchor == TextAnchor.MiddleLeft  || gui_text.anchor == TextAnchor.MiddleRight  || gui_text.anchor == TextAnchor.MiddleCenter) {
			dPos = dPos / 2;
		}
		if(gui_text.anchor == TextAnchor.UpperLeft  || gui_text.anchor == TextAnchor.UpperRight  || gui_text.anchor == TextAnchor.UpperCenter) {
			// 動かさなくてOK
		}
			
		transform.position = new Vector3(posX , posY + dPos , 0);
	}
}
