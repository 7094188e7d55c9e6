/*
 * A form's ID, stored by setFormId; the FORMID constants repeat AppData2's values so subclasses
 * can name them unqualified.
 */
using UnityEngine;

//
// フォームの基底クラス (全ての画面とポップアップ)
//

public class MyFormBase2 : MonoBehaviour {

	public const int FORMID_AREA = AppData2.FORMID_AREA;
	public const int FORMID_BOOT = AppData2.FORMID_BOOT;
	public const int FORMID_DEBUG = AppData2.FORMID_DEBUG;
	public const int FORMID_ENDING = AppData2.FORMID_ENDING;

	public int formId_;

	public void setFormId( int formId ){
		formId_ = formId;
	}
}
