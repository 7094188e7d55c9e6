
// 画面ID (AppData2.moveScene の引数)
public class SceneManager {
	public enum ID { TITLE = AppData2.FORMID_TITLE };
}
