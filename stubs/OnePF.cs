// Stand-in for the OpenIAB billing service. It answers unpaid: a purchase always fails and the
// user owns nothing, unless a test's own call (Grant, Pay) says otherwise. Billing is supported
// while the network is reachable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnePF
{
    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
        public const string STORE_AMAZON = "com.amazon.apps";
        public const string STORE_SAMSUNG = "com.samsung.android.apps";
    }

    public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }

    public enum SearchStrategy { INSTALLER, BEST_FIT, INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public int checkInventoryTimeoutMs, discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames, availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public class Purchase
    {
        internal Purchase(string sku, string storeSku) { Sku = sku; StoreSku = storeSku; }
        /// <summary>The game's SKU.</summary>
        public string Sku { get; private set; }
        public string StoreSku { get; private set; }
        public override string ToString() { return Sku + " (" + StoreSku + ")"; }
    }

    public class Inventory
    {
        readonly List<Purchase> purchases;
        internal Inventory(List<Purchase> purchases) { this.purchases = purchases; }
        public bool HasPurchase(string sku) { return GetPurchase(sku) != null; }
        public Purchase GetPurchase(string sku) { return purchases.FirstOrDefault(p => p.Sku == sku); }
        public override string ToString() { return "Inventory: " + string.Join(", ", purchases); }
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
        internal static void BillingNotSupported(string error) { if (billingNotSupportedEvent != null) billingNotSupportedEvent(error); }
        internal static void QuerySucceeded(Inventory inventory) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); }
        internal static void QueryFailed(string error) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }
        internal static void PurchaseSucceeded(Purchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
        internal static void PurchaseFailed(int code, string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, error); }
        internal static void ConsumeSucceeded(Purchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
        internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
    }

    public static class OpenIAB
    {
        static readonly Dictionary<string, string> skus = new Dictionary<string, string>();
        /// <summary>Store SKUs the user owns: only a test's own Grant adds one.</summary>
        static readonly HashSet<string> owned = new HashSet<string>();
        static string store;
        static bool pays;

        static OpenIAB() { Engine.OnReset += () => { owned.Clear(); store = null; pays = false; }; }

        /// <summary>For tests only: the user owns the item.</summary>
        internal static void Grant(string sku) { owned.Add(StoreSku(sku)); }
        /// <summary>For tests only: the next purchases are paid.</summary>
        internal static void Pay() { pays = true; }

        static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

        static string StoreSku(string sku)
        {
            string storeSku;
            return sku != null && skus.TryGetValue(store + "|" + sku, out storeSku) ? storeSku : sku;
        }

        static Purchase Bought(string storeSku)
        {
            string key = skus.FirstOrDefault(p => p.Key.StartsWith(store + "|") && p.Value == storeSku).Key;
            return new Purchase(key == null ? storeSku : key.Substring(store.Length + 1), storeSku);
        }

        public static void mapSku(string sku, string storeName, string storeSku) { skus[storeName + "|" + sku] = storeSku; }

        /// <summary>
        /// Ignores the flag; nothing here logs.
        /// </summary>
        public static void enableDebugLogging(bool enabled) { }

        /// <summary>
        /// Raises its event before returning and ignores every option but prefferedStoreNames; the
        /// real service binds to the store and raises its events later.
        /// </summary>
        public static void init(Options options)
        {
            store = options.prefferedStoreNames.FirstOrDefault() ?? OpenIAB_Android.STORE_GOOGLE;
            if (Online) OpenIABEventManager.BillingSupported();
            else OpenIABEventManager.BillingNotSupported("Billing service unavailable");
        }

        public static void queryInventory(string[] inventorySkus)
        {
            if (Online) OpenIABEventManager.QuerySucceeded(new Inventory(owned.Select(Bought).ToList()));
            else OpenIABEventManager.QueryFailed("Billing service unavailable");
        }

        /// <summary>
        /// No store dialog opens, the answer comes before this returns, and the payload is dropped;
        /// the real service runs the store's purchase flow and answers later.
        /// </summary>
        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (!pays || !Online)
            {
                OpenIABEventManager.PurchaseFailed(6, "Purchase not paid");
                return;
            }
            owned.Add(StoreSku(sku));
            OpenIABEventManager.PurchaseSucceeded(Bought(StoreSku(sku)));
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (owned.Remove(purchase.StoreSku)) OpenIABEventManager.ConsumeSucceeded(purchase);
            else OpenIABEventManager.ConsumeFailed("Item not owned");
        }

        /// <summary>
        /// Does nothing; there is no service to unbind.
        /// </summary>
        public static void unbindService() { }
    }
}
