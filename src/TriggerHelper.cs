using System;

public class TriggerHelper
{
    public Action ResultEvent;

    public bool Activated { get { throw new NotImplementedException(); } }

    public void CheckCondition(bool condition)
    {
        throw new NotImplementedException();
    }
}
