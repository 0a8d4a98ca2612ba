using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store's current offers.
/// </summary>
[Serializable]
public class Offers
{
    [SerializeField] private List<OfferData> _offers;

    public List<OfferData> OffersList { get { return _offers; } }
}
