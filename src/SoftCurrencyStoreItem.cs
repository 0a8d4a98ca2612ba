using System;

public class SoftCurrencyStoreItem : StoreItem
{
    public int Amount { get { throw new NotImplementedException(); } }
}
