using UnityEngine;

/// <summary>
/// Stand-in for the ad network, which cannot be had here: it only logs the placement asked for.
/// </summary>
public class Ads
{
    public void ShowInterstitial(string placement)
    {
        Debug.Log("Ads: interstitial " + placement);
    }
}
