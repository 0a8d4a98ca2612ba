using System;
using UnityEngine;

public class RegionData : ScriptableObject
{
    public class FreeFlightData
    {
        public MissionData Mission { get { throw new NotImplementedException(); } }

        public int StarsNeeded { get { throw new NotImplementedException(); } }

        public int BalloonReward { get { throw new NotImplementedException(); } }

        public float MissionsRewardMultiplier { get { throw new NotImplementedException(); } }
    }

    public string Title { get { throw new NotImplementedException(); } }

    public int Number { get { throw new NotImplementedException(); } }

    public bool Hidden { get { throw new NotImplementedException(); } }

    public bool IsUnlocked { get { throw new NotImplementedException(); } }

    public int StarsNeeded { get { throw new NotImplementedException(); } }

    public LevelData LevelRequiredToUnlock { get { throw new NotImplementedException(); } }

    public User.LevelList Levels { get { throw new NotImplementedException(); } }

    public FreeFlightData FreeFlight { get { throw new NotImplementedException(); } }

    public LevelData SelectedLevel
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public LevelData this[int index] { get { throw new NotImplementedException(); } }

    public void Unlock()
    {
        throw new NotImplementedException();
    }
}
