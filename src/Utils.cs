using System;
using System.Collections;

public static class Utils
{
    public static IEnumerator WaitForSecondsNoTimeScale(float seconds)
    {
        throw new NotImplementedException();
    }
}
