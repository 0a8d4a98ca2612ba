using System;
using UnityEngine;

/// <summary>
/// On the fail screen: offers the mission's first airplane that the player does not own.
/// </summary>
public class AirplaneOffer : MonoBehaviour
{
    [SerializeField] private MissionBriefingAirplaneCard _card;

    public event Action EventBought;

    private void Awake()
    {
        _card.EventAirplaneSelected += Buy;
    }

    /// <summary>
    /// Shows nothing when the player owns every airplane of the mission.
    /// </summary>
    public void ShowOffer()
    {
        MissionData mission = (MissionData)App.User.Regions.SelectedLevel;
        AirplaneData offer = null;
        foreach (AirplaneData airplane in mission.MissionAirplanes)
        {
            if (offer == null && App.User.Inventory[airplane].Amount == 0)
            {
                offer = airplane;
            }
        }
        gameObject.SetActive(offer != null);
        if (offer != null)
        {
            _card.Setup(offer, mission.MissionAirplanes[0]);
        }
    }

    /// <summary>
    /// A bought airplane is selected for the restart.
    /// </summary>
    private void Buy(AirplaneData airplane)
    {
        App.Store.Buy(airplane.StoreItem, result =>
        {
            if (this == null || result != Store.BuyResult.Succeeded)
            {
                return;
            }
            App.User.SelectedAirplane = airplane;
            App.SaveGame();
            if (EventBought != null)
            {
                EventBought();
            }
        });
    }
}
