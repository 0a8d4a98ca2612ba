/*
 * Store asset that ties an ItemData to either an IAP id or a soft-currency cost. Subclasses may
 * override the cost and Apply.
 */
using UnityEngine;

public class StoreItem : ScriptableObject
{
    [SerializeField]
    private Iap.Id _iapId;
    [SerializeField]
    private int _softCurrencyCost;
    [SerializeField]
    private ItemData _item;

    public virtual int SoftCurrencyCost
    {
        get { return _softCurrencyCost; }
    }

    public Iap.Id IapId
    {
        // Returns null when the id has no value, which Store uses to decide between buying through
        // IAP and buying with currency.
        get { return _iapId.HasValue ? _iapId : null; }
    }

    public ItemData Item
    {
        get { return _item; }
    }

    /// <summary>
    /// Store calls this before granting a currency purchase, where false aborts it, and after an
    /// IAP grant, where the result is ignored.
    /// </summary>
    public virtual bool Apply(int quantity)
    {
        return true;
    }
}
