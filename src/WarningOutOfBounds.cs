using System;

public class WarningOutOfBounds : UIScreen
{
    public void SetCountDownValue(int seconds)
    {
        throw new NotImplementedException();
    }
}
