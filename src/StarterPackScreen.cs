using System;

public class StarterPackScreen : UIScreen
{
    public event Action EventBoughtPack;
}
