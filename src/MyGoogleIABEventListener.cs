/*
 * Bridges Google Play in-app billing, through the Prime31 GoogleIAB plugin, to the game's billing
 * and item data. Start initialises the plugin and keeps this object across scenes, while OnEnable
 * and OnDisable attach and detach handlers for nine GoogleIABManager events. The billing-supported
 * event sets the flag that gates opening the shop, buying, and handling inventory results. An
 * inventory result records purchases, fills item prices from the store, saves, and asks to consume
 * consumable products; a consume success then clears their purchased flag. Purchase results update
 * BillingData and ItemData and save the game, and failures other than a user cancel show a
 * connection error dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

//--*--*--*--*--*--*--*--**--*--*--*--*--*--*--*--*--*--*-
public class MyGoogleIABEventListener : MonoBehaviour
{
    private AppData2		apdat_;
    /// <summary>
    /// Set only by the billing-supported and not-supported events; it stays false until the plugin
    /// reports support, so shop calls made before that return without doing anything.
    /// </summary>
    private bool			isBillingSupport_ = false;
    
	//+=================================================================+
	//|  インスタンスを取得(シーンを跨いでいるため)
	//+=================================================================+
	private static MyGoogleIABEventListener instance_;

	public static MyGoogleIABEventListener getInstance()
	{
        if (instance_ == null)
        {
            // Requires a GameObject named MyGoogleIABEventListener in the scene on the first call;
            // later calls return the cached component.
            instance_ = (MyGoogleIABEventListener)GameObject.Find("MyGoogleIABEventListener").GetComponent("MyGoogleIABEventListener");
        }

        return instance_;
    }


	// billing response codes
	// BILLING_RESPONSE_RESULT_OK                Success
	// BILLING_RESPONSE_RESULT_USER_CANCELED     User pressed back or canceled a dialog
	// BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE  Billing API version is not supported for the type requested
	// BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE  Requested product is not available for purchase
	// BILLING_RESPONSE_RESULT_DEVELOPER_ERROR   or public key is incorrectly signed or formatted,
	// BILLING_RESPONSE_RESULT_ERROR             run-time exception
	// BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED   Failure to purchase since item is already owned
	// BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED    Failure to consume since item is not owned

	public static readonly int BILLING_RESPONSE_RESULT_OK                  = 0;
	public static readonly int BILLING_RESPONSE_RESULT_USER_CANCELED       = 1;
	public static readonly int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
	public static readonly int BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE    = 4;
	public static readonly int BILLING_RESPONSE_RESULT_DEVELOPER_ERROR     = 5;
	public static readonly int BILLING_RESPONSE_RESULT_ERROR               = 6;
	public static readonly int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED  = 7;
	public static readonly int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED      = 8;

	// These are the result codes for exceptions the helper may encounter
	public static readonly int IABHELPER_ERROR_BASE				= -1000;
	public static readonly int IABHELPER_REMOTE_EXCEPTION		= -1001;
	public static readonly int IABHELPER_BAD_RESPONSE			= -1002;
	public static readonly int IABHELPER_VERIFICATION_FAILED	= -1003;
	public static readonly int IABHELPER_SEND_INTENT_FAILED		= -1004;
	public static readonly int IABHELPER_USER_CANCELLED			= -1005;
	public static readonly int IABHELPER_UNKNOWN_PURCHASE_RESPONSE = -1006;
	public static readonly int IABHELPER_MISSING_TOKEN			= -1007;
	public static readonly int IABHELPER_UNKNOWN_ERROR			= -1008;
	public static readonly int IABHELPER_SUBSCRIPTIONS_NOT_AVAILABLE = -1009;
	public static readonly int IABHELPER_INVALID_CONSUMPTION	= -1010;

	// Keys for the responses from InAppBillingService
	public static readonly string RESPONSE_CODE			 = "RESPONSE_CODE";
	public static readonly string RESPONSE_GET_SKU_DETAILS_LIST = "DETAILS_LIST";
	public static readonly string RESPONSE_BUY_INTENT			= "BUY_INTENT";
	public static readonly string RESPONSE_INAPP_PURCHASE_DATA  = "INAPP_PURCHASE_DATA";
	public static readonly string RESPONSE_INAPP_SIGNATURE	  = "INAPP_DATA_SIGNATURE";
	public static readonly string RESPONSE_INAPP_ITEM_LIST	  = "INAPP_PURCHASE_ITEM_LIST";
	public static readonly string RESPONSE_INAPP_PURCHASE_DATA_LIST	= "INAPP_PURCHASE_DATA_LIST";
	public static readonly string RESPONSE_INAPP_SIGNATURE_LIST		= "INAPP_DATA_SIGNATURE_LIST";
	public static readonly string INAPP_CONTINUATION_TOKEN			= "INAPP_CONTINUATION_TOKEN";
	
	/// <summary>
	/// Indexed directly by response codes 0 through 8.
	/// </summary>
	private static string[] iab_msgs = new string[]{
		"0:OK",
		"1:User Canceled", 
		"2:Unknown", 
		"3:Billing Unavailable", 
		"4:Item unavailable",
		"5:Developer Error", 
		"6:Error",
		"7:Item Already Owned",
		"8:Item not owned"
	};

	/// <summary>
	/// Entry i describes code -1000 - i; entry 0 is reached only by code -1000 itself.
	/// </summary>
	private static string[] iabhelper_msgs = new string[]{
		"0:OK",
		"-1001:Remote exception during initialization",
		"-1002:Bad response received",
		"-1003:Purchase signature verification failed",
		"-1004:Send intent failed",
		"-1005:User cancelled",
		"-1006:Unknown purchase response",
		"-1007:Missing token",
		"-1008:Unknown error",
		"-1009:Subscriptions not available",
		"-1010:Invalid consumption attempt"
	};

	public static string getResponseDesc(int code) {
		if (code <= IABHELPER_ERROR_BASE) {
			// Example: -1003 gives index 3, the signature verification text; -1011 gives 11, past
			// the end, so the generic helper text is built. A code of 2 returns iab_msgs[2], while
			// 9, or a negative code above -1000, gives the code plus :Unknown.
			int index = IABHELPER_ERROR_BASE - code;
			if (index >= 0 && index < iabhelper_msgs.Length) return iabhelper_msgs[index];
			else return code + ":Unknown IAB Helper Error";
		}
		else if (code < 0 || code >= iab_msgs.Length) return code + ":Unknown";
		else return iab_msgs[code];
	}

	
	void Start ()
    {
        apdat_ = AppData2.getInstance();
        apdat_.chExistSoundManager();

        //シーンを跨いでもDestroyされないようにする。
        DontDestroyOnLoad(this);
        
        // The outcome of this setup arrives later as billingSupportedEvent or
        // billingNotSupportedEvent.
        GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		// Plugin logging follows the game's debug command flag.
		GoogleIAB.enableLogging( mySystem.common.Config.DEBUG_CMD );
        GoogleIAB.setAutoVerifySignatures( true );  //com.android.vending.licensing.AESObfuscatorへの悪意ある改ざん対策
    }

    /// <summary>
    /// Handlers added here are removed with the same references in OnDisable, so the static events
    /// do not keep calling a disabled or destroyed listener.
    /// </summary>
    private void OnEnable()
    {
        // Listen to all events for illustration purposes
		GoogleIABManager.billingSupportedEvent		+= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent	 += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent	+= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent		+= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent		   += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent	+= consumePurchaseFailedEvent;
    }


    private void OnDisable()
    {
        // Remove all event handlers
		GoogleIABManager.billingSupportedEvent		-= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent	 -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent	-= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent		-= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent		   -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent	-= consumePurchaseFailedEvent;
    }




    #region GoogleIAB Event Handlers

    void billingSupportedEvent()
    {
        Debug.Log( "billingSupportedEvent" );
        isBillingSupport_ = true;
    }


    void billingNotSupportedEvent( string error )
    {
		Debug.Log( "billingNotSupportedEvent: " + error );
        isBillingSupport_ = false;
    }


    // If the user has made any purchases they will also be returned.
    void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
        Prime31.Utils.logObject( purchases );
        Prime31.Utils.logObject( skus );

		Debug.Log("MyGoogleIABEventListener.cs queryInventorySucceededEvent() ch1");

        proc_queryInventorySucceededEvent( purchases, skus );
		Debug.Log("MyGoogleIABEventListener.cs queryInventorySucceededEvent() ch999");
	}


    void queryInventoryFailedEvent( string error )
    {
		Debug.Log( "queryInventoryFailedEvent: " + error );
        // Keeps the last inventory error text in save string slot 3; nothing is written to storage
        // here.
        apdat_.save_.strs[3] = error;
    }


    void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
    {
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
    }
    

    void purchaseSucceededEvent( GooglePurchase purchase )
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);

        proc_purchaseSucceededEvent( purchase );
    }


    void purchaseFailedEvent( string error, int response )
    {
		Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
        // Slots strs[1] and ints[35] always hold the latest failure; strs[2] and ints[36] keep the
        // latest one that was not a user cancel, so a later cancel does not overwrite it.
        apdat_.save_.strs[1] = error;
        apdat_.save_.ints [35] = response;
        if (response!=IABHELPER_USER_CANCELLED)
        {
            apdat_.save_.strs[2] = error;
            apdat_.save_.ints[36] = response;
        }

        proc_purchaseFailedEvent( error, response );
    }


	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
        // Mirrors the result into the debug panel's static string.
        MyIABUIManager.DEBUG_STR = "consumePurchaseSucceededEvent: " + purchase;

        proc_consumePurchaseSucceededEvent( purchase );
    }


    void consumePurchaseFailedEvent( string error )
    {
		Debug.Log( "consumePurchaseFailedEvent: " + error );
        MyIABUIManager.DEBUG_STR = "consumePurchaseFailedEvent: " + error;

        proc_consumePurchaseFailedEvent( error );
    }

    #endregion


    public bool isBillingSupport()
    {
        return isBillingSupport_;
    }



    public void proc_openShop()
    {
        //基準リセットする
        for (int i=0; i<apdat_.itemData_.GetLength(0); i++)
        {
            // Every item price is reset to -1 before the support check, so prices from an earlier
            // query are cleared even when billing is unsupported and no new SKU details will
            // arrive.
            apdat_.itemData_[i].setPriceEn(-1);
        }

        if (!isBillingSupport())
        { 
            return;
        }

        // Product ids are collected in billingData_ order and queried in one call; results return
        // through queryInventorySucceededEvent or queryInventoryFailedEvent.
        string[] productIds = new string[apdat_.billingData_.GetLength(0)];
        for (int i=0 ; i<apdat_.billingData_.GetLength(0) ; i++)
        {
            productIds[i] = apdat_.billingData_[i].productId_;
        }

        GoogleIAB.queryInventory( productIds );
    }


    public void proc_buyGoodsRealMoney(BillingData billingData)
    {
        if (!isBillingSupport())
        {
            return;
        }

		// The developer payload joins the billing id and product id with an underscore, e.g. id 2
		// with product p gives 2_p.
		GoogleIAB.purchaseProduct( billingData.productId_, billingData.id_ + "_" + billingData.productId_ );  
    }


    private void proc_queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        if (!isBillingSupport())
        {
            return;
        }
        try
        {
            // Set when a purchase in this result becomes newly owned for a product that is not
            // consumable; it triggers a single popup after both loops.
            bool purchaseLimit = false;

            //商品購入・解除
            for (int i=0; i<purchases.Count; i++)
            {
                GooglePurchase purchase = purchases[i];
                // Purchases for product ids unknown to BillingData are logged and skipped.
                BillingData billingData = BillingData.getBillingDataFromProductId(purchase.productId);

                if (billingData == null)
                {
                    Debug.Log("MyGoogleIABEventListener.cs proc_queryInventorySucceededEvent() ch45 billingData == null, productId = " + purchase.productId);
                    continue;
                }
                ItemData itemData = billingData.getItemData();
                // Read before setPurchaseInfo so the check below can tell a newly recorded
                // purchase from one already known.
                bool lastIsPurchase = billingData.getIsPurchase();

                // The owned flag is true only for the Purchased state; the fourth argument is
                // today's date as a short string in the current culture.
                billingData.setPurchaseInfo( purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased,
                                            purchase.orderId,
                                            purchase.purchaseTime,
                                            System.DateTime.Today.ToShortDateString(),
                                            (int)purchase.purchaseState );

                //購入制限
                if (!lastIsPurchase && billingData.getIsPurchase() && !billingData.getBaseBillingData().isManageTypeConsume())
                {
                    purchaseLimit = true;
                    itemData.buy(false);
                }
            }


            //商品情報取得
            for (int i=0 ; i<skus.Count ; i++)
            {
                GoogleSkuInfo skuInfo = skus[i];
                BillingData billingData = BillingData.getBillingDataFromProductId(skuInfo.productId);
                if (billingData == null)
                {
                    continue;
                }
                ItemData itemData = billingData.getItemData();

                // Leading characters up to the first digit are removed and the rest is parsed as
                // an int; a price made of a backslash, a space and 108 gives 108.
                string price = skuInfo.price;
                string price2 = price;

                //先頭の記号を削除
                int d2 = 0;
                foreach (char key in price2)
                {
                    if ('0' <= key && key <='9')
                    {
                        break;
                    }
					d2++;
                }
                price = price.Substring(d2);

                itemData.setPriceEn(int.Parse(price));

				// The billing entry's display name comes from the store's SKU title.
				billingData.setName(skuInfo.title);
            }


            //購入制限ポップアップ
            if (ShopForm.getInstance() != null)
            {
                // Asks the shop form, when one exists, to refresh its shown values.
                ShopForm.getInstance().addCommand(new int[]{(int)ShopForm.ACT._UPTATE_VALUE});
            }

            if (purchaseLimit)
            {
		        SubForm2 subForm = SubForm2._Instantiate((int)SubForm2.ID.APPEAR_PURCHASE_LIMIT);
		        subForm.createWindow();
		        // The popup is pushed onto whatever form is currently on top.
		        SubForm2.push(subForm.gameObject, apdat_.getTopForm().gameObject);
            }


            //セーブ
            apdat_.saveGame();


            //消費型アイテムの消費
		    for (int i=0; i<apdat_.billingData_.GetLength(0); i++)
		    {
		        BillingData bdat = apdat_.billingData_[i];
		        // Every consumable marked purchased is consumed after the save;
		        // consumePurchaseSucceededEvent then clears its purchased flag.
		        if (bdat.isManageTypeConsume() && bdat.getIsPurchase())
		        {
		            GoogleIAB.consumeProduct( bdat.productId_ );
		        }
		    }
        }
        catch (System.Exception)
        {
        }
    }


    public void proc_purchaseSucceededEvent(GooglePurchase purchase)
    {
        BillingData billingData = BillingData.getBillingDataFromProductId(purchase.productId);
        if (billingData == null)
        {
            return;
        }
        ItemData itemData = billingData.getItemData();

        // Grants the item with argument true here, while the inventory path calls buy(false) for
        // newly found non-consumables.
        itemData.buy(true);
        
        billingData.setPurchaseInfo( true,
                                    purchase.orderId,
                                    purchase.purchaseTime,
                                    System.DateTime.Today.ToShortDateString(),
                                    (int)purchase.purchaseState );

        // Saves before the consume request, so the grant and purchase info are stored whatever the
        // consume result.
        apdat_.saveGame();
				
		if (billingData.isManageTypeConsume())
		{
		    GoogleIAB.consumeProduct( billingData.productId_ );
		}
    }


    public void proc_purchaseFailedEvent(string error, int response)
    {
        // A user cancel shows nothing; every other failure shows the connection error dialog. The
        // game is saved in both cases, which keeps the error slots written by purchaseFailedEvent.
        if (response==IABHELPER_USER_CANCELLED)
        {
            //処理しない
        }
        else
        {
	        apdat_.pushConnectErrorDialog();
        }

        apdat_.saveGame();
    }



    public void proc_consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        BillingData billingData = BillingData.getBillingDataFromProductId(purchase.productId);
        if (billingData == null)
        {
            return;
        }

        // Clearing the flag keeps the consume loop in proc_queryInventorySucceededEvent from
        // requesting this product again, and lets a later purchase register as newly owned.
        billingData.setIsPurchase(false);
    }


    public void proc_consumePurchaseFailedEvent(string error)
    {
    }



    #region テスト用


    public void test_queryInventory() //あり得ないので注意
    {
        // Builds one purchase and one SKU by hand and feeds them to the inventory handler with no
        // store call; the two use different product ids, so the purchase loop and the price loop
        // act on different billing entries.
        Dictionary<string,object> dicP = new Dictionary<string,object>();
        dicP["packageName"] = "net.welmelia.android.catjump_jp";
        dicP["orderId"] = "12999763169054705758.1327758758721527";
        dicP["productId"] = "cat_3_case0"; //商品ID
        dicP["developerPayload"] = "payload that gets stored and returnd";
        dicP["type"] = null;
        dicP["purchaseTime"] = 1422330425631L;
        dicP["purchaseState"] = 0;
        dicP["purchaseToken"] = string.Empty;
        dicP["signature"] = string.Empty;
        dicP["originalJson"] = string.Empty;
        GooglePurchase purchase = new GooglePurchase(dicP);

        Dictionary<string,object> dicS = new Dictionary<string,object>();
        dicS["title"] = "繝溘こ";
        // The leading backslash and space exercise the symbol stripping, leaving 108 to parse.
        dicS["price"] = "\\ 108";
        dicS["type"] = "inapp";
        dicS["description"] = "説明文";
        dicS["productId"] = "cat_2_case0";
        dicS["price_currency_code"] = "JPY";
        dicS["price_amount_micros"] = "108000000";
        GoogleSkuInfo skuInfo = new GoogleSkuInfo(dicS);

        List<GooglePurchase> purchases = new List<GooglePurchase>();
        purchases.Add(purchase);
        List<GoogleSkuInfo> skus = new List<GoogleSkuInfo>();
        skus.Add(skuInfo);

        proc_queryInventorySucceededEvent( purchases, skus );
    }



    public void test_purchase()
    {
        // Uses the billing entry at index 2, so billingData_ needs at least three entries.
        proc_buyGoodsRealMoney( apdat_.billingData_[2] );
    }



    #endregion

}
