using System;
using UnityEngine;

/// <summary>
/// The store box: coin packs or airplane packs.
/// </summary>
public class StoreBoxScreen : UIScreen
{
    [SerializeField] private GameObject _coins;
    [SerializeField] private GameObject _packages;

    public event Action EventBackPressed;
    public event Action EventBoughtPlanePack;

    public void ShowCoins()
    {
        _coins.SetActive(true);
        _packages.SetActive(false);
    }

    public void ShowPackages()
    {
        _coins.SetActive(false);
        _packages.SetActive(true);
    }

    /// <summary>
    /// The screen's own back button: whoever listens handles it, else the store goes back itself.
    /// </summary>
    public void BackPressed()
    {
        if (EventBackPressed != null)
        {
            EventBackPressed();
        }
        else
        {
            GetComponentInParent<ScreenController>().Back();
        }
    }
}
