/*
 * Shows a store item's price on a button. IAP items get the real-money look with the store's
 * localized price. Coin items get the coin look, plus a discount badge when they appear in the
 * current offers list. Presses are forwarded through EventButtonPressed.
 */
using System;
using UnityEngine;

public class BuyButton : MonoBehaviour {
    [SerializeField] private UILabel _price;
    [SerializeField] private UILabel _priceIap;
    [SerializeField] private GameObject _iapBG;
    [SerializeField] private GameObject _softBG;
    [SerializeField] private GameObject _Offer;
    [SerializeField] private UILabel _percentage;
    [SerializeField] private UILabel _originalPrice;

    public Action EventButtonPressed;

    public void Setup(StoreItem storeItem) {
        if(storeItem.IapId != null) {
            _iapBG.SetActive(true);
            _softBG.SetActive(false);
            _Offer.SetActive(false);
            var productInfo = App.Store.ProductInfo(storeItem);
            if(productInfo != null) {
                _priceIap.text = (productInfo.CurrencyCode + " " + productInfo.Price);
            }
            else {
                // Without product info from the store, only a bare currency sign is shown.
                _priceIap.text = ("$");
            }
        }
        else {
            _iapBG.SetActive(false);
            _softBG.SetActive(true);
            _Offer.SetActive(false);

            // The offer is matched by the item's UniqueId.
            var item = App.Offers.OffersList.Find(x => x.Item.UniqueId == storeItem.Item.UniqueId);

            if(item) {
                _Offer.SetActive(true);
                _price.text = String.Format("{0:N0}", storeItem.SoftCurrencyCost);

                // The discount is a fraction: 0.25 shows "25%", and the int cast truncates, so
                // 0.257 also shows 25%.
                _percentage.text = ((int)(item.SoftCurrencyDiscount * 100f)).ToString() + "%";
                _originalPrice.text = String.Format("{0:N0}", item.OriginalPrice);
            }
            else {
                _price.text = String.Format("{0:N0}", storeItem.SoftCurrencyCost);
            }
        }
    }

    public void ButtonPress() {
        if(EventButtonPressed != null) {
            EventButtonPressed();
        }
    }
}
