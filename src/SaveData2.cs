
//
// セーブデータの添字 (AppData2.save_)
//

public class SaveData2 {
	// ints
	public const int SEND_FORM = 16;				// 今の画面ID
	public const int SAVES_BGM_VOLUME = 23;
	public const int SAVES_SE_VOLUME = 24;
	public const int SAVES_SAFE_SETTING = 33;		// 利用規約に同意した
	public const int SAVES_QUERYFAIL = 34;
	public const int SAVES_PURCHASEFAIL = 35;
	public const int SAVES_PURCHASEFAIL2 = 36;
	// strs
	public const int SAVES_PURCHASEFAIL_ERROR = 1;
	public const int SAVES_PURCHASEFAIL_ERROR2 = 2;
}

// アドバイスの回数 (AppData2.save_.ints)
public enum DataSaveInt {
	/// <summary>
	/// These share save_.ints with SaveData2's indexes, so 30 and 31 must stay unused there.
	/// </summary>
	ADVICE_COUNT_SELECT = 30,
	ADVICE_COUNT_START = 31,
}
