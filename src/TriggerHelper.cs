using System;

/// <summary>
/// Fires its result once, the first time its polled condition holds.
/// </summary>
public class TriggerHelper
{
    public Action ResultEvent;

    public bool Activated { get; private set; }

    public void CheckCondition(bool condition)
    {
        if (condition && !Activated)
        {
            Activated = true;
            if (ResultEvent != null)
            {
                ResultEvent();
            }
        }
    }
}
