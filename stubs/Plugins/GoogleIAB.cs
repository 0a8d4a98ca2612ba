// Stand-in for Prime31's Google IAB plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo):
// a plain stand-in with no store behind it. Every call is logged and answered on a later frame through the
// manager's events, as the real plugin does. Products come from Plugins/products.json beside the program
// (an array of { "id", "title", "description", "price" }). Nothing is ever paid: a purchase fails (response
// 6) unless a test calls TestSetPaid(true); TestAddOwned gives an owned purchase. The example never calls
// these two hooks. While the device is offline (Application.internetReachability is NotReachable), an
// inventory query fails, as the store can't be reached. Host.Reset forgets owned purchases, the paid flag
// and every event subscriber.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class GoogleIAB
{
    private static readonly List<GooglePurchase> _owned = new List<GooglePurchase>();
    private static List<GoogleSkuInfo> _products;
    private static bool _paid;

    static GoogleIAB()
    {
        Host.Resetting += delegate
        {
            _owned.Clear();
            _products = null;
            _paid = false;
        };
    }

    /// <summary>
    /// The public key is unused here, while the real plugin uses it to check purchase signatures.
    /// </summary>
    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB init");
        Host.Post(delegate { GoogleIABManager.OnBillingSupported(); });
    }

    public static void queryInventory(string[] skus)
    {
        Debug.Log("GoogleIAB queryInventory " + string.Join(",", skus));
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Host.Post(delegate { GoogleIABManager.OnQueryInventoryFailed("The store can't be reached (offline)"); });
            return;
        }
        List<GooglePurchase> purchases = new List<GooglePurchase>(_owned);
        List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
        foreach (GoogleSkuInfo product in Products())
        {
            if (Array.IndexOf(skus, product.productId) >= 0) infos.Add(product);
        }
        Host.Post(delegate { GoogleIABManager.OnQueryInventorySucceeded(purchases, infos); });
    }

    public static void purchaseProduct(string sku, string developerPayload)
    {
        Debug.Log("GoogleIAB purchaseProduct " + sku);
        if (!_paid)
        {
            Host.Post(delegate { GoogleIABManager.OnPurchaseFailed("Purchase of " + sku + " was not paid (no store here)", 6); });
            return;
        }
        GooglePurchase purchase = new GooglePurchase();
        purchase.productId = sku;
        purchase.developerPayload = developerPayload;
        // Buying a product that is already owned adds another copy here, whereas Google Play
        // refuses an owned product until it is consumed.
        _owned.Add(purchase);
        Host.Post(delegate { GoogleIABManager.OnPurchaseSucceeded(purchase); });
    }

    public static void consumeProduct(string sku)
    {
        Debug.Log("GoogleIAB consumeProduct " + sku);
        GooglePurchase owned = _owned.Find(p => p.productId == sku);
        if (owned == null)
        {
            Host.Post(delegate { GoogleIABManager.OnConsumePurchaseFailed("Product " + sku + " is not owned"); });
            return;
        }
        _owned.Remove(owned);
        Host.Post(delegate { GoogleIABManager.OnConsumePurchaseSucceeded(owned); });
    }

    // Test hook: from now on purchases succeed (or fail again).
    public static void TestSetPaid(bool paid)
    {
        _paid = paid;
    }

    // Test hook: a purchase that the player already owns.
    public static void TestAddOwned(string productId, string developerPayload)
    {
        GooglePurchase purchase = new GooglePurchase();
        purchase.productId = productId;
        purchase.developerPayload = developerPayload;
        _owned.Add(purchase);
    }

    private static List<GoogleSkuInfo> Products()
    {
        if (_products != null) return _products;
        _products = new List<GoogleSkuInfo>();
        string file = Path.Combine(AppContext.BaseDirectory, "Plugins", "products.json");
        if (!File.Exists(file)) return _products;
        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
        {
            foreach (JsonElement item in document.RootElement.EnumerateArray())
            {
                GoogleSkuInfo info = new GoogleSkuInfo();
                info.productId = Text(item, "id");
                info.title = Text(item, "title");
                info.description = Text(item, "description");
                info.price = Text(item, "price");
                _products.Add(info);
            }
        }
        return _products;
    }

    private static string Text(JsonElement item, string name)
    {
        JsonElement value;
        if (!item.TryGetProperty(name, out value)) return "";
        return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
    }
}

public class GoogleIABManager : MonoBehaviour
{
    public static event Action billingSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
#pragma warning disable 0414 // never raised here: billing is always supported
    public static event Action<string> billingNotSupportedEvent;
#pragma warning restore 0414
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    static GoogleIABManager()
    {
        Host.Resetting += delegate
        {
            billingSupportedEvent = null;
            billingNotSupportedEvent = null;
            queryInventorySucceededEvent = null;
            queryInventoryFailedEvent = null;
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
            consumePurchaseSucceededEvent = null;
            consumePurchaseFailedEvent = null;
        };
    }

    internal static void OnBillingSupported()
    {
        if (billingSupportedEvent != null) billingSupportedEvent();
    }

    internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
    }

    internal static void OnQueryInventoryFailed(string error)
    {
        if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
    }

    internal static void OnPurchaseSucceeded(GooglePurchase purchase)
    {
        if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
    }

    internal static void OnPurchaseFailed(string error, int response)
    {
        if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
    }

    internal static void OnConsumePurchaseSucceeded(GooglePurchase purchase)
    {
        if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
    }

    internal static void OnConsumePurchaseFailed(string error)
    {
        if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
    }
}

/// <summary>
/// Holds only the product id and the payload; the plugin's GooglePurchase also carries the order
/// id, purchase token, signature and more.
/// </summary>
public class GooglePurchase
{
    public string productId { get; set; }
    public string developerPayload { get; set; }
}

public class GoogleSkuInfo
{
    public string productId { get; set; }
    public string title { get; set; }
    public string description { get; set; }
    public string price { get; set; }
}
