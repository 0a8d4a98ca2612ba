using System;
using User;

public class App : Framework.Singleton<App>
{
    public static event Action<string, int> LevelLoaded;

    public static UserProfile User { get { throw new NotImplementedException(); } }

    public static Store Store { get { throw new NotImplementedException(); } }

    public static Offers Offers { get { throw new NotImplementedException(); } }

    public static RemoteConfig RemoteConfig { get { throw new NotImplementedException(); } }

    public static Quality Quality { get { throw new NotImplementedException(); } }

    public static ScreenOverlay ScreenOverlay { get { throw new NotImplementedException(); } }

    public static Ads Ads { get { throw new NotImplementedException(); } }

    public static Levels.Level LastPlayedLevel { get { throw new NotImplementedException(); } }

    public static RegionData InitialRegion { get { throw new NotImplementedException(); } }

    public static void SaveGame()
    {
        throw new NotImplementedException();
    }

    public static void PlayLevel(LevelData level)
    {
        throw new NotImplementedException();
    }

    public static void GotoModeSelect(RegionData initialRegion)
    {
        throw new NotImplementedException();
    }

    public static void GotoAirplaneSelect()
    {
        throw new NotImplementedException();
    }

    public static void GotoHome()
    {
        throw new NotImplementedException();
    }
}
