/*
 * Picks an offer with FindOffer, shows it on the card when enabled, and buys it when the card
 * reports a selection. FindOffer must return true before the screen is enabled, because OnEnable
 * reads the chosen offer and casts its item to AirplaneData.
 */
using UnityEngine;

/// <summary>
/// Shows the first offer on an airplane that the player can still buy, as an airplane card with
/// its discount and the price before it.
/// </summary>
public class OneTimeOfferScreen : UIScreen
{
    [SerializeField] private MissionBriefingAirplaneCard _card;
    [SerializeField] private UILabel _originalPrice;

    private OfferData _offer;

    private void Awake()
    {
        _card.EventAirplaneSelected += Buy;
    }

    private void OnEnable()
    {
        _card.Setup((AirplaneData)_offer.Item, null);
        _originalPrice.text = string.Format("{0:N0}", _offer.OriginalPrice);
    }

    public bool FindOffer()
    {
        foreach (OfferData offer in App.Offers.OffersList)
        {
            AirplaneData airplane = offer.Item as AirplaneData;
            // The first offer whose item is an airplane the inventory still accepts wins, so list
            // order decides among several.
            if (airplane != null && App.User.Inventory.CanAdd(airplane))
            {
                _offer = offer;
                return true;
            }
        }
        return false;
    }

    public void Close()
    {
        GetComponentInParent<ScreenController>().Back();
    }

    private void Buy(AirplaneData airplane)
    {
        App.Store.Buy(airplane.StoreItem, result =>
        {
            // Unity's overloaded equality makes this true once the screen has been destroyed while
            // the purchase was pending, so the callback stops before touching it.
            if (this == null)
            {
                return;
            }
            if (result == Store.BuyResult.Succeeded)
            {
                Close();
            }
            else if (result == Store.BuyResult.FailedNotEnoughCurrency)
            {
                // A lack of coins opens the store box on its coin packs; any other failure leaves
                // the offer shown.
                GetComponentInParent<ScreenController>().ShowScreen<StoreBoxScreen>().ShowCoins();
            }
        });
    }
}
