using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A region of the map with its levels, what unlocks it and its free flight.
/// </summary>
public class RegionData : ScriptableObject
{
    [Serializable]
    public class FreeFlightData
    {
        [SerializeField] private MissionData _mission;
        [SerializeField] private int _starsNeeded;
        [SerializeField] private int _balloonReward;
        [SerializeField] private float _missionsRewardMultiplier = 1f;

        public MissionData Mission { get { return _mission; } }

        public int StarsNeeded { get { return _starsNeeded; } }

        public int BalloonReward { get { return _balloonReward; } }

        public float MissionsRewardMultiplier { get { return _missionsRewardMultiplier; } }
    }

    [SerializeField] private string _title;
    [SerializeField] private bool _hidden;
    [SerializeField] private int _starsNeeded;
    [SerializeField] private LevelData _levelRequiredToUnlock;
    [SerializeField] private List<LevelData> _levels;
    [SerializeField] private FreeFlightData _freeFlight;

    private User.LevelList _levelList;

    /// <summary>
    /// Numbers the region and its levels; the user's region list calls it in order.
    /// </summary>
    public void Init(int number)
    {
        Number = number;
        _levelList = new User.LevelList(_levels);
        for (int i = 0; i < _levels.Count; i++)
        {
            _levels[i].Init(this, i);
        }
        SelectedLevel = _levels[0];
    }

    public string Title { get { return _title; } }

    public int Number { get; private set; }

    public bool Hidden { get { return _hidden; } }

    /// <summary>
    /// A region that needs neither stars nor a level is open from the start.
    /// </summary>
    public bool IsUnlocked
    {
        get { return App.User.IsRegionUnlocked(this) || (_starsNeeded == 0 && _levelRequiredToUnlock == null); }
    }

    public int StarsNeeded { get { return _starsNeeded; } }

    public LevelData LevelRequiredToUnlock { get { return _levelRequiredToUnlock; } }

    public User.LevelList Levels { get { return _levelList; } }

    public FreeFlightData FreeFlight { get { return _freeFlight; } }

    public LevelData SelectedLevel { get; set; }

    public LevelData this[int index] { get { return _levels[index]; } }

    public void Unlock()
    {
        App.User.UnlockRegion(this);
    }
}
