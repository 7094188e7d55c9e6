/*
 * Shows the result after a round. Start registers the form on the touch stack, records the result,
 * saves, and then builds the title, score, stars on a clear, coins and a Next button. The button
 * calls proc_next by its name, and proc_next goes to the ending or back to stage select.
 */
using UnityEngine;
using System.Collections.Generic;

//
// リザルト画面フォーム (moveScene(2))
// ゲームオーバーとクリアの後: 得点、星、コインを表示して記録する。
// 「次へ」でステージ選択へ、最後のステージをクリアしたらエンディングへ
//
public class ResultForm : MyFormBase2 {

	public AppData2 apdat_;

	private List<GameObject> objList_;

	private bool isLastStage_;		// 最後のステージをクリアした

	void Start () {
		setFormId( AppData2.FORMID_RESULT );

		apdat_ = AppData2.getInstance();
		apdat_.chExistSoundManager();
		apdat_.push_touchForm( this );

		objList_ = new List<GameObject>();

		// recordResult runs before saveGame so the recorded result is written; its return value
		// picks proc_next's destination.
		isLastStage_ = apdat_.recordResult();
		apdat_.saveGame();

		createLayout();
	}

	public void createLayout(){
		Vector3 leftTopPos = apdat_.getLeftTopPos();
		float z = 0;
		float ox = leftTopPos.x + 1.6f;
		float oy = leftTopPos.y;

		SubForm2.getDrawObjText( gameObject, apdat_.getSelectStageData().name_ + ( apdat_.resultClear_ ? " クリア" : " ゲームオーバー" ), new Vector3( ox, oy - 0.6f, z - 0.3f ), 20, TextAnchor.UpperCenter, SubForm2.getTextColor(), ref objList_ );
		SubForm2.getDrawObjText( gameObject, "スコア " + apdat_.resultScore_, new Vector3( ox, oy - 1.2f, z - 0.3f ), 16, TextAnchor.UpperCenter, SubForm2.getTextColor(), ref objList_ );
		if( apdat_.resultClear_ ){
			SubForm2.draw_star( gameObject, ox - 0.5f, oy - 1.7f, z - 0.2f, apdat_.getStarNumFromScore(), 3, 0.3f, 0.05f, ref objList_, true );
		}
		SubForm2.getDrawObjText( gameObject, "コイン " + apdat_.resultCoin_, new Vector3( ox, oy - 2.2f, z - 0.3f ), 16, TextAnchor.UpperCenter, SubForm2.getTextColor(), ref objList_ );

		// 次へ
		SubForm2.getDrawObjSpriteButton( 1, gameObject, new Vector3( ox - 0.76f, oy - 3.4f, z - 0.2f ), new Vector3( 1, 1, 1 ),
		                                 apdat_.resCom_.img[ AppData2.IMGCOM_BLUEWINDOW_3BUTTON_2 ], gameObject, "proc_next", ref objList_ );
		SubForm2.getDrawObjText( gameObject, "次へ", new Vector3( ox, oy - 3.7f, z - 0.3f ), 16, TextAnchor.UpperCenter, SubForm2.getTextColor( 2 ), ref objList_ );
	}

	public void proc_next(){
		if( isLastStage_ ){
			// エンディングで表示するアドバイス
			for( int i = 0; i < apdat_.adviceData_.GetLength( 0 ); i++ ){
				// The first advice with ADVICE_MARK set goes into save slot 37 for the ending; if
				// no advice has it, the slot keeps its old value.
				if( BitUtil2.check( apdat_.adviceData_[ i ].flag_, AppData2.ADVICE_MARK ) ){
					apdat_.save_.ints[ 37 ] = i;
					break;
				}
			}
			// Saved again because slot 37 changed after the save in Start.
			apdat_.saveGame();
			apdat_.moveScene( AppData2.FORMID_ENDING );
		}
		else {
			apdat_.moveScene( AppData2.FORMID_STAGE );
		}
	}
}
