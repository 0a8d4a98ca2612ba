using System;

public class DropMissionObjective : MissionObjective
{
    public int NumberOfObjects { get { throw new NotImplementedException(); } }

    public float DropsInterval { get { throw new NotImplementedException(); } }
}
