/*
 * One row of an airplane list. Setup binds an AirplaneData, shows its name and recommended mark,
 * then calls Refresh to show the owned mark from the user's inventory. The list calls SetSelected
 * with its current choice to light this row's selected mark, and a click raises
 * EventAirplaneSelected with this row's airplane. Setup must run before any other call.
 */
using System;
using UnityEngine;

/// <summary>
/// An entry of the airplane list: name, recommended mark, owned mark and selection.
/// </summary>
public class AirplaneButton : MonoBehaviour
{
    [SerializeField] private UILabel _name;
    [SerializeField] private GameObject _recommended;
    [SerializeField] private GameObject _owned;
    [SerializeField] private GameObject _selected;

    private AirplaneData _airplane;

    public event Action<AirplaneData> EventAirplaneSelected;

    public void Setup(AirplaneData airplane, bool recommended)
    {
        _airplane = airplane;
        _name.text = airplane.Name;
        _recommended.SetActive(recommended);
        Refresh();
    }

    public void Refresh()
    {
        // An airplane counts as owned when its inventory amount is above zero. Setup runs this
        // once, so it must be called again whenever the amount may have changed.
        _owned.SetActive(App.User.Inventory[_airplane].Amount > 0);
    }

    public void SetSelected(AirplaneData selected)
    {
        _selected.SetActive(selected == _airplane);
    }

    public void OnClick()
    {
        if (EventAirplaneSelected != null)
        {
            EventAirplaneSelected(_airplane);
        }
    }
}
