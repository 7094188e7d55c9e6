
// 共通画像 (AppData2.resCom_.img) の添字
public class ResourceCommon {
	/// <summary>
	/// IMG_COIN reuses AppData2's coin index, while the rest are fixed indexes from 150 up into
	/// AppData2.resCom_.img.
	/// </summary>
	public const int IMG_COIN = AppData2.IMGCOM_UI_COIN;
	public const int IMG_QUESTION_YELLOW = 150;
	public const int IMG_LOCKED = 151;
	public const int IMG_TEXT_HAVECOIN = 152;
	public const int IMG_MONOS = 153;
	public const int IMG_TAB = 154;
	public const int IMG_TAB_CHOOSE = 155;
	public const int IMG_SALELIST = 156;
	public const int IMG_BACKBUTTON = 157;
	public const int IMG_BACKBUTTON_PUSHED = 158;
}

// ネコ画像 (AppData2.resCat_.img): 1匹あたりの枚数
public class ResourceCat {
	/// <summary>
	/// How many images each cat takes in AppData2.resCat_.img.
	/// </summary>
	public const int TAB = 40;
}

// SubForm2.TEXTCOLOR の添字
public class MyGKHelper {
	/// <summary>
	/// Both map onto SubForm2's text color IDs.
	/// </summary>
	public const int COLORARY_NO_NORMAL = SubForm2.TEXTCOLORID_DEFAULT;
	public const int COLORARY_NO_DARK = SubForm2.TEXTCOLORID_GRAY;
}
