using UnityEngine;

/// <summary>
/// An item the user's inventory counts, up to MaxQuantity.
/// </summary>
public class InventoryItemData : ItemData
{
    [SerializeField] private int _maxQuantity = 1;
    [SerializeField] private bool _notify;

    public virtual int MaxQuantity { get { return _maxQuantity; } }

    public bool Notify { get { return _notify; } }
}
