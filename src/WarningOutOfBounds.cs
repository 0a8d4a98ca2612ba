using UnityEngine;

/// <summary>
/// Warns that the airplane left the mission area, with the seconds left to come back.
/// </summary>
public class WarningOutOfBounds : UIScreen
{
    [SerializeField] private UILabel _countDown;

    public void SetCountDownValue(int seconds)
    {
        _countDown.text = "Return to the mission area: " + seconds;
    }
}
