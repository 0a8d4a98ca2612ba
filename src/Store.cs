/*
 * Sells the configured StoreItems either through the Iap component (real-money purchase) or for
 * the user's soft currency, and drives the IapProcessing overlay while a purchase or restore runs.
 * Awake hands every IAP id to Iap and subscribes to its TransactionSucceeded event; that handler,
 * not the Buy callback, grants the item, applies it, saves the game and reports analytics. Buy
 * always runs CanBuy first and then branches on whether the item has an IAP id. Processing is true
 * from the moment the overlay appears until the result message has been shown for
 * _showMessageTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using User;
using UnityEngine;

[RequireComponent(typeof(Iap))]
public class Store : MonoBehaviour
{
    [SerializeField]
    private List<StoreItem> _items;

    [SerializeField]
    private IapProcessing _processingIndicator;

    /// <summary>
    /// How long the result message stays on screen before the overlay closes and callers are told
    /// the outcome.
    /// </summary>
    [SerializeField]
    private float _showMessageTime;

    private Iap _iap;
    /// <summary>
    /// Set when BuyIap or RestorePurchases starts, and cleared only in FinishBuy or FinishRestore,
    /// after the message delay.
    /// </summary>
    private bool _processing;

    /// <summary>
    /// Every failure value is negative and Succeeded is 1, so Buy can detect any failure with a
    /// single "less than Succeeded" comparison.
    /// </summary>
    public enum BuyResult
    {
        Succeeded = 1,
        FailedIap = -1,
        FailedIapAlreadyOwned = -2,
        FailedNotEnoughCurrency = -3,
        FailedCantBuyApply = -4,
    }

    public event Action<Iap.Transaction> TransactionSucceeded;

    private void Awake()
    {
        _iap = GetComponent<Iap>();
        _iap.TransactionSucceeded += OnTransactionSucceeded;
        // Only items whose IapId is non-null are registered; StoreItem.IapId returns null when no
        // IAP id is set, so soft-currency items are left out.
        _iap.Init(_items.Where(i => i.IapId != null).Select(i => i.IapId).ToList());
    }

    private void OnTransactionSucceeded(Iap.Transaction transaction)
    {
        // The transaction is matched back to a StoreItem by IAP id. If no item matches, nothing is
        // granted, but the game is still saved and the event and analytics still fire.
        var item = _items.Find(i => i.IapId == transaction.Id);
        if (item != null)
        {
            // The inventory is credited before Apply runs, and both use the transaction's quantity
            // rather than 1. Inventory.Add silently ignores item types that are neither inventory
            // items nor packs.
            App.User.Inventory.Add(item.Item, transaction.Quantity);
            item.Apply(transaction.Quantity);
        }

        App.SaveGame();

        if (TransactionSucceeded != null)
        {
            TransactionSucceeded(transaction);
        }
        Analytics.PurchaseIapSucceeded(
            transaction.Id, _iap.GetProductInfo(transaction.Id, transaction.Quantity));
    }

    private void BuyIap(Iap.Id id, Action<bool> result)
    {
        BuyIap(id, result, 1);
    }

    public IEnumerable<T> GetItems<T>()
        where T : StoreItem
    {
        return _items.OfType<T>();
    }

    /// <summary>
    /// The overlay shows the processing view at once. The Iap callback then swaps in a text message
    /// that depends on the result, and FinishBuy delays the caller's result until that message has
    /// been shown.
    /// </summary>
    private void BuyIap(Iap.Id id, Action<bool> result, int quantity)
    {
        _processingIndicator.ShowProcessing();
        _processing = true;
        Analytics.PurchaseIapStart(id);
        _iap.Buy(
            id,
            r =>
            {
                if (r == Iap.BuyResult.Succeeded)
                {
                    _processingIndicator.ShowIapMessage("Purchase Successful");
                    // Only a successful purchase marks the user as a buyer; cancelled, disabled
                    // and failed results leave the flag unchanged.
                    App.User.Buyer = true;
                }
                else if (r == Iap.BuyResult.Cancelled)
                {
                    _processingIndicator.ShowIapMessage("Purchase Canceled");
                }
                else if (r == Iap.BuyResult.Disabled)
                {
                    _processingIndicator.ShowIapMessage("Purchases Disabled");
                }
                else
                {
                    _processingIndicator.ShowIapMessage("Purchase Failed");
                }
                
                StartCoroutine(FinishBuy(id, r, result));
            },
            quantity);
    }

    private IEnumerator FinishBuy(Iap.Id id, Iap.BuyResult r, Action<bool> result)
    {
        yield return StartCoroutine(
            Utils.WaitForSecondsNoTimeScale(_showMessageTime));
        _processingIndicator.CloseMessage();
        _processing = false;
        // The caller only gets a bool here; Buy turns false into FailedIap, whether the purchase
        // was cancelled, disabled or failed.
        result(r == Iap.BuyResult.Succeeded);
    }

    /// <summary>
    /// Works like BuyIap, but takes no result callback, so callers can only see that it has
    /// finished by polling Processing.
    /// </summary>
    public void RestorePurchases()
    {
        _processingIndicator.ShowProcessing();
        _processing = true;
        _iap.RestorePurchases(
            (r, num) =>
            {
                if (r)
                {
                    // num is the restored count. With 0 the user is not marked as a buyer; with 1
                    // or more they are, and with more than 1 the count goes into the text, as in
                    // "3 Products Restored".
                    if (num == 0)
                    {
                        _processingIndicator.ShowIapMessage("Nothing to restore");
                    }
                    else if (num == 1)
                    {
                        _processingIndicator.ShowIapMessage("1 Product Restored");
                        App.User.Buyer = true;
                    }
                    else
                    {
                        _processingIndicator.ShowIapMessage(num + " Products Restored");
                        App.User.Buyer = true;
                    }
                }
                else
                {
                    _processingIndicator.ShowIapMessage("Restore failed");
                }
                StartCoroutine(FinishRestore());
            });
    }

    public Iap.ProductInfo ProductInfo(StoreItem storeItem, int quantity = 1)
    {
        return _iap.GetProductInfo(storeItem.IapId, quantity);
    }

    private IEnumerator FinishRestore()
    {
        yield return StartCoroutine(
            Utils.WaitForSecondsNoTimeScale(_showMessageTime));
        _processingIndicator.CloseMessage();
        _processing = false;
    }

    public BuyResult CanBuy(ItemData item)
    {
        return CanBuy(item, 1);
    }

    /// <summary>
    /// Looks up the first StoreItem whose Item is the given data and throws ArgumentException if
    /// none is registered.
    /// </summary>
    public BuyResult CanBuy(ItemData item, int quantity)
    {
        var storeItem = _items.Find(i => i.Item == item);
        if (storeItem == null)
        {
            throw new ArgumentException("Item not registered");
        }

        return CanBuy(storeItem, quantity);
    }

    public BuyResult CanBuy(StoreItem storeItem)
    {
        return CanBuy(storeItem, 1);
    }

    /// <summary>
    /// Capacity is checked before currency, so an item that fails both checks returns
    /// FailedCantBuyApply. The currency check runs for every item, including those with an IAP id.
    /// </summary>
    public BuyResult CanBuy(StoreItem storeItem, int quantity)
    {
        if (storeItem.Item is InventoryItemData ||
            storeItem.Item is ItemPackData)
        {
            // Only inventory items and packs have a capacity limit; for a pack, every entry must
            // fit the requested quantity.
            if (!App.User.Inventory.CanAdd(storeItem.Item, quantity))
            {
                return BuyResult.FailedCantBuyApply;
            }
        }

        // Example: a cost of 50 with quantity 3 gives 150; a balance of 120 returns
        // FailedNotEnoughCurrency.
        var cost = storeItem.SoftCurrencyCost * quantity;
        if (App.User.SoftCurrency < cost)
        {
            return BuyResult.FailedNotEnoughCurrency;
        }

        return BuyResult.Succeeded;
    }

    public void Buy(ItemData item, Action<BuyResult> result)
    {
        Buy(item, result, 1);
    }

    public void Buy(ItemData item, Action<BuyResult> result, int quantity)
    {
        var storeItem = _items.Find(i => i.Item == item);
        if (storeItem == null)
        {
            throw new ArgumentException("Item not registered");
        }

        Buy(storeItem, result, quantity);
    }

    public void Buy(StoreItem storeItem, Action<BuyResult> result)
    {
        Buy(storeItem, result, 1);
    }

    public void Buy(StoreItem storeItem, Action<BuyResult> result, int quantity)
    {
        var check = CanBuy(storeItem, quantity);
        if (check < BuyResult.Succeeded)
        {
            result(check);
            return;
        }

        if (storeItem.IapId != null)
        {
            // IAP items take no soft currency here; granting happens in OnTransactionSucceeded,
            // and this callback only maps the outcome to a BuyResult.
            BuyIap(storeItem.IapId, r =>
            {
                if (r) result(BuyResult.Succeeded);
                else result(BuyResult.FailedIap);
            }, quantity);
        }
        else
        {
            // Apply runs first and can veto the purchase; on false, nothing is added or deducted.
            // On success the item is added, the currency is deducted and the game is saved before
            // the caller hears back.
            if (storeItem.Apply(quantity))
            {
                App.User.Inventory.Add(storeItem.Item, quantity);
                App.User.SoftCurrency -= storeItem.SoftCurrencyCost * quantity;
                App.SaveGame();
                result(BuyResult.Succeeded);
            }
            else
            {
                result(BuyResult.FailedCantBuyApply);
            }
        }
    }

    public bool Processing
    {
        get { return _processing; }
    }
}
