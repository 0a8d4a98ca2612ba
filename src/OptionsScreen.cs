using System;

public class OptionsScreen : UIScreen
{
    public event Action EventBackPressed;
    public event Action EventRestorePurchasesPressed;
}
