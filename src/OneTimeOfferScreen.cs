using System;

public class OneTimeOfferScreen : UIScreen
{
    public bool FindOffer()
    {
        throw new NotImplementedException();
    }
}
