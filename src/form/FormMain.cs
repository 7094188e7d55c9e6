
namespace form
{
	// 画面ID (AppData2.FORMID_* と同じ値)
	public class FormMain
	{
		public const int FORM_ADV_0 = AppData2.FORMID_AREA;
		public const int FORM_SELECT_STAGE = AppData2.FORMID_STAGE;
		public const int FORM_TITLE = AppData2.FORMID_TITLE;
		public const int FORM_CONFIG = AppData2.FORMID_DEBUG;
	}
}
