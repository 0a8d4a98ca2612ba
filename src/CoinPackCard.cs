/*
 * Shows one coin pack (coin amount, thumbnail, name and real-money price) and buys it through the
 * store, raising EventBoughtItem on success.
 */
using System;
using UnityEngine;

class CoinPackCard : MonoBehaviour {
    [SerializeField]
    private CoinsPackData _coinPacks;
    [SerializeField]
    private UILabel _realPrices;
    [SerializeField]
    private UILabel _gameCoins;
    [SerializeField]
    private UITexture _textures;
    [SerializeField]
    private UILabel _packName;

	public Action EventBoughtItem;

	void Start() {
		// The pack's store item must be a SoftCurrencyStoreItem, or this cast throws.
		_gameCoins.text = String.Format("{0:N0}", ((SoftCurrencyStoreItem)_coinPacks.StoreItem).Amount);
		_textures.mainTexture = _coinPacks.Thumbnail2D;
		_packName.text = _coinPacks.Name;
		var productInfo = App.Store.ProductInfo( _coinPacks.StoreItem );
		if( productInfo != null ) {
			_realPrices.text = ( productInfo.CurrencyCode + " " + productInfo.Price );
		}
		else {
			_realPrices.text = ( "$" );
		}
	}

    public void Buy() {
        App.Store.Buy(_coinPacks.StoreItem, (result) => {
            // The callback may arrive after the card is destroyed; Unity's null comparison catches
            // that and skips the rest.
            if(this == null) {
                return;
            }

            if(result == Store.BuyResult.Succeeded) {
                if(EventBoughtItem != null) {
                    EventBoughtItem();
                }
                Analytics.CurrencyVariation("IAP", _coinPacks.StoreItem, ((SoftCurrencyStoreItem)_coinPacks.StoreItem).Amount);
            }
        });
    }
}
