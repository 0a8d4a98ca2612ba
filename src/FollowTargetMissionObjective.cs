using System;
using UnityEngine;

public class FollowTargetMissionObjective : MissionObjective
{
    public Transform Target { get { throw new NotImplementedException(); } }

    public float MinDistance { get { throw new NotImplementedException(); } }

    public float MaxDistance { get { throw new NotImplementedException(); } }

    public float ToleranceNear { get { throw new NotImplementedException(); } }

    public float ToleranceFar { get { throw new NotImplementedException(); } }
}
