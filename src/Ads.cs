using System;

public class Ads
{
    public void ShowInterstitial(string placement)
    {
        throw new NotImplementedException();
    }
}
