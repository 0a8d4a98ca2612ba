/*
 * A landing spot that randomly picks a mission type suited to the selected airplane, shows it
 * through its icon and radar entry, and builds three objectives of that type. The objectives come
 * from creator components on its parent. Init stores the airplane and starts a timer. While no
 * objective is running, the type is rerolled after each interval, but only when the spot lies
 * behind the airplane. Trigger callbacks report a landing once per visit, and a departure when the
 * airplane body leaves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionSpot : MonoBehaviour
{
    public enum SpotPlaceType
    {
        Ground, Water
    }

    public enum MissionType
    {
        None, Passenger, Rescue, Drop, Coin, PassengerWater
    }

    [SerializeField]
    private MissionSpotIcon _icon;

    [SerializeField]
    private SpotPlaceType _spotType;

    [SerializeField]
    private string _spotName;

    [SerializeField]
    private Transform _airplaneSpawnPoint;

    public Transform AirplaneSpawnPoint
    {
        get { return _airplaneSpawnPoint; }
    }

    /// <summary>
    /// Init draws the reroll interval once, between these two bounds (60 to 180 seconds by
    /// default).
    /// </summary>
    [SerializeField]
    private float _timeSecondsToChangeTypeMin = 60;

    [SerializeField]
    private float _timeSecondsToChangeTypeMax = 180;

    public Action<MissionSpot> LandedSpotEvent;
    public Action<MissionSpot> LeaveSpotEvent;

    public string SpotName
    {
        get { return _spotName; }
    }

    [SerializeField]
    private float _maxWingSpan = 10000;

    private readonly string AirplanecolliderTag = "AirplaneBody";
    /// <summary>
    /// Set while an objective uses this spot; it freezes the reroll timer.
    /// </summary>
    private bool _obectiveStarted;
    /// <summary>
    /// True from the first frame the airplane reports Landed inside the trigger until it leaves.
    /// This makes each landing raise LandedSpotEvent only once.
    /// </summary>
    private bool _landed;

    private Airplane _airplane;
    private MissionType _currentType;
    private float _elapsedTime;
    private float _timeSecondsToChangeType;

    // Objectives
    private PassengersObjectiveCreator _passengersObjectiveCreator;
    private RescueObjectiveCreator _rescueObjectiveCreator;
    private DropObjectiveCreator _dropObjectiveCreator;
    private VisibleOnRadar _visibleOnRadar;

    public VisibleOnRadar VisibleOnRadar
    {
        get { return _visibleOnRadar; }
    }

    public float MaxWingSpan
    {
        get { return _maxWingSpan; }
    }

    public SpotPlaceType SpotType
    {
        get { return _spotType; }
    }

    public MissionType CurrentType
    {
        get { return _currentType; }
    }
    
    private void Awake()
    {
        // The creators are looked up on the parent, so the parent must carry the matching creator
        // before GetObjectives builds that type.
        _passengersObjectiveCreator = transform.parent.GetComponent<PassengersObjectiveCreator>();
        _rescueObjectiveCreator = transform.parent.GetComponent<RescueObjectiveCreator>();
        _dropObjectiveCreator = transform.parent.GetComponent<DropObjectiveCreator>();
        _visibleOnRadar = GetComponent<VisibleOnRadar>();
    }

    /// <summary>
    /// Each mission type yields three objectives. None and Coin fall through the switch and return
    /// an empty list.
    /// </summary>
    public List<FreeFlightObjective> GetObjectives()
    {
        var result = new List<FreeFlightObjective>();
        switch (_currentType)
        {
            case MissionType.Passenger:
                // The three passenger ranges grow, so the larger ones pass
                // PassengersObjective.IsAirplaneAble only for airplanes with enough capacity.
                result.Add(_passengersObjectiveCreator.Create(this, 3, 6));
                result.Add(_passengersObjectiveCreator.Create(this, 10, 20));
                result.Add(_passengersObjectiveCreator.Create(this, 100, 300));
                break;
            case MissionType.PassengerWater:
                result.Add(_passengersObjectiveCreator.Create(this, 3, 6));
                result.Add(_passengersObjectiveCreator.Create(this, 10, 20));
                result.Add(_passengersObjectiveCreator.Create(this, 40, 50));
                break;
            case MissionType.Rescue:
                result.Add(_rescueObjectiveCreator.Create(this));
                result.Add(_rescueObjectiveCreator.Create(this));
                result.Add(_rescueObjectiveCreator.Create(this));
                break;
            case MissionType.Drop:
                result.Add(_dropObjectiveCreator.Create(this));
                result.Add(_dropObjectiveCreator.Create(this));
                result.Add(_dropObjectiveCreator.Create(this));
                break;
        }
        return result;
    }

    public void Init(Airplane airplane)
    {
        _airplane = airplane;
        _elapsedTime = 0;
        // The float overload of Random.Range includes both bounds, so the interval can equal the
        // min or the max.
        _timeSecondsToChangeType = UnityEngine.Random.Range(_timeSecondsToChangeTypeMin, _timeSecondsToChangeTypeMax);
        RandomMissionType();
    }

    public void ObjectiveStarted()
    {
        _obectiveStarted = true;
        // Hides the icon but keeps _currentType and the radar state unchanged.
        _icon.SetMissionType(MissionType.None);
    }

    public void ObjectiveStopped()
    {
        // Resetting the timer makes the next reroll wait a full interval after the objective ends.
        _elapsedTime = 0;
        _obectiveStarted = false;
    }

    public void ClearMission()
    {
        SetMissionType(MissionType.None);
    }

    void RandomMissionType()
    {
        var opciones = new List<MissionType>();
        // The order of checks matters. Spot and airplane mismatches are caught first and allow
        // only None. Gliders are checked before water and amphibious airplanes. For example, an
        // amphibious airplane at a ground spot reaches the amphibious branch: None, Rescue, Drop,
        // PassengerWater.
        if (SpotType == SpotPlaceType.Water && !App.User.SelectedAirplane.LandOnWater)
        {
            opciones.AddRange(new[] { MissionType.None });
        }
        else if (SpotType == SpotPlaceType.Ground && App.User.SelectedAirplane.IsWater)
        {
            opciones.AddRange(new[] { MissionType.None });
        }
        else if (App.User.SelectedAirplane.IsGlider)
        {
            opciones.AddRange(new[] { MissionType.None, MissionType.Coin });
        }
        else if (App.User.SelectedAirplane.IsWater)
        {
            opciones.AddRange(new[] { MissionType.None, MissionType.Rescue, MissionType.Drop, MissionType.Coin, MissionType.PassengerWater });
        }
        else if (App.User.SelectedAirplane.IsAmphibius)
        {
            opciones.AddRange(new[] { MissionType.None, MissionType.Rescue, MissionType.Drop, MissionType.PassengerWater });
        }
        else
        {
            opciones.AddRange(new[] { MissionType.None, MissionType.Passenger, MissionType.Rescue, MissionType.Drop });
        }
        // The integer Random.Range excludes its upper bound, so each listed option is equally
        // likely. With four options, each has a 1 in 4 chance.
        SetMissionType(opciones[UnityEngine.Random.Range(0, opciones.Count)]);
    }

    void SetMissionType(MissionType type)
    {
        _currentType = type;
        _icon.SetMissionType(type);
        switch (type)
        {
            case MissionType.Passenger:
                // Both passenger types share the Passengers radar state. None and any unlisted
                // value show Completed.
                VisibleOnRadar.State = MissionRadar.ItemState.Passengers;
                break;
            case MissionType.PassengerWater:
                VisibleOnRadar.State = MissionRadar.ItemState.Passengers;
                break;
            case MissionType.Rescue:
                VisibleOnRadar.State = MissionRadar.ItemState.Rescue;
                break;
            case MissionType.Drop:
                VisibleOnRadar.State = MissionRadar.ItemState.Drop;
                break;
            case MissionType.Coin:
                VisibleOnRadar.State = MissionRadar.ItemState.Coin;
                break;
            default:
                VisibleOnRadar.State = MissionRadar.ItemState.Completed;
                break;
        }
    }

    void ChangeMissionTypeInvisible()
    {
        // A dot product of zero or less means the spot is level with or behind the airplane
        // relative to its forward direction. A spot ahead, or one where the airplane has landed,
        // keeps its type.
        if (_airplane != null && !_landed && Vector3.Dot(_airplane.transform.forward, transform.position - _airplane.Position) <= 0)
        {
            RandomMissionType();
        }
    }

    private void Update()
    {
        if (_obectiveStarted)
        {
            return;
        }
        // GameTime.DeltaTime reads zero while paused, so the timer stops during a pause.
        _elapsedTime += GameTime.DeltaTime;
        if (_elapsedTime > _timeSecondsToChangeType)
        {
            // The timer resets even when the reroll is skipped, so a spot ahead of the airplane
            // waits another full interval.
            _elapsedTime = 0;
            ChangeMissionTypeInvisible();
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.tag != AirplanecolliderTag)
        {
            return;
        }
        if (_landed)
        {
            _landed = false;
            if (LeaveSpotEvent != null)
            {
                LeaveSpotEvent(this);
            }
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.tag != AirplanecolliderTag)
        {
            return;
        }
        // Landings are ignored until Init has set _airplane.
        if (!_landed && _airplane != null && _airplane.GetCurrentState() == Airplane.State.Landed)
        {
            _landed = true;
            if (LandedSpotEvent != null)
            {
                LandedSpotEvent(this);
            }
        }
    }
}
