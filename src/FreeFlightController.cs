using System;
using System.Collections.Generic;
using UnityEngine;

public class FreeFlightController : MonoBehaviour
{
    public event Action<FreeFlightObjective> EventObjectiveCompleted;
    public event Action<FreeFlightObjective> EventObjectiveStarted;
    public event Action<FreeFlightObjective> EventObjectiveTimeOut;
    public event Action<int, int> EventObjectiveProgress;
    public event Action<int> EventObjectiveProgressPrepare;
    public event Action<List<MissionSpot>> EventSpotsLoaded;

    public Transform OverviewCameraPosition { get { throw new NotImplementedException(); } }

    public MissionSpot RandomMissionSpot { get { throw new NotImplementedException(); } }

    public AirplaneStartState AirplaneStart { get { throw new NotImplementedException(); } }

    public void Init(Airplane airplane)
    {
        throw new NotImplementedException();
    }

    public bool IsObjectiveActive()
    {
        throw new NotImplementedException();
    }

    public int GetRewardFlightTime()
    {
        throw new NotImplementedException();
    }

    public void StartObjective(FreeFlightObjective objective)
    {
        throw new NotImplementedException();
    }

    public FreeFlightObjective GetObjective()
    {
        throw new NotImplementedException();
    }

    public void ResetGlider()
    {
        throw new NotImplementedException();
    }
}
