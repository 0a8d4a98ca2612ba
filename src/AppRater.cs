using UnityEngine;

/// <summary>
/// Asks once for a rating, when the player has gone past the first region's first levels.
/// </summary>
public static class AppRater
{
    private const string AskedKey = "AppRaterAsked";
    private const int MinLevel = 3;
    private const int MinStars = 6;

    /// <summary>
    /// Level is 10 * region + level. Returns true when it showed the prompt.
    /// </summary>
    public static bool AskForRating(int level, int stars)
    {
        if (PlayerPrefs.GetInt(AskedKey, 0) == 1 || level < MinLevel || stars < MinStars)
        {
            return false;
        }
        PlayerPrefs.SetInt(AskedKey, 1);
        PlayerPrefs.Save();
        InfoPopupScreen popup = Object.FindObjectOfType<ScreenController>().GetScreen<InfoPopupScreen>();
        popup.Show();
        popup.Setup("Rate us", "Enjoying your flights? Please rate the game.", InfoPopupScreen.PopupButtonNo, "Rate");
        popup.EventButtonPressed += Rate;
        popup.EventCancelPressed += Forget;
        return true;
    }

    private static void Rate()
    {
        Forget();
        Application.OpenURL("market://details");
    }

    private static void Forget()
    {
        InfoPopupScreen popup = Object.FindObjectOfType<ScreenController>().GetScreen<InfoPopupScreen>();
        popup.EventButtonPressed -= Rate;
        popup.EventCancelPressed -= Forget;
    }
}
