// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// Billing is not rebuilt: it answers unpaid. A purchase fails and nothing is owned, unless a test's own
// call (GoogleIAB.TestSetPurchaseMade) has set that product as bought.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId { get; set; }
		public string developerPayload { get; set; }
		public string originalJson { get; set; }
		public string signature { get; set; }
	}

	public class GoogleSkuInfo
	{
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

		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		/// <summary>
		/// Sku details are always an empty list here, as no product data is fetched from Google
		/// Play.
		/// </summary>
		internal static void Inventory(List<GooglePurchase> p) { queryInventorySucceededEvent?.Invoke(p, new List<GoogleSkuInfo>()); }
		internal static void Purchased(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
		internal static void PurchaseFailed(string m, int r) { purchaseFailedEvent?.Invoke(m, r); }
		internal static void Consumed(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
		internal static void ConsumeFailed(string m) { consumePurchaseFailedEvent?.Invoke(m); }
	}

	public static class GoogleIAB
	{
		/// <summary>Google's response code for a cancelled purchase.</summary>
		public const int ResponseUserCanceled = 1;
		static readonly HashSet<string> made = new HashSet<string>();
		static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
		public static string PublicKey { get; private set; }
		public static bool Logging { get; private set; }

		/// <summary>Test-only: lets the next purchase of this product succeed.</summary>
		public static void TestSetPurchaseMade(string productId) { made.Add(productId); }

		/// <summary>
		/// Raises billingSupportedEvent at once and for any key, where the real plug-in reports
		/// later, once the billing service is bound.
		/// </summary>
		public static void init(string publicKey) { PublicKey = publicKey; GoogleIABManager.BillingSupported(); }
		public static void enableLogging(bool on) { Logging = on; }
		public static void unbindService() { PublicKey = null; }

		public static void purchaseProduct(string sku, string developerPayload)
		{
			// Each TestSetPurchaseMade call allows a single purchase, because Remove clears the
			// mark. Otherwise purchaseFailedEvent fires with code 1, and no store screen appears.
			if (sku == null || !made.Remove(sku)) { GoogleIABManager.PurchaseFailed("Purchase not made: billing is not available", ResponseUserCanceled); return; }
			var p = new GooglePurchase { productId = sku, developerPayload = developerPayload, signature = string.Empty,
				originalJson = "{\"productId\":\"" + sku + "\",\"developerPayload\":\"" + developerPayload + "\"}" };
			owned[sku] = p;
			GoogleIABManager.Purchased(p);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase p;
			if (sku != null && owned.TryGetValue(sku, out p)) { owned.Remove(sku); GoogleIABManager.Consumed(p); }
			else GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
		}

		public static void queryInventory(string[] skus)
		{
			var list = new List<GooglePurchase>();
			foreach (var p in owned.Values) if (skus == null || Array.IndexOf(skus, p.productId) >= 0) list.Add(p);
			GoogleIABManager.Inventory(list);
		}
	}
}
