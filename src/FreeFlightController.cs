using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs free flight: the mission spots, the one objective taken at a spot, the reward for the
/// time flown and the glider's new start.
/// </summary>
public class FreeFlightController : MonoBehaviour
{
    public event Action<FreeFlightObjective> EventObjectiveCompleted;
    public event Action<FreeFlightObjective> EventObjectiveStarted;
    public event Action<FreeFlightObjective> EventObjectiveTimeOut;
    public event Action<int, int> EventObjectiveProgress;
    public event Action<int> EventObjectiveProgressPrepare;
    public event Action<List<MissionSpot>> EventSpotsLoaded;

    [SerializeField] private Transform _overviewCameraPosition;
    [SerializeField] private AirplaneStartState _airplaneStart;
    [SerializeField] private float _rewardPerFlightSecond = 1f;

    private List<MissionSpot> _spots;
    private Airplane _airplane;
    private FreeFlightObjective _objective;
    private float _flightTime;

    public Transform OverviewCameraPosition { get { return _overviewCameraPosition; } }

    public AirplaneStartState AirplaneStart { get { return _airplaneStart; } }

    /// <summary>
    /// A random spot on a surface the selected plane lands on: water for a water plane, ground for
    /// the others, either for an amphibious one.
    /// </summary>
    public MissionSpot RandomMissionSpot
    {
        get
        {
            AirplaneData airplane = App.User.SelectedAirplane;
            List<MissionSpot> spots = _spots.FindAll(s => s.SpotType == MissionSpot.SpotPlaceType.Water ? airplane.LandOnWater : !airplane.IsWater);
            return spots[UnityEngine.Random.Range(0, spots.Count)];
        }
    }

    private void Awake()
    {
        _spots = new List<MissionSpot>(FindObjectsOfType<MissionSpot>());
    }

    public void Init(Airplane airplane)
    {
        _airplane = airplane;
        foreach (MissionSpot spot in _spots)
        {
            spot.Init(airplane);
        }
        if (EventSpotsLoaded != null)
        {
            EventSpotsLoaded(_spots);
        }
    }

    public bool IsObjectiveActive()
    {
        return _objective != null;
    }

    public FreeFlightObjective GetObjective()
    {
        return _objective;
    }

    /// <summary>
    /// Pays for the time flown since the last coin landing and adds that time to the user's total.
    /// </summary>
    public int GetRewardFlightTime()
    {
        int reward = (int)(_flightTime * _rewardPerFlightSecond);
        App.User.TotalFlightTime += _flightTime;
        _flightTime = 0f;
        return reward;
    }

    /// <summary>
    /// Stops the running objective, if any, and starts this one.
    /// </summary>
    public void StartObjective(FreeFlightObjective objective)
    {
        if (_objective != null)
        {
            End(_objective);
        }
        _objective = objective;
        objective.EventCompleted += ObjectiveCompleted;
        objective.EventTimeOut += ObjectiveTimeOut;
        objective.EventProgress += ObjectiveProgress;
        objective.EventProgressPrepare += ObjectiveProgressPrepare;
        objective.Start();
        if (EventObjectiveStarted != null)
        {
            EventObjectiveStarted(objective);
        }
    }

    /// <summary>
    /// Puts the glider back in the air where free flight starts it.
    /// </summary>
    public void ResetGlider()
    {
        _airplane.RestoreSnapshot(_airplaneStart.AirplaneSnapshot);
        _airplane.Aircraft.AircraftCamera.Reset();
    }

    private void End(FreeFlightObjective objective)
    {
        objective.Stop();
        objective.EventCompleted -= ObjectiveCompleted;
        objective.EventTimeOut -= ObjectiveTimeOut;
        objective.EventProgress -= ObjectiveProgress;
        objective.EventProgressPrepare -= ObjectiveProgressPrepare;
        _objective = null;
    }

    private void ObjectiveCompleted(FreeFlightObjective objective)
    {
        End(objective);
        if (EventObjectiveCompleted != null)
        {
            EventObjectiveCompleted(objective);
        }
    }

    private void ObjectiveTimeOut(FreeFlightObjective objective)
    {
        End(objective);
        if (EventObjectiveTimeOut != null)
        {
            EventObjectiveTimeOut(objective);
        }
    }

    private void ObjectiveProgress(int partial, int total)
    {
        if (EventObjectiveProgress != null)
        {
            EventObjectiveProgress(partial, total);
        }
    }

    private void ObjectiveProgressPrepare(int amount)
    {
        if (EventObjectiveProgressPrepare != null)
        {
            EventObjectiveProgressPrepare(amount);
        }
    }

    /// <summary>
    /// Counts the time in the air, and the running objective's time limit.
    /// </summary>
    private void Update()
    {
        if (_airplane == null)
        {
            return;
        }
        Airplane.State state = _airplane.GetCurrentState();
        if (state == Airplane.State.GainAltitude || state == Airplane.State.Flying)
        {
            _flightTime += GameTime.DeltaTime;
        }
        if (_objective != null)
        {
            _objective.UpdateTime(GameTime.DeltaTime);
        }
    }
}
