using System;
using UnityEngine;

/// <summary>
/// The starter pack, shown once after the first region and from the top bar's countdown.
/// </summary>
public class StarterPackScreen : UIScreen
{
    [SerializeField] private ItemPackData _pack;
    [SerializeField] private UILabel _name;
    [SerializeField] private BuyButton _buyButton;

    public event Action EventBoughtPack;

    private void OnEnable()
    {
        _name.text = _pack.Name;
        _buyButton.Setup(_pack.StoreItem);
        _buyButton.EventButtonPressed = Buy;
    }

    private void Buy()
    {
        App.Store.Buy(_pack.StoreItem, result =>
        {
            if (this != null && result == Store.BuyResult.Succeeded)
            {
                Hide();
                if (EventBoughtPack != null)
                {
                    EventBoughtPack();
                }
            }
        });
    }
}
