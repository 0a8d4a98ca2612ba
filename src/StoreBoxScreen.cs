/*
 * Switches between the coin and pack panels, binds each serialized pack to its label and buy
 * button, and buys through App.Store. It turns the result into an event, a popup or the coin
 * panel. While enabled, its back handler sits on the top bar, and BackPressed lets a listener take
 * over or else goes back itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store box: coin packs (their cards) or airplane packs, each pack with its name and a buy
/// button.
/// </summary>
public class StoreBoxScreen : UIScreen
{
    [SerializeField] private GameObject _coins;
    [SerializeField] private GameObject _packages;
    [SerializeField] private List<ItemPackData> _packs;
    [SerializeField] private List<UILabel> _packNames;
    [SerializeField] private List<BuyButton> _packButtons;

    private TopBarController _topBar;

    public event Action EventBackPressed;
    public event Action EventBoughtPlanePack;

    private void Awake()
    {
        _topBar = FindObjectOfType<TopBarController>();
    }

    private void OnEnable()
    {
        _topBar.RegisterBack(BackPressed);
    }

    private void OnDisable()
    {
        _topBar.UnregisterBack(BackPressed);
    }

    public void ShowCoins()
    {
        _coins.SetActive(true);
        _packages.SetActive(false);
    }

    public void ShowPackages()
    {
        _coins.SetActive(false);
        _packages.SetActive(true);
        // _packNames and _packButtons are matched to _packs by index, so both need at least as
        // many entries as _packs.
        for (int i = 0; i < _packs.Count; i++)
        {
            // Declared inside the loop, pack is a fresh variable each pass, so each button's
            // delegate buys its own pack rather than the last one.
            ItemPackData pack = _packs[i];
            _packNames[i].text = pack.Name;
            _packButtons[i].Setup(pack.StoreItem);
            // Assigning rather than adding replaces any earlier handler, so calling ShowPackages
            // again does not make one press buy twice.
            _packButtons[i].EventButtonPressed = delegate { BuyPack(pack); };
        }
    }

    private void BuyPack(ItemPackData pack)
    {
        App.Store.Buy(pack.StoreItem, result =>
        {
            // If the screen was destroyed during the purchase, Unity's overloaded equality makes
            // this true and the result is dropped.
            if (this == null)
            {
                return;
            }
            if (result == Store.BuyResult.Succeeded)
            {
                if (EventBoughtPlanePack != null)
                {
                    EventBoughtPlanePack();
                }
            }
            else if (result == Store.BuyResult.FailedNotEnoughCurrency)
            {
                ShowPopup("You need more coins", "Get more coins below.");
                ShowCoins();
            }
            else if (result == Store.BuyResult.FailedCantBuyApply)
            {
                ShowPopup("Already owned", "You have the airplanes of this pack already.");
            }
        });
    }

    private void ShowPopup(string title, string text)
    {
        InfoPopupScreen popup = GetComponentInParent<ScreenController>().GetScreen<InfoPopupScreen>();
        popup.Show();
        popup.Setup(title, text);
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
