using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionData : LevelData
{
    public string Name { get { throw new NotImplementedException(); } }

    public string Summary { get { throw new NotImplementedException(); } }

    public string Location { get { throw new NotImplementedException(); } }

    public Texture Image { get { throw new NotImplementedException(); } }

    public List<AirplaneData> MissionAirplanes { get { throw new NotImplementedException(); } }

    public bool AirplanesRequired { get { throw new NotImplementedException(); } }

    public bool SupportsGlider { get { throw new NotImplementedException(); } }

    public bool SupportsSeaAirplanes { get { throw new NotImplementedException(); } }

    public bool SupportsAmphibiusAirplanes { get { throw new NotImplementedException(); } }

    public bool Star1IsCompleted { get { throw new NotImplementedException(); } }

    public bool Star2IsCompleted { get { throw new NotImplementedException(); } }

    public bool Star3IsCompleted { get { throw new NotImplementedException(); } }

    public int Star1Reward { get { throw new NotImplementedException(); } }

    public int Star2Reward { get { throw new NotImplementedException(); } }

    public int Star3Reward { get { throw new NotImplementedException(); } }

    public int FixedReward { get { throw new NotImplementedException(); } }

    public int RemaningReward { get { throw new NotImplementedException(); } }

    public int ApplyRewardForStar(int starIndex)
    {
        throw new NotImplementedException();
    }
}
