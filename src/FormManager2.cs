/*
 * Starts the form named by SEND_FORM in the save data and then drives it. The title, area, stage
 * or shop form gets init once, and Update sends "update_" to that form every frame. Any other id
 * leaves form_ null, so nothing is updated.
 */
using UnityEngine;

public class FormManager2 : MyFormBase2 {

    public AppData2 apdat_;
    private MyFormBase2 form_;		// この画面のフォーム (update_ を毎フレーム呼ぶ)

	void Start () {
        AppData2.Log("FormManager2.cs Start() ch1");
        apdat_ = AppData2.getInstance();

        SingletonMonoBehaviour<SoundManager2>.Instance.StopBGM2();

		int formId = apdat_.save_.ints[ SaveData2.SEND_FORM ];
		if( formId == AppData2.FORMID_TITLE ){
			// タイトル画面
            
			AppData2.Log("FormManager2.cs Start() ch2");
			TitleForm2 titleForm = TitleForm2.getInstance();
			AppData2.Log("FormManager2.cs Start() ch3");
			titleForm.init();
			form_ = titleForm;
            
		}
		else if( formId == AppData2.FORMID_AREA ){
			// エリア一覧
            AreaForm areaForm = AreaForm.getInstance();
			areaForm.init();
			form_ = areaForm;

		}
		else if( formId == AppData2.FORMID_STAGE ){
			// ステージ一覧
			StageForm stageForm = StageForm.getInstance();
			stageForm.init();
			form_ = stageForm;
            
		}
		else if( formId == AppData2.FORMID_SHOP ){
			// ショップ一覧
			ShopForm shopForm = ShopForm.getInstance();
			shopForm.init();
			form_ = shopForm;
            
		}

		AppData2.Log("FormManager2.cs Start() ch99");


	}
	
	void Update () {
		if( form_ != null ){
			form_.SendMessage( "update_" );
		}
	}
}
