/*
 * Only forwards its two buttons as events. While enabled, it puts its own back handler on the top
 * bar so the bar's back button reaches it; with no subscriber, either press does nothing.
 */
using System;
using UnityEngine;

public class OptionsScreen : UIScreen
{
    public event Action EventBackPressed;
    public event Action EventRestorePurchasesPressed;

    private TopBarController _topBar;

    private void Awake()
    {
        // Found once; OnEnable and OnDisable rely on a TopBarController existing in the scene.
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

    public void BackPressed()
    {
        if (EventBackPressed != null)
        {
            EventBackPressed();
        }
    }

    public void RestorePurchasesPressed()
    {
        if (EventRestorePurchasesPressed != null)
        {
            EventRestorePurchasesPressed();
        }
    }
}
