// Stand-in for the Prime31 Google IAB plugin (billing), not the real plugin: a store where billing is supported and nothing is paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Prime31
{
	// Every request is answered at once (callers subscribe in OnEnable before they call init in
	// Start): init with "billing supported"; queryInventory with what the store holds owned and the
	// details of the products it sells; purchaseProduct with its failed event, as for a purchase the
	// user did not pay (response -1005, user cancelled): nothing is bought. Only a test's own call to
	// testPurchaseSucceeds makes a purchase succeed; nothing in the game or the host calls it.
	// The product it bought is owned until consumed, so its consume succeeds.
	public static class GoogleIAB
	{
		// The store's response for a purchase the user did not pay (IabHelper: user cancelled).
		const int UserCancelled = -1005;
		const string NotPaid = "User canceled. (response: -1005:User cancelled)";

		// The store console's products: product id, title, price (those of Master/BillingData.txt).
		static readonly string[][] products_ = new string[][]
		{
			new string[] { "catjump.heart", "充実ハート", "¥120" },
		};

		static bool logging_;
		static int testOrders_;
		// What a test's purchase left owned, until it is consumed.
		static readonly Dictionary<string, GooglePurchase> owned_ = new Dictionary<string, GooglePurchase>();

		public static void init(string publicKey)
		{
			log("init");
			GoogleIABManager.raiseBillingSupported();
		}

		public static void enableLogging(bool shouldEnable)
		{
			logging_ = shouldEnable;
		}

		// No purchase data comes back, so there is no signature to verify.
		public static void setAutoVerifySignatures(bool shouldVerify)
		{
		}

		public static void queryInventory(string[] skus)
		{
			log("queryInventory " + string.Join(",", skus ?? new string[0]));
			List<GoogleSkuInfo> details = new List<GoogleSkuInfo>();
			foreach (string[] product in products_)
			{
				if (skus != null && Array.IndexOf(skus, product[0]) >= 0)
				{
					Dictionary<string,object> dic = new Dictionary<string,object>();
					dic["productId"] = product[0];
					dic["title"] = product[1];
					dic["price"] = product[2];
					details.Add(new GoogleSkuInfo(dic));
				}
			}
			GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(owned_.Values), details);
		}

		public static bool areSubscriptionsSupported()
		{
			return false;
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			log("purchaseProduct " + sku);
			GoogleIABManager.raisePurchaseFailed(NotPaid, UserCancelled);
		}

		public static void consumeProduct(string sku)
		{
			log("consumeProduct " + sku);
			GooglePurchase purchase;
			if (owned_.TryGetValue(sku, out purchase))
			{
				owned_.Remove(sku);
				GoogleIABManager.raiseConsumePurchaseSucceeded(purchase);
				return;
			}
			GoogleIABManager.raiseConsumePurchaseFailed("consume of " + sku + " failed: not owned (response: 8:Item not owned)");
		}

		public static void consumeProducts(string[] skus)
		{
			foreach (string sku in skus)
			{
				consumeProduct(sku);
			}
		}

		// For tests only: the store reports that the product was bought, as after a real purchase.
		public static GooglePurchase testPurchaseSucceeds(string productId)
		{
			Dictionary<string,object> dic = new Dictionary<string,object>();
			dic["productId"] = productId;
			dic["orderId"] = "test." + (++testOrders_);
			dic["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			dic["purchaseState"] = (int)GooglePurchase.GooglePurchaseState.Purchased;
			GooglePurchase purchase = new GooglePurchase(dic);
			log("test purchase " + purchase);
			owned_[productId] = purchase;
			GoogleIABManager.raisePurchaseSucceeded(purchase);
			return purchase;
		}

		static void log(string message)
		{
			if (logging_)
			{
				Debug.Log("GoogleIAB: " + message);
			}
		}
	}


	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void raiseBillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
		internal static void raisePurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
		internal static void raisePurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
		internal static void raiseConsumePurchaseSucceeded(GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
		internal static void raiseConsumePurchaseFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
	}


	public class GooglePurchase
	{
		// The store's purchase states, in the order of their numbers.
		public enum GooglePurchaseState
		{
			Purchased,
			Canceled,
			Refunded
		}

		public string productId;
		public string orderId;
		public long purchaseTime;
		public GooglePurchaseState purchaseState;

		public GooglePurchase(Dictionary<string,object> dict)
		{
			object v;
			if (dict.TryGetValue("productId", out v) && v != null) productId = v.ToString();
			if (dict.TryGetValue("orderId", out v) && v != null) orderId = v.ToString();
			if (dict.TryGetValue("purchaseTime", out v) && v != null) purchaseTime = Convert.ToInt64(v);
			if (dict.TryGetValue("purchaseState", out v) && v != null) purchaseState = (GooglePurchaseState)Convert.ToInt32(v);
		}

		public override string ToString()
		{
			return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, purchaseTime: {2}, purchaseState: {3}", productId, orderId, purchaseTime, purchaseState);
		}
	}


	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
		public string title;

		public GoogleSkuInfo(Dictionary<string,object> dict)
		{
			object v;
			if (dict.TryGetValue("productId", out v) && v != null) productId = v.ToString();
			if (dict.TryGetValue("price", out v) && v != null) price = v.ToString();
			if (dict.TryGetValue("title", out v) && v != null) title = v.ToString();
		}

		public override string ToString()
		{
			return string.Format("<GoogleSkuInfo> productId: {0}, price: {1}, title: {2}", productId, price, title);
		}
	}


	public static class Utils
	{
		// Logs the object, a list or a dictionary with its items.
		public static void logObject(object obj)
		{
			Debug.Log(describe(obj));
		}

		static string describe(object obj)
		{
			if (obj == null) return "null";
			if (obj is string) return (string)obj;
			StringBuilder sb = new StringBuilder();
			IDictionary dict = obj as IDictionary;
			if (dict != null)
			{
				foreach (DictionaryEntry e in dict)
				{
					sb.Append(sb.Length == 0 ? "{ " : ", ").Append(e.Key).Append(": ").Append(describe(e.Value));
				}
				return sb.Length == 0 ? "{}" : sb.Append(" }").ToString();
			}
			IEnumerable list = obj as IEnumerable;
			if (list != null)
			{
				foreach (object item in list)
				{
					sb.Append(sb.Length == 0 ? "[ " : ", ").Append(describe(item));
				}
				return sb.Length == 0 ? "[]" : sb.Append(" ]").ToString();
			}
			return obj.ToString();
		}
	}


	// The base of a test GUI laid out in columns. The engine stand-in's GUILayout stacks every
	// control down one column, so a column has nothing to begin or end.
	public class MonoBehaviourGUI : MonoBehaviour
	{
		protected void beginColumn()
		{
		}

		protected void endColumn(bool hasSecondColumn = false)
		{
		}
	}
}
