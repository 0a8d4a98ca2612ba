/*
 * Fills a card for one airplane with its name, thumbnail and a recommended badge, then shows one
 * action button based on the user's inventory and store data. An owned airplane shows the fly
 * button. An unowned one shows a real-money price when its store item has an IAP id, or a
 * soft-currency price otherwise, plus an offer badge when a matching offer exists. The card's
 * button reports the airplane stored by Setup through EventAirplaneSelected.
 */
using UnityEngine;

// Individual airplane cards
public class MissionBriefingAirplaneCard : MonoBehaviour 
{
	[SerializeField] UILabel _titleLabel;
	[SerializeField] UITexture _texture;
	[SerializeField] GameObject _recomendedGroup;
	[SerializeField] GameObject _flyButton;
	[SerializeField] GameObject _buySoftButton;
	[SerializeField] GameObject _buyIapButton;
	[SerializeField] UILabel _priceSoftLabel;
	[SerializeField] UILabel _priceIapLabel;
	[SerializeField] GameObject _offer;
	[SerializeField] UILabel _offerPercentage;
	
	public System.Action<AirplaneData> EventAirplaneSelected;
	
	AirplaneData _airplane;

	public void Setup (AirplaneData airplane, AirplaneData recomendedAirplane) 
	{	
		_airplane = airplane;
		bool recomended = airplane == recomendedAirplane;
		
		_titleLabel.text = airplane.Name;

		_recomendedGroup.SetActive (recomended);

		_texture.mainTexture = airplane.Thumbnail2D;
		
		// An amount above zero counts as owned; zero or less goes to the purchase branch.
		if(App.User.Inventory[airplane].Amount > 0)
		{
			_offer.SetActive(false);
			_flyButton.SetActive(true);
			_buySoftButton.SetActive(false);
			_buyIapButton.SetActive(false);
		}
		else
		{
			// Buy with real money
			if(airplane.StoreItem.IapId != null){
				_flyButton.SetActive(false);
				_buySoftButton.SetActive(false);
				_buyIapButton.SetActive(true);

				Iap.ProductInfo productInfo = App.Store.ProductInfo(airplane.StoreItem, 1);

				if(productInfo != null)
				{
					_priceIapLabel.text = productInfo.CurrencyCode + " " + productInfo.Price;
				}else{
					// In app products might load after the store, so it might not exists yet,
					// in this case we should use a placeholder and update it when the product loads.
					_priceIapLabel.text = "$";
				}			
			} else {
				
				// Buy with in game money
				_flyButton.SetActive(false);
				_buySoftButton.SetActive(true);
				_buyIapButton.SetActive(false);
				_priceSoftLabel.text = airplane.StoreItem.SoftCurrencyCost.ToString();
			} 
		
			// The offer is matched by UniqueId and looked up only for unowned airplanes; the owned
			// branch hides the badge itself.
			var offer = App.Offers.OffersList.Find(x => x.Item.UniqueId == _airplane.UniqueId);
		
			if(offer)
			{
				_offer.SetActive(true);
				// The discount is a fraction truncated to a whole percent, e.g. 0.255 gives 25%.
				_offerPercentage.text = ((int)(offer.SoftCurrencyDiscount * 100)).ToString() + "%";
			}
			else
			{
				_offer.SetActive(false);
			}
		}
	}
	

	
	/// <summary>
	/// Sends the airplane from the last Setup; before any Setup this is null.
	/// </summary>
	public void OnButtonPress()
	{
		if(EventAirplaneSelected != null)
			EventAirplaneSelected(_airplane);
	}
}
