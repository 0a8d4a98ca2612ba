using System;
using System.Collections.Generic;

public class Offers
{
    public List<OfferData> OffersList { get { throw new NotImplementedException(); } }
}
