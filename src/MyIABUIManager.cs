/*
 * Draws an on-screen debug panel of buttons that call the GoogleIAB plugin directly with fixed
 * product ids, plus a button that returns to the title scene. Its static DEBUG_ fields are shared
 * with the billing listener, which writes consume results into DEBUG_STR.
 */
using UnityEngine;
using Prime31;


public class MyIABUIManager : MonoBehaviourGUI
{

    public AppData2			apdat_;
    /// <summary>
    /// Set to 1 just before the test purchase call and 999 just after, showing whether the call
    /// returned.
    /// </summary>
    public static int DEBUG_PROCESSLINE;
    public static bool DEBUG_CMD = true; //デバッグ用
    public static string DEBUG_STR = string.Empty;


    private void OnGUI()
    {
        if (apdat_ == null)
        {
            // Fetched lazily inside OnGUI, which Unity may call several times per frame, so only
            // the first call does the lookup.
            apdat_ = AppData2.getInstance();
        }

        beginColumn();

        //初期化
        if (GUILayout.Button("Initialize IAB"))
        {
			var key = "your public key from the Android developer portal here";
			key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			// Unlike the listener's Start, this path sets neither logging nor signature
			// verification.
			GoogleIAB.init( key );
        }


        //商品情報要求
        if (GUILayout.Button("Query Inventory"))
        {
			var skus = new string[] { "com.prime31.testproduct", "android.test.purchased", "com.prime31.managedproduct", "com.prime31.testsubscription" };
			GoogleIAB.queryInventory( skus );
        }

        if (GUILayout.Button("Are subscriptions supported?"))
        {
            Debug.Log("subscriptions supported: " + GoogleIAB.areSubscriptionsSupported());
        }

        //キャンセルテスト用
		if (GUILayout.Button("Purchase Test Product"))
		{
            DEBUG_PROCESSLINE = 1;
            // Takes billingData_[2], the same entry test_purchase uses, and passes no payload.
            BillingData bdat = apdat_.billingData_[2];
			GoogleIAB.purchaseProduct( bdat.productId_ );
            DEBUG_PROCESSLINE = 999;
		}


        //消費型商品の消費確認用
		if (GUILayout.Button("Consume Test Purchase"))
		{
			GoogleIAB.consumeProduct( "android.test.purchased" );
		}


		if (GUILayout.Button("Test Unavailable Item"))
		{
			GoogleIAB.purchaseProduct( "android.test.item_unavailable" );
		}

        // Closes the first group of buttons; the remaining buttons go into the next group, up to
        // the final endColumn.
        endColumn(true);



        //商品購入
        if (GUILayout.Button("Purchase Real Product"))
        {
            BillingData bdat = apdat_.billingData_[2];
            GoogleIAB.purchaseProduct( bdat.productId_, "payload that gets stored and returned" );
        }

        if (GUILayout.Button("Purchase Real Subscription"))
		{
			GoogleIAB.purchaseProduct( "com.prime31.testsubscription", "subscription payload" );
		}


        //消費型の消費
		if (GUILayout.Button("Consume Real Purchase"))
		{
			GoogleIAB.consumeProduct( "com.prime31.testproduct" );
		}


		if (GUILayout.Button("Enable High Details Logs"))
		{
			GoogleIAB.enableLogging( true );
		}


        //アプリ外購入デバッグ中断時焦点を外したままの購入により、deferredに”たまったままの”状態にある（前提？）型の商品の消費処理（購入完了後、消費型商品消費システムで消費する処理）
		if (GUILayout.Button("Consume Multiple Purchases"))
		{
			var skus = new string[] { "com.prime31.testproduct", "android.test.purchased" };
			// Requests consumption of both ids in a single call.
			GoogleIAB.consumeProducts( skus );
		}


        //タイトルへ移動
        if (GUILayout.Button("move title"))
        {
            apdat_.moveScene( (int)SceneManager.ID.TITLE );
        }

        endColumn();
   }

}
