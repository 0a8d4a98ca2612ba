using System;

public static class AppRater
{
    public static bool AskForRating(int level, int stars)
    {
        throw new NotImplementedException();
    }
}
