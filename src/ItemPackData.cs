using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inventory items sold together; the inventory adds each one, within its cap.
/// </summary>
public class ItemPackData : ItemData
{
    [Serializable]
    public class PackItem
    {
        [SerializeField] private InventoryItemData _item;
        [SerializeField] private int _amount = 1;

        public InventoryItemData Item { get { return _item; } }

        public int Amount { get { return _amount; } }
    }

    [SerializeField] private List<PackItem> _items;

    public List<PackItem> Items { get { return _items; } }
}
