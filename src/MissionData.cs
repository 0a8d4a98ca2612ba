/*
 * Holds one mission's inspector-set texts, airplane rules and reward amounts, and works out
 * payouts by asking App.User, for each star index from 0 to 2, whether that star is already
 * earned. RemaningReward only sums, while ApplyRewardForStar adds coins. Neither one records a
 * star as earned, so the caller decides when a star counts and must keep it from being paid twice.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mission level: its texts, the airplanes it takes and its rewards.
/// </summary>
public class MissionData : LevelData
{
    [SerializeField] private string _name;
    [SerializeField] private string _summary;
    [SerializeField] private string _location;
    [SerializeField] private Texture _image;
    [SerializeField] private List<AirplaneData> _missionAirplanes;
    [SerializeField] private bool _airplanesRequired;
    [SerializeField] private bool _supportsGlider;
    [SerializeField] private bool _supportsSeaAirplanes;
    [SerializeField] private bool _supportsAmphibiusAirplanes;
    [SerializeField] private int _fixedReward;
    /// <summary>
    /// The three Star*Reward properties read indices 0, 1 and 2 directly, so a serialized array
    /// shorter than three makes those getters throw.
    /// </summary>
    [SerializeField] private int[] _starRewards = new int[3];

    public string Name { get { return _name; } }

    public string Summary { get { return _summary; } }

    public string Location { get { return _location; } }

    public Texture Image { get { return _image; } }

    public List<AirplaneData> MissionAirplanes { get { return _missionAirplanes; } }

    public bool AirplanesRequired { get { return _airplanesRequired; } }

    public bool SupportsGlider { get { return _supportsGlider; } }

    public bool SupportsSeaAirplanes { get { return _supportsSeaAirplanes; } }

    public bool SupportsAmphibiusAirplanes { get { return _supportsAmphibiusAirplanes; } }

    public bool Star1IsCompleted { get { return App.User.IsStarEarned(this, 0); } }

    public bool Star2IsCompleted { get { return App.User.IsStarEarned(this, 1); } }

    public bool Star3IsCompleted { get { return App.User.IsStarEarned(this, 2); } }

    public int Star1Reward { get { return _starRewards[0]; } }

    public int Star2Reward { get { return _starRewards[1]; } }

    public int Star3Reward { get { return _starRewards[2]; } }

    public int FixedReward { get { return _fixedReward; } }

    /// <summary>
    /// What a win can still pay: the fixed reward plus the stars not earned yet.
    /// </summary>
    public int RemaningReward
    {
        get
        {
            int reward = _fixedReward;
            // Example: a fixed reward of 100 and star rewards of 50, 100 and 200, with only star 0
            // earned, gives 100 + 100 + 200 = 400; once every star is earned only the fixed 100
            // remains.
            for (int i = 0; i < _starRewards.Length; i++)
            {
                if (!App.User.IsStarEarned(this, i))
                {
                    reward += _starRewards[i];
                }
            }
            return reward;
        }
    }

    /// <summary>
    /// Credits the star's reward to the user and returns it.
    /// </summary>
    public int ApplyRewardForStar(int starIndex)
    {
        // The index is read before the new total is stored, so an index outside the array throws
        // without changing the coins.
        App.User.SoftCurrency += _starRewards[starIndex];
        return _starRewards[starIndex];
    }
}
