using System;
using System.Collections.Generic;

public class ItemPackData : ItemData
{
    public class PackItem
    {
        public InventoryItemData Item { get { throw new NotImplementedException(); } }

        public int Amount { get { throw new NotImplementedException(); } }
    }

    public List<PackItem> Items { get { throw new NotImplementedException(); } }
}
