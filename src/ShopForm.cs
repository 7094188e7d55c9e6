/*
 * Builds and runs a shop screen. init sorts the enabled items into one list per tab, createLayout
 * draws the coin counter, two tabs, four list rows and a back button, and update_sellList fills
 * those rows from the current tab's list. Every object created goes into objList_, so dispose can
 * destroy them all together. Buttons call handler methods by name (pushTag0N, element0N,
 * push_Button_00_back), and a row press opens a buy or sold-out dialog. update_ refreshes the
 * money counter and runs commands queued through addCommand, so init must run before update_.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopForm : MyFormBase2 {
	public const int SHOPLAYOUT_SHOP = 0;
	public const int SHOPLAYOUT_TAB_CAT = 1;
	public const int SHOPLAYOUT_TAB_ITEM = 2;
	public const int SHOPLAYOUT_TAB_DRESSUP = 3;
	public const int SHOPLAYOUT_ELEMENT1_ICON = 4;
	public const int SHOPLAYOUT_ELEMENT1_NAME = 5;
	public const int SHOPLAYOUT_ELEMENT1_PRICE = 6;
	public const int SHOPLAYOUT_BACK = 7;
	public const int SHOPLAYOUT_MAX = 8;

	public const int SHOPTYPE_SPRITE = 0;
	public const int SHOPTYPE_GUITEXT = 1;
	public const int SHOPTYPE_NUMBER = 2;

	public const bool ISTAB2 = true;
	public const bool ISCOINTAB = false;

	/// <summary>
	/// Each row is indexed by a SHOPLAYOUT_ constant and starts with a SHOPTYPE_ value, followed by
	/// four values scaled by multi. multi is static, so it is already 1 when these instance
	/// initializers run.
	/// </summary>
	public float[][] SHOPLAYOUT_DATA = {
		new float[]{SHOPTYPE_SPRITE, -128f * multi, 208f * multi, 256f * multi, 32 * multi, 0, 0},
		new float[]{SHOPTYPE_SPRITE, -128f * multi, 120f * multi, 80 * multi, 24 * multi, 0, 0},
		new float[]{SHOPTYPE_SPRITE, -48f * multi, 120f * multi, 80 * multi, 24 * multi, 0, 0},
		new float[]{SHOPTYPE_SPRITE, 32f * multi, 120f * multi, 80 * multi, 24 * multi, 0, 0},
		new float[]{SHOPTYPE_SPRITE, 32f * multi, 144 * multi, 24 * multi, 24 * multi, 0, 0},
		new float[]{SHOPTYPE_GUITEXT, 56f * multi, 144 * multi, 144 * multi, 24 * multi, 0, 0},
		new float[]{SHOPTYPE_NUMBER, 112f * multi, 144 * multi, 144 * multi, 24 * multi, 0, 0},
		new float[]{SHOPTYPE_SPRITE, -16f * multi, -208f * multi, 32 * multi, 32 * multi, 0, 0},
	};

	public AppData2 apdat_;
	private static float multi = 1f;

	public int tag_;
	public ItemData selectItemData_;
	/// <summary>
	/// getIconImgId indexes this directly with icon_ for icons below ItemData.ICON_CAT, so those
	/// icon_ values must be 0 to 3.
	/// </summary>
	static private int[] ICON_IMG = { 10, 11, 12, 109 };

	public const int TAG_NEKO = 0;
	public const int TAG_ITEM = 1;
	public const int TAG_DRESSUP = 2;
	public const int TAG_COIN = 3;
	/// <summary>
	/// Sizes itemList_. init skips any item whose belongTag_ is TAG_MAX or more, so only TAG_NEKO
	/// and TAG_ITEM items are listed.
	/// </summary>
	public const int TAG_MAX = 2;

	/// <summary>
	/// Slots in aryF_: createLayout writes the list's top-left X, its Y and the row spacing, and
	/// update_sellList reads them to place icons.
	/// </summary>
	private const int ARYF_LIST_PX = 0;
	private const int ARYF_LIST_PY = 1;
	private const int ARYF_LIST_H = 2;
	private const int ARYF_MAX = 3;

	private List<GameObject> objList_;
	private NumberObj numberObj_;
	private NumberObj numberObj_myMoney_;
	private float[] aryF_;
	/// <summary>
	/// FIFO queue of commands whose first element is a command id, filled by addCommand and emptied
	/// in update_.
	/// </summary>
	private List<int[]> script_;
    public const int SCRIPT_UPDATE_SELLLIST = 0;
    public enum ACT { _UPTATE_VALUE = SCRIPT_UPDATE_SELLLIST };

	/// <summary>
	/// Static, so it is shared by all instances; init rebuilds it each time it runs.
	/// </summary>
	public static List<ItemData>[] itemList_;
	private GameObject[] obj_;
	private GameObject[] elseTextList_;
	/// <summary>
	/// Parallel arrays indexed by list row. createLayout allocates seven slots but fills only the
	/// first four.
	/// </summary>
	private GameObject[] iconList_, nameList_, explainList_, priceList_, priceEnList_, priceTextList_, tabList_;

	public Sprite[] iconSprite_;

	private static ShopForm instance_;

	/// <summary>
	/// Looks up a GameObject named "ShopForm" on first use and caches its component. When no such
	/// object exists, it returns null without caching, so a later call searches again.
	/// </summary>
	public static ShopForm getInstance() {
		if (instance_ == null) {
			GameObject obj = GameObject.Find("ShopForm");

			if (obj == null) {
				return null;
			}

			instance_ = (ShopForm)obj.GetComponent("ShopForm");
		}

		return instance_;
	}
	
	// Use this for initialization
	public void init()
	{
		setFormId(AppData2.FORMID_SHOP);
		apdat_ = AppData2.getInstance();
		apdat_.chExistSoundManager();
		apdat_.push_touchForm(this);
		// Opening from the shop scene starts on the item tab; any other scene starts on the cat
		// tab.
		if (apdat_.save_.ints[AppData2.SAVEID_CURRENT_SCENENO] == AppData2.SCENENO_SHOP) {
			tag_ = ShopForm.TAG_ITEM;
		} else {
			tag_ = ShopForm.TAG_NEKO;
		}
		
		aryF_ = new float[ARYF_MAX];
		script_ = new List<int[]>();

		itemList_ = new List<ItemData>[TAG_MAX];
		for (int i = 0; i < TAG_MAX; i++) {
			itemList_[i] = new List<ItemData>();
		}
		// Row order on screen follows the order of apdat_.itemData_, because items are appended in
		// this loop.
		for (int i = 0; i < apdat_.itemData_.GetLength(0); i++) {
			ItemData data = apdat_.itemData_[i];
			if (data.state_ != ItemData.STATE_ENABLE) {
				continue;
			}
			int tag = data.belongTag_;
			// Items whose tag has no list are dropped here rather than causing an out-of-range
			// index below.
			if (tag >= TAG_MAX) {
				continue;
			}

			itemList_[tag].Add(data);
			Debug.Log("ShopForm.cs Start() Add name = " + data.name_);
		}
		
		objList_ = new List<GameObject>();
		
		// Must come before update_sellList, which reads tabList_, iconList_ and aryF_, all set by
		// createLayout.
		createLayout();
		update_sellList();

		if (MyGoogleIABEventListener.getInstance() != null) {
			MyGoogleIABEventListener.getInstance().proc_openShop();
		}
		
		SingletonMonoBehaviour<SoundManager2>.Instance.PlayBGM(SoundManager2.BGM_SHOP);
	}

	public void dispose() {
		// Walks the list backwards and skips null entries, because Unity treats destroyed objects
		// as null. Destroy takes effect at the end of the frame, and the list is cleared right
		// after.
		for (int i = objList_.Count-1; i >= 0; i--) {
			GameObject obj = objList_[i];
			if (obj == null) {
				continue;
			}
			UnityEngine.Object.Destroy (obj);
		}

		objList_.Clear();
	}

	void Start()
	{

	}

	void Update()
	{
	}

	public int frame_;
	
	public void update_()
	{
		// Counts calls to update_.
		frame_++;

		if (numberObj_myMoney_ != null) {
			// Refreshed on every call, so a change in money shows without rebuilding the layout.
			// Only the digits change; the counter's position was fixed in createLayout.
			numberObj_myMoney_.setNumber((int)apdat_.getMoney());	
		}
		
		// Runs queued commands oldest first. SCRIPT_UPDATE_SELLLIST redraws the rows and is
		// removed once handled.
		while (script_.Count > 0) {
			int[] script = script_[0];
			int commandId = script[0];
			if (commandId == SCRIPT_UPDATE_SELLLIST) {
				update_sellList();
				script_.RemoveAt(0);
			} else {
				//何もしない
			}
		}
	}

	public void push_Button_00_area00()
	{
	}

	public void push_Button_00_back()
	{
		Debug.Log("TitleForm.cs push_Button_00_back() ch1");

		// Returns to the scene number stored in the save slot for the current scene.
		apdat_.moveScene(apdat_.save_.ints[AppData2.SAVEID_CURRENT_SCENENO]);

		SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE(SoundManager2.SE_DECIDE);
	}
	
	public void pushTag00()
	{
		// Each tab handler sets tag_ and redraws at once. tag_ is used directly as an index into
		// itemList_.
		tag_ = TAG_NEKO;
		update_sellList();
		SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE(SoundManager2.SE_DECIDE);
	}

	public void pushTag01()
	{
		tag_ = TAG_ITEM;
		update_sellList();
		SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE(SoundManager2.SE_DECIDE);
	}

	public void pushTag02()
	{
		tag_ = TAG_DRESSUP;
		update_sellList();
		SingletonMonoBehaviour<SoundManager2>.Instance.PlaySE(SoundManager2.SE_DECIDE);
	}

	public void element00()
	{
		// The number in the handler name is the row index. getSelectItemData returns null for an
		// empty row, and push_Button_chDialog then does nothing.
		selectItemData_ = getSelectItemData(tag_, 0);
		push_Button_chDialog();
	}

	public void element01()
	{
		selectItemData_ = getSelectItemData(tag_, 1);
		push_Button_chDialog();
	}

	public void element02()
	{
		selectItemData_ = getSelectItemData(tag_, 2);
		push_Button_chDialog();
	}

	public void element03()
	{
		selectItemData_ = getSelectItemData(tag_, 3);
		push_Button_chDialog();
	}

	public void element04()
	{
		selectItemData_ = getSelectItemData(tag_, 4);
		push_Button_chDialog();
	}

	public void element05()
	{
		selectItemData_ = getSelectItemData(tag_, 5);
		push_Button_chDialog();
	}

	public void element06()
	{
		selectItemData_ = getSelectItemData(tag_, 6);
		push_Button_chDialog();
	}

	public void update_sellList()
	{
		// tabList_ holds the IMG_TAB_CHOOSE sprites drawn in front of each tab. Each is shown for
		// every tab except the current one, which leaves the plain IMG_TAB sprite visible for the
		// selected tab.
		for (int i = 0; i < tabList_.GetLength(0); i++) {
			tabList_[i].SetActive(tag_ != i);
		}

		for (int i = 0; i < iconList_.GetLength(0); i++) {
			GameObject iconObj = iconList_[i];
			GameObject nameObj = nameList_[i];
			GameObject explainObj = explainList_[i];
			GameObject priceObj = priceList_[i];
			GameObject priceEnObj = priceEnList_[i];
			GameObject priceText = priceTextList_[i];

			// Slots 4 to 6 were never filled by createLayout, so they stay null and are skipped.
			if (iconObj == null) {
				continue;
			}

			// A row past the end of the current list hides all its parts.
			if (i >= itemList_[tag_].Count) {
				if (iconObj != null &&  iconObj.renderer != null) {
					iconObj.renderer.enabled = false;	
				}
				nameObj.guiText.enabled = false;
				priceText.guiText.enabled = false;
				
				priceObj.GetComponent<NumberObj>().setDisp(false);
				priceEnObj.GetComponent<NumberObj>().setDisp(false);

				explainObj.guiText.enabled = false;
			} else {
				iconObj.renderer.enabled = true;
				nameObj.guiText.enabled = true;
				// The price-text object is hidden in both branches; prices are shown only through
				// the two NumberObj digit objects.
				priceText.guiText.enabled = false;

				priceObj.GetComponent<NumberObj>().setDisp(true);
				priceEnObj.GetComponent<NumberObj>().setDisp(true);
				explainObj.guiText.enabled = true;

				ItemData data = itemList_[tag_][i];

				// Same vertical offset below the row top that createLayout used for the
				// placeholder icon.
				float diffY = -0.19f;
				
				int imgId = getIconImgId(data, true);
				
				// icon_ ranges choose the sprite sheet and position: below ICON_CAT uses resCom_,
				// below ICON_DRESSUP uses resCat_, and anything else uses resCom_. For row 2 with
				// a row height of 0.57, a common icon gets Y = PY − 1.14 − 0.19 + 0.07 = PY −
				// 1.26, and X = PX + 0.09 (PX + 0.07 for data_item03_).
				if (data.icon_ < ItemData.ICON_CAT) {
					iconObj.GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img[imgId];
					float offset_x = 0.09f + (data.id_ == ItemData.data_item03_.id_ ? -0.02f : 0);
					iconObj.transform.position = new Vector3(aryF_[ARYF_LIST_PX] + offset_x, aryF_[ARYF_LIST_PY] - aryF_[ARYF_LIST_H] * i + diffY + 0.07f, iconObj.transform.position.z);
				} else if (data.icon_ < ItemData.ICON_DRESSUP) {
					float offset = 0;
					// A secret cat shows the yellow question sprite instead, shifted 0.05 further
					// right than a normal cat icon.
					if (data.isSecretCat()) {
						iconObj.GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img[ResourceCommon.IMG_QUESTION_YELLOW];
						offset = 0.05f;
					} else {
						iconObj.GetComponent<SpriteRenderer>().sprite = apdat_.resCat_.img[imgId];
					}
					iconObj.transform.position = new Vector3(aryF_[ARYF_LIST_PX] + 0.24f + offset, aryF_[ARYF_LIST_PY] - aryF_[ARYF_LIST_H] * i + diffY - 0.1f, iconObj.transform.position.z);
				} else {
					iconObj.GetComponent<SpriteRenderer>().sprite = apdat_.resCom_.img[imgId];
					iconObj.transform.position = new Vector3(aryF_[ARYF_LIST_PX] + 0.1f, aryF_[ARYF_LIST_PY] - aryF_[ARYF_LIST_H] * i + diffY + 0.01f, iconObj.transform.position.z);
				}

				// A secret cat's name, description and coin price are masked ("???", "?????" and
				// all points).
				string name = data.isSecretCat() ? "???" : data.name_;
				nameObj.guiText.text = name;

				// chPayMoney decides affordability. An affordable item gets normal text and blue
				// digits; an unaffordable one gets dark text and black digits.
				int colorAryNo = (apdat_.chPayMoney((int)data.getPriceCoin()) ? MyGKHelper.COLORARY_NO_NORMAL : MyGKHelper.COLORARY_NO_DARK);
				nameObj.guiText.color = SubForm2.getTextColor(colorAryNo);

				priceObj.GetComponent<NumberObj>().setNumber((int)data.getPriceCoin());
				int spriteId = (apdat_.chPayMoney((int)data.getPriceCoin()) ? NumberObj.NUM_SPRITE_BLUE : NumberObj.NUM_SPRITE_BLACK);
				priceObj.GetComponent<NumberObj>().setSpriteId(spriteId);
				priceObj.GetComponent<NumberObj>().setAllPoint(data.isSecretCat());
				
				int priceEn = data.getPriceEn();
				// getPriceEn returns −1 when the item has no second price, and that number is then
				// hidden.
				if (priceEn == -1) {
					priceEnObj.GetComponent<NumberObj>().setDisp(false);
				} else {
					priceEnObj.GetComponent<NumberObj>().setNumber(priceEn);
					priceEnObj.GetComponent<NumberObj>().setSpriteId(NumberObj.NUM_SPRITE_BLUE);
					priceEnObj.GetComponent<NumberObj>().setAllPoint(data.isSecretCat() || data.isSoldOutInServer());
				}

				string text = string.Empty;
				// This check runs after both prices were set to show, so a sold-out item still
				// ends with both prices hidden and the sold-out text in the description line.
				if (data.isSoldOut()) {
					text = "売り切れました";
					priceObj.GetComponent<NumberObj>().setDisp(false);
					priceEnObj.GetComponent<NumberObj>().setDisp(false);
				} else if (data.isSecretCat()) {
					text = "?????";
				} else {
					text = data.wordDescription_;
				}

				explainObj.guiText.text = text;
			}
		}

		// Gives every item a fresh randomPause_ after the rows are drawn. The cat icons chosen
		// above used the previous values, so the new ones show on the next redraw.
		for (int i = 0; i < apdat_.itemData_.GetLength(0); i++) {
			apdat_.itemData_[i].randomPause_ = ItemData.RANDOM_PAUSE[Random.Range(0, ItemData.RANDOM_PAUSE.GetLength(0))];
		}
	}

	public ItemData getSelectItemData(int tag, int index)
	{
		// An index at or past the count returns null. A negative index, or a tag outside 0 to
		// TAG_MAX−1, throws instead.
		if (index >= itemList_[tag].Count) {
			return null;
		}
		return itemList_[tag][index];
	}

	public void push_Button_chDialog()
	{
		Debug.Log("ShopForm.cs push_Button_chDialog() ch1");

		// A press on an empty row or a secret cat does nothing.
		if (selectItemData_ == null) {
			return;
		}
		if (selectItemData_.isSecretCat()) {
			return;
		}

		// A cat item whose CatData state is STATE_SOLD opens the sold-out dialog instead of the
		// buy dialog.
		if (selectItemData_.belongTag_ == ItemData.TAG_CAT) {

			if (selectItemData_.getCatData().state_ == CatData.STATE_SOLD) {
				
				SubForm2 subForm2 = SubForm2._Instantiate(SubForm2.ID_SOLD_OUT);
				subForm2.text_ = "売り切れです";
				subForm2.createWindow();
				
				SubForm2.push(subForm2.gameObject, this.gameObject);
				return;
			}
		}


		// The buy dialog receives the item, the current tab in value1_, and in value2_ the item's
		// position in that tab's list, taken from the first entry with a matching id_.
		SubForm2 subForm = SubForm2._Instantiate(SubForm2.ID_SHOPBUY);
		subForm.itemData_ = selectItemData_;
		subForm.value1_ = tag_;
		for (int i = 0; i < itemList_[tag_].Count; i++) {
			if (itemList_[tag_][i].id_ == selectItemData_.id_) {
				subForm.value2_ = i;
				break;
			}
		}

		// The window is built before the dialog is pushed over this form.
		subForm.createWindow();

		SubForm2.push(subForm.gameObject, this.gameObject);
	}

	public void createLayout()
	{
		// Most positions are offsets from the screen's top-left point, with 1.6 used as a
		// horizontal centre offset. The sprite drawn just below is placed at fixed coordinates
		// instead.
		Vector3 leftTopPos = apdat_.getLeftTopPos();
		
		float sx = 0f;
		float sy = 0f;
		float z0 = 0f;
		
		float cx = leftTopPos.x;
		float cy = leftTopPos.y;
		
		float dx = 0f, dy = 0f, tx = 0f, ty = 0f;
		
		int i = 0, j = 0;
		
		SubForm2.getDrawObjSprite(this.gameObject,
		                          new Vector3(-0.5f - 1.6f, 0.1f + 2.8f + 0.3f, z0),
		                          new Vector3(1.33f, 1.33f, 1f),
		                          apdat_.resCom_.img[ResourceCommon.IMG_LOCKED],
		                          ref objList_);

		iconList_ = new GameObject[7];
		priceList_ = new GameObject[7];
		priceEnList_ = new GameObject[7];
		priceTextList_ = new GameObject[7];
		nameList_ = new GameObject[7];
		explainList_ = new GameObject[7];

		int objId = 0;

		//現在の所持額を描画

		dx = cx + 1.6f - 1.6f;
		dy = cy - 0.1f + 0.1f;
		SubForm2.getDrawObjSprite(this.gameObject,
		                          new Vector3(dx, dy, z0 - 0.1f),
		                          new Vector3(1f, 1f, 1f),
		                          apdat_.resCom_.img[ResourceCommon.IMG_TEXT_HAVECOIN],
		                          ref objList_);


		int myCoin = (int)apdat_.getMoney();

		// Estimates the width of the coin icon plus the digits so the pair sits around cx + 1.6.
		// For 1234 coins, kazu = 0.52 + 4·0.16 = 1.16, so the coin goes at cx + 0.94 and the
		// number at cx + 2.10. Only the starting digit count is used.
		float kazu = 0.52f + myCoin.ToString().Length * 0.16f;

		sx = cx + 1.6f - kazu / 2f - 0.08f;
		dx = sx;
		dy = cy - 0.78f + 0.1f;
		SubForm2.getDrawObjSprite(this.gameObject,
		                          new Vector3(dx, dy, z0 - 0.2f),
		                          new Vector3(1f, 1f, 1f),
		                          apdat_.resCom_.img[ResourceCommon.IMG_COIN],
		                          ref objList_);
		
		dx = sx + kazu;
		dy = dy - 0.07f;
		GameObject numObj = SubForm2.getDrawObjNumber(this.gameObject,
		                                              NumberObj.NUM_SPRITE_BLUE, 
		                                              myCoin,
		                                              new Vector3(dx, dy, z0 - 0.2f),
		                                              10,
		                                              0,
		                                              2,
		                                              false,
		                                              ref objList_,
		                                              1);
		
		// Kept so update_ can change the displayed money every frame.
		numberObj_myMoney_ = numObj.GetComponent<NumberObj>();

		//「ほしいものリスト」を描画
		dx = cx + 1.6f - 1.38f;
		dy = cy - 1.3f + 0.1f;
		SubForm2.getDrawObjSprite(this.gameObject,
		                          new Vector3(dx, dy, z0 - 0.1f),
		                          new Vector3(1f, 1f, 1f),
		                          apdat_.resCom_.img[ResourceCommon.IMG_MONOS],
		                          ref objList_);

		sx = 0.91f;

		float sxx = 1f;


		//***** タブ描画

		dx = cx + 1.6f - sx * 1.5f;
		dy = cy - 1.12f + 0.1f;

		float SXX = 1.365f;

		// SXX is the tab spacing. Tab 0 starts at cx + 0.235 and tab 1 at cx + 1.6, and each label
		// is centred at dx + SXX/2.
		dx = cx + 1.6f - SXX * 1f;

		tabList_ = new GameObject[2];
		
		for (j = 0; j < 2; j++) {
			dx = cx + 1.6f + SXX * j - SXX * 1;
			dy = dy;
			// Each tab gets two buttons with the same handler. The IMG_TAB_CHOOSE one sits in
			// front at z0 − 0.3 and is kept in tabList_ so update_sellList can show or hide it.
			GameObject obj = SubForm2.getDrawObjSpriteButton(4, this.gameObject,
			                                                 new Vector3(dx, dy, z0 - 0.2f),
			                                                 new Vector3(sxx, 1f, 1f),
			                                                 apdat_.resCom_.img[ResourceCommon.IMG_TAB],
			                                                 this.gameObject,
			                                                 "pushTag0" + j,
			                                                 ref objList_);
			
			tabList_[j] = SubForm2.getDrawObjSpriteButton(4, this.gameObject,
			                                                    new Vector3(dx, dy, z0 - 0.3f),
			                                                    new Vector3(sxx, 1f, 1f),
			                                                    apdat_.resCom_.img[ResourceCommon.IMG_TAB_CHOOSE],
			                                                    this.gameObject,
			                                                    "pushTag0" + j,
			                                                    ref objList_);
			              

			string text = string.Empty;
			// The loop produces only j = 0 and j = 1.
			if (j == 0) {
				text = "ネコ";
			} else if (j == 1) {
				text = "アイテム";
			} else if (j == 2) {
				text = "ﾄﾞﾚｽｱｯﾌﾟ";
			}

			SubForm2.getDrawObjText(this.gameObject,
			                        text,
			                        new Vector3(dx + SXX / 2,
		                            dy - 0.16f,
		                            z0 - 0.4f),
		                            18,
		                            TextAnchor.UpperCenter,
		                            SubForm2.getTextColor(),
		                            ref objList_);
		}
		
		

		//***** リスト描画

		sx = cx + 0.31f - 0.03f;
		sy = cy - 1.68f + 0.1f;
		sxx = 0.57f;
		dx = sx;
		dy = sy;

		// Saves the list origin and the 0.57 row spacing for update_sellList, which redoes the row
		// Y as PY − 0.57·i.
		aryF_[ARYF_LIST_PX] = dx;
		aryF_[ARYF_LIST_PY] = dy;
		aryF_[ARYF_LIST_H] = sxx;

		// Creates four rows, each with a frame button that calls element0i, plus an icon, a name,
		// two prices, a price text and a description.
		for (i = 0; i < 4; i++) {
			dx = sx;
			dy = sy - sxx * i;

			//ネコ枠
			GameObject frameObj = SubForm2.getDrawObjSpriteButton(5, this.gameObject,
			                                                 new Vector3(dx, dy, z0 - 0.2f),
			                                                 new Vector3(1f, 1f, 1f),
			                                                 apdat_.resCom_.img[ResourceCommon.IMG_SALELIST],
			                                                 this.gameObject,
			                                                 "element0" + i,
			                                                 ref objList_);

			//ネコイメージ
			int imgId = getIconImgId(null, true);
			GameObject iconObj = SubForm2.getDrawObjSprite(this.gameObject,
			                                               new Vector3(dx + 0.1f, dy - 0.19f, z0 - 0.3f),
			                                               new Vector3(1f, 1f, 1f),
			                                               apdat_.resCom_.img[imgId],
			                                               ref objList_);
			iconList_[objId] = iconObj;
			
			string name = "商品名0" + i;
			int colorAryNo = (apdat_.chPayMoney(0) ? MyGKHelper.COLORARY_NO_NORMAL : MyGKHelper.COLORARY_NO_DARK);
			GameObject nameObj = SubForm2.getDrawObjText(this.gameObject,
			                                              name,
			                                              new Vector3(dx + 0.48f, dy - 0.07f, z0 - 0.3f),
			                                              16,
			                                              TextAnchor.UpperLeft,
			                                              SubForm2.getTextColor(),
			                                              ref objList_);

			nameList_[objId] = nameObj;

			// 値段
			GameObject num0Obj = SubForm2.getDrawObjNumber(this.gameObject,
			                                              NumberObj.NUM_SPRITE_BLUE, 
			                                               120,
			                                              new Vector3(dx + 2.47f, dy - 0.05f, z0 - 0.3f),
			                                              10,
			                                              0,
			                                              2,
			                                              false,
			                                              ref objList_,
			                                              3);
			
			GameObject num1Obj = SubForm2.getDrawObjNumber(this.gameObject,
			                                              NumberObj.NUM_SPRITE_BLUE, 
			                                               120,
			                                              new Vector3(dx + 2.47f, dy - 0.05f - 0.23f, z0 - 0.3f),
			                                              10,
			                                              0,
			                                              2,
			                                              false,
			                                              ref objList_,
			                                              2);
			
			// Right-aligned price text; update_sellList always keeps it hidden.
			GameObject textObj = SubForm2.getDrawObjText(this.gameObject,
			                                             "",
			                                              new Vector3(dx + 2.34f, dy - 0.06f, z0 - 0.3f),
			                                              16,
			                                              TextAnchor.UpperRight,
			                                              SubForm2.getTextColor(),
			                                              ref objList_);

			priceList_[objId] = num0Obj;
			priceEnList_[objId] = num1Obj;
			priceTextList_[objId] = textObj;
			
			GameObject subnameObj = SubForm2.getDrawObjText(this.gameObject,
			                                             string.Empty,
			                                          new Vector3(dx + 0.48f, dy - 0.07f - 0.23f, z0 - 0.3f),
			                                              16,
			                                              TextAnchor.UpperLeft,
			                                              SubForm2.getTextColor(),
			                                              ref objList_);

			explainList_[objId] = subnameObj;

			objId++;
		}
		
		
		//****** もどるボタン

		//戻る
		dx = cx + 1.6f - 1.6f;
		// The back button sits at cy − 4.0, with its pressed-state button 0.76 left of cx + 1.6.
		dy = cy - 4.8f + 0.8f;
		SubForm2.getDrawObjSprite(this.gameObject,
		                              new Vector3(dx, dy, z0 - 0.1f),
		                              new Vector3(1f, 1f, 1f),
		                              apdat_.resCom_.img[ResourceCommon.IMG_BACKBUTTON],
		                              ref objList_);
		tx = cx + 1.6f;
		ty = dy - 0.06f;
		// The loop runs once, so it creates only the "戻る" button wired to push_Button_00_back.
		for (i = 0; i < 1; i++) {
			dx = tx;
			dy = ty;
			string objButtonName = i == 0 ? "push_Button_00_back" : "push_Button_51_shop";
			GameObject ddObj =
				SubForm2.getDrawObjSpriteButton(1, this.gameObject,
				                                new Vector3(dx - 0.76f, dy, z0 - 0.2f),
				                                new Vector3(1f, 1f, 1f),
				                                apdat_.resCom_.img[ResourceCommon.IMG_BACKBUTTON_PUSHED],
				                                this.gameObject,
				                                objButtonName,
				                                ref objList_);

			string text = i == 0 ? "戻る" : "ショップ";
			SubForm2.getDrawObjText(this.gameObject,
			                        text,
			                        new Vector3(dx,
		                            dy - 0.3f,
		                            z0 - 0.3f),
		                            16,
		                            TextAnchor.UpperCenter,
		                            SubForm2.getTextColor(SubForm2.COLOR_TYPE_SRC),
		                            ref objList_);
		}
	}

	/// <summary>
	/// Returns an index into resCom_ for common and other icons, or into resCat_ for cats, as
	/// update_sellList uses it. For cats the base is ResourceCat.TAB·(icon_ % ICON_CAT), plus
	/// randomPause_ when randomPause is true; null returns 10.
	/// </summary>
	public static int getIconImgId(ItemData itemData, bool randomPause)
	{
		if (itemData == null) {
			return 10;
		} else if (itemData.icon_ < ItemData.ICON_CAT) {
			return ICON_IMG[itemData.icon_];
		} else if (itemData.icon_ < ItemData.ICON_DRESSUP) {
			return ResourceCat.TAB * (itemData.icon_ % ItemData.ICON_CAT) + (randomPause ? itemData.randomPause_ : 0);
		} else {
			return ResourceCommon.IMG_COIN;
		}
	}

	/// <summary>
	/// Returns an icon offset for each category and a zero vector for null. The item-category X is
	/// 0.02 smaller for data_item03_.
	/// </summary>
	public static Vector3 getIconOffPos(ItemData itemData)
	{
		Vector3 offPos = new Vector3();
		if (itemData == null) {
			return offPos;
		} else if (itemData.icon_ < ItemData.ICON_CAT) {
			float px = 0.1f + (itemData.id_ == ItemData.data_item03_.id_ ? -0.02f : 0);
			offPos = new Vector3(px, 0.06f, 0);
		} else if (itemData.icon_ < ItemData.ICON_DRESSUP) {
			offPos = new Vector3(0.24f, -0.1f, 0);
		} else {
			offPos = new Vector3(0.1f, 0.01f, 0);
		}
		return offPos;
	}

	/// <summary>
	/// Only queues the command. It runs on the next update_, and element 0 must be a command id
	/// such as SCRIPT_UPDATE_SELLLIST.
	/// </summary>
	public void addCommand(int[] script)
	{
		script_.Add(script);
	}
}
