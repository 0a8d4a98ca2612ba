using System;

public class StoreBoxScreen : UIScreen
{
    public event Action EventBackPressed;
    public event Action EventBoughtPlanePack;

    public void ShowCoins()
    {
        throw new NotImplementedException();
    }

    public void ShowPackages()
    {
        throw new NotImplementedException();
    }
}
