using UnityEngine;

/// <summary>
/// A discount on one item: the fraction off and the price before it.
/// </summary>
public class OfferData : ScriptableObject
{
    [SerializeField] private ItemData _item;
    [SerializeField] private float _softCurrencyDiscount;
    [SerializeField] private int _originalPrice;

    public ItemData Item { get { return _item; } }

    public float SoftCurrencyDiscount { get { return _softCurrencyDiscount; } }

    public int OriginalPrice { get { return _originalPrice; } }
}
