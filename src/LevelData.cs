using UnityEngine;

/// <summary>
/// One level; its progress is kept in the user's Levels.
/// </summary>
public class LevelData : ScriptableObject
{
    [SerializeField] private string _uniqueId;
    [SerializeField] private string _scene;

    public void Init(RegionData region, int number)
    {
        Region = region;
        Number = number;
    }

    public string UniqueId { get { return _uniqueId; } }

    public string Scene { get { return _scene; } }

    public int Number { get; private set; }

    public RegionData Region { get; private set; }

    public bool IsCompleted { get { return App.User.Levels[this].IsCompleted; } }

    public int NumberOfStars { get { return App.User.Levels[this].Stars; } }

    /// <summary>
    /// Records the stars earned this time (they stay earned) and wins the level with their count.
    /// </summary>
    public void Win(bool star1, bool star2, bool star3)
    {
        bool[] stars = { star1, star2, star3 };
        int count = 0;
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i])
            {
                App.User.EarnStar(this, i);
                count++;
            }
        }
        App.User.Levels[this].Win(count);
    }
}
