using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionController : MonoBehaviour
{
    public event Action EventMissionCompleted;
    public event Action<MissionObjective, MissionObjective> EventObjectiveCompleted;
    public event Action<MissionObjective> EventObjectiveStarted;
    public event Action<MissionObjective> EventObjectiveTimeOut;
    public event Action EventMissionTimeOut;
    public event Action<CollectableStar> EventStarCollected;
    public event Action<int> EventObjectiveFailRace;
    public event Action<int> EventChangedRacePosition;
    public event Action EventObjectiveFailWing;

    public bool IsRace { get { throw new NotImplementedException(); } }

    public bool IsWingWalking { get { throw new NotImplementedException(); } }

    public bool IsTimedMission { get { throw new NotImplementedException(); } }

    public float RemaningTime
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public float MaxWingAngle { get { throw new NotImplementedException(); } }

    public int RadarViewScale { get { throw new NotImplementedException(); } }

    public List<MissionObjective> Objectives { get { throw new NotImplementedException(); } }

    public Transform OverviewCameraPosition { get { throw new NotImplementedException(); } }

    public Transform AirplaneSpawnPoint { get { throw new NotImplementedException(); } }

    public AirplaneStartState AirplaneStart { get { throw new NotImplementedException(); } }

    public Transform EndCutseneCameraPosition { get { throw new NotImplementedException(); } }

    public Transform EndCutseneStartPosition { get { throw new NotImplementedException(); } }

    public Transform EndCutseneEndPosition { get { throw new NotImplementedException(); } }

    public void Init(Airplane airplane)
    {
        throw new NotImplementedException();
    }

    public void StartMission()
    {
        throw new NotImplementedException();
    }

    public MissionObjective GetFirstObjective()
    {
        throw new NotImplementedException();
    }

    public MissionObjective GetLastObjective()
    {
        throw new NotImplementedException();
    }
}
