/*
 * Keeps a stack of back callbacks, with the newest handling the back button, plus one special-pack
 * callback. A screen that registers on enable and unregisters on disable therefore gets back
 * presses while it is the latest enabled one. The coin label is refreshed every frame from
 * App.User.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bar over the menus: coins, the more-coins button, back, and the special pack countdown.
/// Back goes to the screen that registered last.
/// </summary>
public class TopBarController : MonoBehaviour
{
    [SerializeField] private UILabel _coinsLabel;
    [SerializeField] private GameObject _specialPack;
    [SerializeField] private UILabel _specialPackTime;

    private readonly List<Action> _back = new List<Action>();
    private Action _specialPackCallback;

    public event Action EventMoreCoinsPressed;

    public void RegisterBack(Action callback)
    {
        _back.Add(callback);
    }

    public void UnregisterBack(Action callback)
    {
        // List.Remove takes out the first equal delegate, and delegates for the same method on the
        // same object compare equal, so a screen can unregister with the method it registered.
        _back.Remove(callback);
    }

    public bool IsBackRegistered()
    {
        return _back.Count > 0;
    }

    public void BackPressed()
    {
        if (_back.Count > 0)
        {
            _back[_back.Count - 1]();
        }
    }

    public void MoreCoinsPressed()
    {
        if (EventMoreCoinsPressed != null)
        {
            EventMoreCoinsPressed();
        }
    }

    public void RegisterSpecialPack(Action callback)
    {
        _specialPackCallback = callback;
    }

    public void UnregisterSpecialPack(Action callback)
    {
        // Only the holder of the current callback can clear it, which also hides the button; a
        // later registration replaces the old one silently.
        if (_specialPackCallback == callback)
        {
            _specialPackCallback = null;
            _specialPack.SetActive(false);
        }
    }

    public void ShowSpecialPack(bool show)
    {
        _specialPack.SetActive(show);
    }

    public void SetSpecialPackRemaningTime(TimeSpan remaining)
    {
        // Hours are total hours, not wrapped at a day: 1 day, 2 h, 3 min and 4 s shows as
        // "26:03:04".
        _specialPackTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)remaining.TotalHours, remaining.Minutes, remaining.Seconds);
    }

    public void SpecialPackPressed()
    {
        if (_specialPackCallback != null)
        {
            _specialPackCallback();
        }
    }

    private void Update()
    {
        _coinsLabel.text = string.Format("{0:N0}", App.User.SoftCurrency);
    }
}
