
/*
 * Starts the park game and runs it each frame: start sets up the canvas and its drawing target,
 * the surfaces and the settings, puts the title and game forms in the canvas's form table, and
 * opens the title form; main hands every frame to the park's form manager.
 */
namespace form
{
	using appli.resource;
	using appli.surface;
	using mySystem.ui;

	// 公園ゲームのアプリ本体 (パークのシーンが持つ MonoBehaviour)
	public class FormMain : bririlin.unity.ui.IApplication
	{
		// 画面ID (AppData2.FORMID_* と同じ値)
		public const int FORM_ADV_0 = AppData2.FORMID_AREA;
		public const int FORM_SELECT_STAGE = AppData2.FORMID_STAGE;
		public const int FORM_TITLE = AppData2.FORMID_TITLE;
		public const int FORM_CONFIG = AppData2.FORMID_DEBUG;

		// キャンバス、サーフェス、AppData と設定、画面を作り、タイトルから始める
		protected override void start()
		{
			init(this);
			MyCanvas canvas = MyCanvas.getInstance();
			canvas.getGraphics();	// 描画先は最初のフレームより前に作る (その Start が済んでいるように)
			SurfaceManager.setup();
			AppData ap = AppData.getInstance();
			ap.loadSettingData();
			canvas.forms_[AppData.FORMID_TITLE] = new TitleForm();
			// The game form is also kept in AppData.frmGame_, where the map code reaches it.
			canvas.forms_[AppData.FORMID_GAME] = ap.frmGame_ = new GameForm();
			getFormManager().push(canvas.forms_[AppData.FORMID_TITLE]);
		}

		// 毎フレーム: 画面の更新と描画
		protected override void main()
		{
			getFormManager().execute();
		}

		public override bririlin.unity.form.FormManager getFormManager()
		{
			return FormManager.getInstance();
		}
	}
}
