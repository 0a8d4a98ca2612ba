/*
 * Wraps GoogleIAB billing behind a one-purchase-at-a-time API. Init hands the configured Id list
 * to the store and queries inventory. Buy only records a pending Response, and Update drives that
 * Response each frame until a store event or the 20-second Timeout resolves it through
 * InvokeResponse. Consumables are bought with the consume payload and reported once the store
 * confirms consumption; non-consumables are first checked against inventory and bought with the
 * non-consume payload only when the query does not show them as owned. RestorePurchases reuses the
 * inventory query and reports owned non-consumables through TransactionSucceeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

[RequireComponent(typeof(ReceiptValidator))]
public class Iap: MonoBehaviour 
{
	/// <summary>
	/// One configurable product. It resolves to a store product id for the running platform,
	/// optionally with a quantity built into the id.
	/// </summary>
	[Serializable]
	public class Id
	{
		/// <summary>
		/// Per-platform override. When _quantities is non-empty, _id is a format string whose {0}
		/// receives either a quantity or an empty string.
		/// </summary>
		[Serializable]
		private class PlatformId
		{
			[SerializeField] private RuntimePlatform _platform;
			[SerializeField] private string _id;
			[SerializeField] private List<int> _quantities;

			public RuntimePlatform Platform { get { return _platform; } }
			
			/// <summary>
			/// With _id "coins_{0}" and quantities [5, 10], quantity 5 gives "coins_5" and an
			/// unlisted 3 falls back to "coins_". With no quantities the plain _id is returned
			/// whatever the quantity.
			/// </summary>
			public string GetProductId(int quantity)
			{
				if (_quantities.Count == 0)
				{
					return _id;
				}
				
				return _quantities.Contains(quantity) ? string.Format(_id, quantity) : string.Format(_id, string.Empty);
			}
			
			/// <summary>
			/// Yields every store id this entry can produce: the empty-quantity id first, then one
			/// per listed quantity, e.g. "coins_", "coins_5", "coins_10".
			/// </summary>
			public IEnumerable<string> GetProductsIds() 
			{
				if (_quantities.Count == 0)
				{
					yield return _id;
				}
				else
				{
					yield return string.Format(_id, string.Empty);
					foreach (var quantity in _quantities)
					{
						yield return string.Format(_id, quantity);
					}
				}
			}
			
			/// <summary>
			/// Inverse of GetProductId: "coins_" maps to 1, "coins_10" to 10, and any id this entry
			/// does not produce maps to 0.
			/// </summary>
			public int ExtractQuantity(string productId)
			{
				if (_quantities.Count == 0)
				{
					return productId == _id ? 1 : 0;
				}
				
				if (productId == string.Format(_id, string.Empty))
				{
					return 1;
				}
				
				foreach (var quantity in _quantities)
				{
					if (productId == string.Format(_id, quantity))
					{
						return quantity;
					}
				}

				return 0;
			}
		}

		[SerializeField] private string _name;
		[SerializeField] private string _defaultId;
		[SerializeField] private bool _consumable;
		[SerializeField] private int _expectedPriceTier;
		[SerializeField] private List<PlatformId> _platformIds;

		/// <summary>
		/// Set by Iap.Init to look up cached store info; until then GetProductInfo returns null.
		/// </summary>
		public Func<Id, int, ProductInfo> ProductInfoProvider;
		
		public string Name { get { return _name; } }
		public bool Consumable { get { return _consumable; } }
		
		public ProductInfo GetProductInfo(int quantity) { return ProductInfoProvider != null ? ProductInfoProvider(this, quantity) : null; }
		/// <summary>
		/// True when the entry names at least one id, either a default or a platform override.
		/// </summary>
		public bool HasValue { get { return !string.IsNullOrEmpty(_defaultId) || _platformIds.Count > 0; } }
		public int ExpectedPriceTier { get { return _expectedPriceTier; } }
		
		/// <summary>
		/// Uses the first PlatformId whose platform matches the running one. Without a match,
		/// _defaultId is returned and quantity is ignored.
		/// </summary>
		public string this[int quantity]
		{
			get
			{
				var platform = Application.platform;
				var platformId = _platformIds.Find(pid => pid.Platform == platform);
				if (platformId != null)
				{
					return platformId.GetProductId(quantity);
				}
				
				return _defaultId;
			}
		}
		
		/// <summary>
		/// Same platform lookup as the indexer, yielding all ids of the matching override or just
		/// _defaultId. Iap uses this both to build the inventory query and to map store ids back to
		/// entries.
		/// </summary>
		public IEnumerable<string> GetProductsIds() 
		{
			var platform = Application.platform;
			var platformId = _platformIds.Find(pid => pid.Platform == platform);
			if (platformId != null)
			{
				foreach (var id in platformId.GetProductsIds())
				{
					yield return id;
				}
			}
			else
			{
				yield return _defaultId;
			}
		}
		
		/// <summary>
		/// Without a platform override only _defaultId counts, as quantity 1; any other id gives 0.
		/// </summary>
		public int ExtractQuantity(string productId)
		{
			var platform = Application.platform;
			var platformId = _platformIds.Find(pid => pid.Platform == platform);
			if (platformId != null)
			{
				return platformId.ExtractQuantity(productId);
			}
			
			return productId == _defaultId ? 1 : 0;
		}
	}
	
	public struct Transaction
	{
		public Id Id;
		public int Quantity;
		public string TransactionIdentifier;
		public string TransactionReceipt;

		/// <summary>
		/// Recomputed from Id and Quantity on each read, so it follows the running platform's
		/// mapping.
		/// </summary>
		public string ProductId { get { return Id[Quantity]; } }
	}
	
	public class ProductInfo
	{
		public ProductInfo(string productId, string title, string description, string price, string formattedPrice, string currencyCode)
		{
			ProductId = productId;
			Title = title;
			Description = description;
			Price = price;
			FormattedPrice = formattedPrice;
			CurrencyCode = currencyCode;
		}
		
		public string ProductId { get; private set; }

		public string Title { get; private set; }
		public string Description { get; private set; }
		public string Price { get; private set; }
		public string FormattedPrice { get; private set; }
		public string CurrencyCode { get; private set; }
	}
	
	/// <summary>
	/// Succeeded is the only positive value. All failure outcomes are negative, and Unknown is 0.
	/// </summary>
	public enum BuyResult
	{
		Unknown = 0,
		Succeeded = 1,
		
		Disabled = -1,
		Error = -2,
		ErrorConnectionDisabled = -3,
		ErrorProductList = -4,
		Timeout = -10,
		Cancelled = -11,
		Pending = -12,
		ValidationFailed = -13,
	}
	
	/// <summary>
	/// The single purchase in flight. Time accumulates Update frame seconds toward Timeout, and
	/// Requested marks that the store call has been issued.
	/// </summary>
	private class Response
	{
		public Transaction Transaction;
		public Action<BuyResult> Callback;
		
		public float Time;
		public bool Requested;
	}

	public event Action<Transaction> TransactionSucceeded;
	public event Action<Id, ProductInfo> ProductInfoReceived;
	public event Action ProductListReceived;

	[SerializeField] private string _androidPublicKey;
	
	private static readonly float Timeout = 20f;
	private static readonly string ConsumablePayload = "consume";
	private static readonly string NonConsumablePayload = "nonconsume";
	
	/// <summary>
	/// Non-null exactly while a Buy is pending; only InvokeResponse clears it.
	/// </summary>
	private Response _response;
	private List<Id> _iapIds;
	private Action<bool, int> _restorePurchasesCallback;
	private int _numberOfRestoredPurchases;
	
	private List<ProductInfo> _productInfos;
	
	private ReceiptValidator _receiptValidator;
	
	private bool _billingSupported;
	private bool _receivedProductList;
	/// <summary>
	/// Set while an inventory query is outstanding, so repeated requests from Update send only one.
	/// </summary>
	private bool _waitingProductList;

	private List<GooglePurchase> _purchases = new List<GooglePurchase>();

	/// <summary>
	/// Must be called after Awake has subscribed to store events. Replaces the Id list and points
	/// every entry's ProductInfoProvider at this component's cache before initialising billing and
	/// querying inventory.
	/// </summary>
	public void Init(List<Id> ids)
	{
		_iapIds = ids;
		foreach (var id in _iapIds)
		{
			id.ProductInfoProvider = GetProductInfo;
		}
		
		InitInternal();
	}
	
	public void Buy(Id id, Action<BuyResult> result)
	{
		Buy(id, result, 1);
	}
	
	/// <summary>
	/// Only records the request; Update makes the store call later. While another purchase is
	/// pending, the callback is invoked at once with Pending and nothing is queued.
	/// </summary>
	public void Buy(Id id, Action<BuyResult> result, int quantity)
	{
		if (_response != null)
		{
			result(BuyResult.Pending);
			return;
		}
		
		var tr = new Transaction();
		tr.Id = id;
		tr.Quantity = quantity;
		
		_response = new Response();
		_response.Transaction = tr;
		_response.Callback = result;
		_response.Time = 0f;
		_response.Requested = false;
	}
	
	/// <summary>
	/// A second call before the first finishes replaces the callback and resets the count.
	/// </summary>
	public void RestorePurchases(Action<bool, int> result)
	{
		_restorePurchasesCallback = result;
		_numberOfRestoredPurchases = 0;
		
		RestorePurchasesInternal();
	}
	
	public List<Id> Ids
	{
		get
		{
			return _iapIds;
		}
	}
	
	/// <summary>
	/// Flattens every configured entry's ids into one sequence for the inventory query.
	/// </summary>
	private IEnumerable<string> GetProductsIds() 
	{
		foreach (var iapId in _iapIds)
		{
			foreach (var id in iapId.GetProductsIds())
			{
				yield return id;
			}
		}
	}
	
	/// <summary>
	/// Returns the first entry that can produce productId, or null.
	/// </summary>
	private Id FindId(string productId)
	{
		return _iapIds.Find(delegate(Id id)
		{
			return id.GetProductsIds().Contains(productId);
		});
	}
	
	/// <summary>
	/// Matches only the id each entry gives for that one quantity on the current platform.
	/// </summary>
	private Id FindId(string productId, int quantity)
	{
		return _iapIds.Find(delegate(Id id)
		{
			return id[quantity] == productId;
		});
	}
	
	/// <summary>
	/// The callback runs before _response is cleared, so a Buy issued from inside it is answered
	/// with Pending.
	/// </summary>
	private void InvokeResponse(BuyResult result)
	{
		if (_response == null)
		{
			return;
		}
		
		_response.Callback(result);
		
		_response = null;
	}
	
	/// <summary>
	/// The validator is found on this object, where RequireComponent keeps it. AwakeInternal
	/// subscribes to store events before any Init call can trigger them.
	/// </summary>
	private void Awake() 
	{
		_productInfos = new List<ProductInfo>();
		_receiptValidator = GetComponent<ReceiptValidator>();
		AwakeInternal();
	}
	
	/// <summary>
	/// Compares cached store info against the id for that quantity. Returns null before the first
	/// inventory result arrives, or when the store did not return that product.
	/// </summary>
	public ProductInfo GetProductInfo(Id id, int quantity)
	{
		return _productInfos.Find(pi => pi.ProductId == id[quantity]);
	}
	
	public bool ValidateReceipt { get { return _receiptValidator != null; } }
	
	private void RestorePurchasesCallbackSucceeded()
	{
		InvokeRestorePurchasesCallback(true);
	}
	
	/// <summary>
	/// Clearing the callback afterwards makes each restore report at most once.
	/// </summary>
	private void InvokeRestorePurchasesCallback(bool result)
	{
		if (_restorePurchasesCallback != null)
		{
			_restorePurchasesCallback(result, _numberOfRestoredPurchases);
			
			_restorePurchasesCallback = null;
			_numberOfRestoredPurchases = 0;
		}
	}
	
	// IMPLEMENTATION
	
	private void AwakeInternal()
	{
		// The store events are static, so each subscription here is undone in OnDestroy; otherwise
		// a destroyed component would keep receiving them.
		GoogleIABManager.billingSupportedEvent += IABBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += IABBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += IABQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += IABQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += IABPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += IABPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += IABConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += IABConsumePurchaseFailed;
	}
	
	private void OnDestroy()
	{	
		GoogleIABManager.billingSupportedEvent -= IABBillingSupported;
		GoogleIABManager.billingNotSupportedEvent -= IABBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent -= IABQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= IABQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent -= IABPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= IABPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= IABConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= IABConsumePurchaseFailed;
	}
	
	private void IABBillingSupported()
	{
		// The flag starts false, so a Buy that Update processes before this event fires ends with
		// Disabled.
		_billingSupported = true;
	}
	
	private void IABBillingNotSupported(string error)
	{
		_billingSupported = false;
	}
	
	private void InitInternal()
	{
		// The inventory query started here also delivers the product list, which
		// IABQueryInventorySucceeded handles.
		GoogleIAB.init(_androidPublicKey);
		IABRequestProductsData();
	}
	
	private void RestorePurchasesInternal()
	{
		// Restore results come from the inventory success handler, which checks
		// _restorePurchasesCallback.
		IABRequestProductsData();
	}
	
	private void Update()
	{
		if (_response == null)
		{
			return;
		}
		
		// Before the store call, checks run in priority order: no network, then billing
		// unsupported, then whether the product list has arrived.
		if (!_response.Requested)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				InvokeResponse(BuyResult.ErrorConnectionDisabled);
			}
			else if (!_billingSupported)
			{
				InvokeResponse(BuyResult.Disabled);
			}
			else if (_receivedProductList)
			{
				_response.Requested = true;
				
				// Consumables go straight to purchase. Non-consumables first query inventory for
				// that one product, so an owned item can be reported without buying it again.
				if (_response.Transaction.Id.Consumable)
				{
					GoogleIAB.purchaseProduct(_response.Transaction.ProductId, ConsumablePayload);
				}
				else
				{
					GoogleIAB.queryInventory(new[] { _response.Transaction.ProductId });
				}
			}
			else
			{
				// Until the list arrives, this re-requests it every frame. IABRequestProductsData
				// ignores the request while a query is outstanding, and the wait counts against
				// Timeout.
				IABRequestProductsData();
				
				_response.Time += Time.deltaTime;
				if (_response.Time > Timeout)
				{
					InvokeResponse(BuyResult.Timeout);
				}
			}
		}
		else
		{
			// After the store call only the clock runs. Once Timeout passes the callback gets
			// Timeout, and a later store event finds no response to complete.
			_response.Time += Time.deltaTime;
			if (_response.Time > Timeout)
			{
				InvokeResponse(BuyResult.Timeout);
			}
		}
	}

	/// <summary>
	/// Maps a store purchase back to its configured entry and quantity; e.g. "coins_10" gives the
	/// entry producing it with Quantity 10. The identifier and receipt fields stay unset.
	/// </summary>
	private Transaction CreateTransaction(GooglePurchase purchase)
	{
		var transaction = new Transaction();
		transaction.Id = FindId(purchase.productId);
		transaction.Quantity = transaction.Id.ExtractQuantity(purchase.productId);
		
		return transaction;
	}
	
	private void IABQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		_purchases = purchases;
		_waitingProductList = false;
		
		// Only the first successful query fills the product cache and raises the info events;
		// later queries only handle purchases.
		if (!_receivedProductList)
		{
			// Receiving product list
			_productInfos.Clear();
			foreach (var googleSKU in skus)
			{
				// The store price string fills both Price and FormattedPrice, and the currency
				// code is left empty.
				var productInfo = new ProductInfo(googleSKU.productId, googleSKU.title, googleSKU.description, googleSKU.price, googleSKU.price, string.Empty);
				_productInfos.Add(productInfo);
				
				if (ProductInfoReceived != null)
				{
					var id = FindId(googleSKU.productId);
					ProductInfoReceived(id, productInfo);
				}
			}
			
			_receivedProductList = true;
			
			if (ProductListReceived != null)
			{
				ProductListReceived();
			}
		}
		
		// With a non-consumable Buy pending, equal purchase and sku counts are taken to mean the
		// product is owned. Finding it among the purchases reports success; otherwise the response
		// stays pending. Unequal counts start the purchase.
		if (_response != null && !_response.Transaction.Id.Consumable)
		{
			// Confirmation of premium purchase (non-consumable)
			if (purchases.Count == skus.Count)
			{
				var purchase = purchases.Find(p => _response.Transaction.ProductId == p.productId);
				if (purchase != null)
				{
					if (TransactionSucceeded != null)
					{
						TransactionSucceeded(CreateTransaction(purchase));
					}
					
					InvokeResponse(BuyResult.Succeeded);
				}
			}
			else
			{
				GoogleIAB.purchaseProduct(_response.Transaction.ProductId, NonConsumablePayload);
			}
		}
		
		// Handling inventory consumable purchases
		foreach (var purchase in purchases)
		{
			// Owned items bought with the consume payload are consumed, and each consume success
			// then raises TransactionSucceeded. This way purchases left unconsumed are still
			// delivered.
			if (purchase.developerPayload != ConsumablePayload) continue;
			
			GoogleIAB.consumeProduct(purchase.productId);
		}
		
		// Restoring purchases
		if (_restorePurchasesCallback != null)
		{
			foreach (var purchase in purchases)
			{
				// Each owned item with the non-consume payload is counted and reported as a
				// transaction before the restore callback fires with success.
				if (purchase.developerPayload != NonConsumablePayload) continue;
				
				_numberOfRestoredPurchases += 1;
				
				if (TransactionSucceeded != null)
				{
					TransactionSucceeded(CreateTransaction(purchase));
				}
			}
		
			InvokeRestorePurchasesCallback(true);
		}
	}
	
	/// <summary>
	/// A failed query fails both a pending restore and a pending Buy. It also clears the wait flag
	/// so Update can query again.
	/// </summary>
	private void IABQueryInventoryFailed(string error)
	{
		InvokeRestorePurchasesCallback(false);
		_waitingProductList = false;
		InvokeResponse(BuyResult.Error);
	}
	
	private void IABPurchaseSucceeded(GooglePurchase purchase)
	{
		// Non-consumables complete now. Consumables complete only after consumption succeeds, in
		// IABConsumePurchaseSucceeded.
		if (purchase.developerPayload == NonConsumablePayload)
		{
			if (TransactionSucceeded != null)
			{
				TransactionSucceeded(CreateTransaction(purchase));
			}
			
			InvokeResponse(BuyResult.Succeeded);
		}
		else
		{
			GoogleIAB.consumeProduct(purchase.productId);
		}
	}
	
	private void IABPurchaseFailed(string error, int response)
	{
		var cancelled = false;
		// Cancellation is recognised only by matching the error text against two fixed substrings.
		// Any other failure, including an empty message, is Error.
		if (!string.IsNullOrEmpty(error))
		{
			cancelled = error.Contains("-1005") || error.Contains("User cancelled");
		}
		
		InvokeResponse(cancelled ? BuyResult.Cancelled : BuyResult.Error);
	}
	
	private void IABConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (TransactionSucceeded != null)
		{
			TransactionSucceeded(CreateTransaction(purchase));
		}
		
		InvokeResponse(BuyResult.Succeeded);
	}
	
	private void IABConsumePurchaseFailed(string error)
	{
		InvokeResponse(BuyResult.Succeeded);
	}
	
	private void IABRequestProductsData()
	{
		// Stops queries from stacking while one is outstanding; either inventory handler clears
		// the flag.
		if (_waitingProductList)
		{
			return;
		}
		
		GoogleIAB.queryInventory(GetProductsIds().ToArray());
		_waitingProductList = true;
	}
}
