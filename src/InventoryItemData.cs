using System;

public class InventoryItemData : ItemData
{
    public virtual int MaxQuantity { get { throw new NotImplementedException(); } }

    public bool Notify { get { throw new NotImplementedException(); } }
}
