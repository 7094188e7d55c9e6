/*
 * Scales a GUITexture's pixelInset against a 480x800 reference screen. Start records the original
 * x, y, width and height, and imgResize rescales all four from them. Portrait screens use the
 * width ratio and others use the height ratio.
 */
using UnityEngine;

public class GUIImageSizeFit : MonoBehaviour {

	///////// 変更の余地のある変数 /////////
	// 幅の解像度(テスト環境)
	float fixWidth = 480;
	
	// 高さの解像度(テスト環境)
	float fixHeight = 800;
	
	float corTall = 1;
	float corWide = 1;
		
	// 変更前のサイズ
	float imgW;
	float imgH;
	float imgX;
	float imgY;
	
	GUITexture gui_texture;

	// update で呼ぶimgResizeのON/OFF
	bool update_fit = false;
	
	void Awake() {
		gui_texture = this.GetComponent<GUITexture>();
	}
	
	void Start () {
		imgX = guiTexture.pixelInset.x;
		imgY = guiTexture.pixelInset.y;
		imgW = guiTexture.pixelInset.width;
		imgH = guiTexture.pixelInset.height;
		
		
		imgResize();
	}

	// リザルトから戻る時とかupdateに入れるとか色々
	void Update() {
		if( update_fit ) {
			imgResize();
		}
	}
	
	// 画像の大きさを調整する
	void imgResize () {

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
		
		// Example: on a 720x1280 portrait screen, param is 150, so a 100 wide inset becomes 150;
		// each value is truncated to int.
		int newImageWidth = (int)(imgW * ( param / 100 ));
		int newImageHeight = (int)(imgH * ( param / 100 ));
		int newImageX = (int)(imgX * ( param / 100 ));
		int newImageY = (int)(imgY * ( param / 100 ));
		
		gui_texture.pixelInset = new Rect(newImageX , newImageY , newImageWidth , newImageHeight );
	}
}
