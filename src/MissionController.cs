/*
 * Holds a mission's layout and steps the airplane through its child objectives one at a time. Init
 * must run first: it builds the sorted objective list, gives each objective this controller and
 * the airplane, and listens to every collectable star. StartMission fills the timer, releases any
 * racers and activates the first objective. Each objective then reports back through
 * ObjectiveCompleted or ObjectiveTimedOut, which starts the next one or ends the mission. Between
 * these calls, Update runs the timer, the race position and the wing check. Every outcome reaches
 * the rest of the game only through the events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a mission's objectives in order, with the mission's timer, and says what happens.
/// </summary>
public class MissionController : MonoBehaviour
{
    [SerializeField] private Transform _overviewCameraPosition;
    [SerializeField] private Transform _airplaneSpawnPoint;
    [SerializeField] private AirplaneStartState _airplaneStart;
    [SerializeField] private Transform _endCutseneCameraPosition;
    [SerializeField] private Transform _endCutseneStartPosition;
    [SerializeField] private Transform _endCutseneEndPosition;
    [SerializeField] private bool _isTimedMission;
    /// <summary>
    /// Copied into RemaningTime when the mission starts and counted down by GameTime.DeltaTime,
    /// only when _isTimedMission is set.
    /// </summary>
    [SerializeField] private float _missionTime;
    [SerializeField] private int _radarViewScale = 1;
    [SerializeField] private bool _isRace;
    [SerializeField] private bool _isWingWalking;
    [SerializeField] private float _maxWingAngle = 45f;

    private Airplane _airplane;
    private List<MissionObjective> _objectives;
    /// <summary>
    /// -1 while no objective is under way: before StartMission and after the last objective
    /// completes. Update does nothing while it is -1.
    /// </summary>
    private int _current = -1;
    /// <summary>
    /// Empty unless the mission is a race, so RacePosition then counts no racers.
    /// </summary>
    private FollowTrackAI[] _racers;
    /// <summary>
    /// The last position announced. It starts at 0, so the first race frame always raises
    /// EventChangedRacePosition.
    /// </summary>
    private int _racePosition;
    /// <summary>
    /// Whether the roll was past the limit on the last frame, so a wing failure fires once per
    /// crossing rather than every frame.
    /// </summary>
    private bool _wingOver;

    public event Action EventMissionCompleted;
    public event Action<MissionObjective, MissionObjective> EventObjectiveCompleted;
    public event Action<MissionObjective> EventObjectiveStarted;
    public event Action<MissionObjective> EventObjectiveTimeOut;
    public event Action EventMissionTimeOut;
    public event Action<CollectableStar> EventStarCollected;
    public event Action<int> EventObjectiveFailRace;
    public event Action<int> EventChangedRacePosition;
    public event Action EventObjectiveFailWing;

    public bool IsRace { get { return _isRace; } }

    public bool IsWingWalking { get { return _isWingWalking; } }

    public bool IsTimedMission { get { return _isTimedMission; } }

    /// <summary>
    /// The public setter lets other code give the timer time back, which lets Update count down
    /// again.
    /// </summary>
    public float RemaningTime { get; set; }

    public float MaxWingAngle { get { return _maxWingAngle; } }

    public int RadarViewScale { get { return _radarViewScale; } }

    /// <summary>
    /// The child objectives in order of their number.
    /// </summary>
    public List<MissionObjective> Objectives
    {
        get
        {
            if (_objectives == null)
            {
                // Passing true includes inactive children, so objectives switched off in the scene
                // are still part of the mission.
                _objectives = new List<MissionObjective>(GetComponentsInChildren<MissionObjective>(true));
                // Sorting is by Number, not by scene order. StartObjective and RacePosition read
                // the cached _objectives field, so this getter must run first, as Init does.
                _objectives.Sort((a, b) => a.Number.CompareTo(b.Number));
            }
            return _objectives;
        }
    }

    public Transform OverviewCameraPosition { get { return _overviewCameraPosition; } }

    public Transform AirplaneSpawnPoint { get { return _airplaneSpawnPoint; } }

    /// <summary>Null when the mission starts on the ground.</summary>
    public AirplaneStartState AirplaneStart { get { return _airplaneStart; } }

    /// <summary>Null when the mission has no end cutscene.</summary>
    public Transform EndCutseneCameraPosition { get { return _endCutseneCameraPosition; } }

    public Transform EndCutseneStartPosition { get { return _endCutseneStartPosition; } }

    public Transform EndCutseneEndPosition { get { return _endCutseneEndPosition; } }

    public void Init(Airplane airplane)
    {
        _airplane = airplane;
        foreach (MissionObjective objective in Objectives)
        {
            objective.Init(this, airplane);
        }
        foreach (CollectableStar star in FindObjectsOfType<CollectableStar>())
        {
            // Only stars present when Init runs are heard. Each collection is passed on through
            // EventStarCollected.
            star.EventCollected += StarCollected;
        }
    }

    /// <summary>
    /// In a race the racers set off with the player.
    /// </summary>
    public void StartMission()
    {
        RemaningTime = _missionTime;
        _racers = _isRace ? FindObjectsOfType<FollowTrackAI>() : new FollowTrackAI[0];
        foreach (FollowTrackAI racer in _racers)
        {
            racer.Resume();
        }
        // Index 0 is the objective with the lowest Number after sorting.
        StartObjective(0);
    }

    private void StarCollected(CollectableStar star)
    {
        if (EventStarCollected != null)
        {
            EventStarCollected(star);
        }
    }

    /// <summary>
    /// 1 plus the racers with less of the course left than the player, who has to pass the
    /// remaining objectives in turn.
    /// </summary>
    private int RacePosition()
    {
        // Course left is the player's distance to the current objective plus each leg from one
        // objective to the next. Example: 100 to the current one and 200 on to the last gives 300.
        // Racers with 250 and 400 still to go put the player second.
        float left = 0f;
        Vector3 from = _airplane.Position;
        // Math.Max starts at objective 0 when _current is -1.
        for (int i = Math.Max(_current, 0); i < _objectives.Count; i++)
        {
            left += Vector3.Distance(from, _objectives[i].transform.position);
            from = _objectives[i].transform.position;
        }
        int position = 1;
        foreach (FollowTrackAI racer in _racers)
        {
            if (racer.RemainingDistance < left)
            {
                position++;
            }
        }
        return position;
    }

    public MissionObjective GetFirstObjective()
    {
        // Throws when the mission has no objectives.
        return Objectives[0];
    }

    public MissionObjective GetLastObjective()
    {
        return Objectives[Objectives.Count - 1];
    }

    private void StartObjective(int index)
    {
        _current = index;
        // Activation comes before EventObjectiveStarted, so listeners see the objective already
        // live.
        _objectives[index].Activate();
        if (EventObjectiveStarted != null)
        {
            EventObjectiveStarted(_objectives[index]);
        }
    }

    public void ObjectiveCompleted(MissionObjective objective)
    {
        int index = _objectives.IndexOf(objective);
        // On the last objective, next is null.
        MissionObjective next = index + 1 < _objectives.Count ? _objectives[index + 1] : null;
        if (objective.IsEngineFail)
        {
            // The engines stop before any listener hears of the completion.
            _airplane.StopEngines();
        }
        if (EventObjectiveCompleted != null)
        {
            // Listeners hear of the completion, with the next objective or null, before the next
            // objective starts.
            EventObjectiveCompleted(objective, next);
        }
        if (next != null)
        {
            StartObjective(index + 1);
            return;
        }
        // A race is won only in first place.
        int position = _isRace ? RacePosition() : 1;
        // The position was worked out while _current still pointed at the last objective, so only
        // the leg to it counted. Resetting to -1 afterwards stops Update's checks.
        _current = -1;
        // Outside a race the position is 1, so finishing the last objective always completes the
        // mission.
        if (position > 1)
        {
            if (EventObjectiveFailRace != null)
            {
                EventObjectiveFailRace(position);
            }
        }
        else if (EventMissionCompleted != null)
        {
            EventMissionCompleted();
        }
    }

    public void ObjectiveTimedOut(MissionObjective objective)
    {
        // Only passes the time-out on. The objective stays current and the mission keeps running.
        if (EventObjectiveTimeOut != null)
        {
            EventObjectiveTimeOut(objective);
        }
    }

    /// <summary>
    /// While an objective is under way: the mission's timer tells once when it runs out, and
    /// again only after a retry has given it time back; the race position tells when it changes;
    /// the wing walker falls when the roll passes the limit.
    /// </summary>
    private void Update()
    {
        if (_current < 0)
        {
            return;
        }
        // Counting only while time is above zero makes the event fire once. With 0.3 left, a 0.5
        // frame gives -0.2 and fires the event; the timer then halts until RemaningTime is set
        // above zero again.
        if (_isTimedMission && RemaningTime > 0f)
        {
            RemaningTime -= GameTime.DeltaTime;
            if (RemaningTime <= 0f && EventMissionTimeOut != null)
            {
                EventMissionTimeOut();
            }
        }
        // Outside a race the old position is reused, so no change is ever raised.
        int position = _isRace ? RacePosition() : _racePosition;
        if (position != _racePosition)
        {
            _racePosition = position;
            if (EventChangedRacePosition != null)
            {
                EventChangedRacePosition(_racePosition);
            }
        }
        if (_isWingWalking)
        {
            // DeltaAngle maps the 0 to 360 roll onto -180 to 180: a roll of 320 reads as -40,
            // within a 45 limit, while 130 is past it.
            bool over = Mathf.Abs(Mathf.DeltaAngle(0f, _airplane.transform.eulerAngles.z)) > _maxWingAngle;
            // The event fires only on the frame the roll first passes the limit. The roll must
            // come back within the limit before another failure can fire.
            if (over && !_wingOver && EventObjectiveFailWing != null)
            {
                EventObjectiveFailWing();
            }
            _wingOver = over;
        }
    }
}
