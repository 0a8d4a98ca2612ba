using System;
using UnityEngine;

public class OfferData : ScriptableObject
{
    public ItemData Item { get { throw new NotImplementedException(); } }

    public float SoftCurrencyDiscount { get { throw new NotImplementedException(); } }

    public int OriginalPrice { get { throw new NotImplementedException(); } }
}
