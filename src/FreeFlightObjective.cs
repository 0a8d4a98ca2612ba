using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mission taken at a free-flight spot: an optional progress count (passengers boarded and
/// delivered), an optional time limit, its reward and radio messages, and where the radar points.
/// </summary>
public abstract class FreeFlightObjective
{
    protected MissionSpot _currentMissionSpot;

    /// <summary>
    /// Seconds to finish in; zero has no limit.
    /// </summary>
    protected float _timeLimit;

    private readonly Texture2D _icon;
    private readonly bool _isProgressMission;
    private readonly int _progressTotal;
    private int _progressPartial;
    private float _remainingTime;

    public event Action<FreeFlightObjective> EventCompleted;
    public event Action<FreeFlightObjective> EventTimeOut;
    public event Action<int, int> EventProgress;
    public event Action<int> EventProgressPrepare;

    public FreeFlightObjective(MissionSpot currentSpot, int progressTotal, Texture2D icon) : this(currentSpot, icon)
    {
        _isProgressMission = true;
        _progressTotal = progressTotal;
    }

    public FreeFlightObjective(MissionSpot currentSpot, Texture2D icon)
    {
        _currentMissionSpot = currentSpot;
        _icon = icon;
    }

    public MissionSpot MissionSpot { get { return _currentMissionSpot; } }

    public bool IsProgressMission { get { return _isProgressMission; } }

    public int ProgressTotal { get { return _progressTotal; } }

    public int ProgressPartial { get { return _progressPartial; } }

    public Texture2D Icon { get { return _icon; } }

    protected void ProgressPrepare(int amount)
    {
        if (EventProgressPrepare != null)
        {
            EventProgressPrepare(amount);
        }
    }

    /// <summary>
    /// Reaching the total completes the objective.
    /// </summary>
    protected void SetProgress(int partial)
    {
        _progressPartial = Mathf.Min(partial, _progressTotal);
        if (EventProgress != null)
        {
            EventProgress(_progressPartial, _progressTotal);
        }
        if (_progressPartial == _progressTotal)
        {
            NotifyCompleted();
        }
    }

    protected void NotifyCompleted()
    {
        if (EventCompleted != null)
        {
            EventCompleted(this);
        }
    }

    /// <summary>
    /// The spot it was taken at keeps its mission type while it runs.
    /// </summary>
    public virtual void Start()
    {
        _progressPartial = 0;
        _remainingTime = _timeLimit;
        _currentMissionSpot.ObjectiveStarted();
    }

    public virtual void Stop()
    {
        _currentMissionSpot.ObjectiveStopped();
    }

    /// <summary>
    /// Counts the time limit down, if there is one; running out raises EventTimeOut.
    /// </summary>
    public void UpdateTime(float deltaTime)
    {
        if (_timeLimit > 0f && (_remainingTime -= deltaTime) <= 0f && EventTimeOut != null)
        {
            EventTimeOut(this);
        }
    }

    public virtual bool IsAirplaneAble()
    {
        return true;
    }

    public abstract int GetReward();

    public abstract string GetDescription();

    public abstract List<RadioMsg> RadioMessages();

    public abstract float GetTravelDistance();

    public abstract Vector3 MapPosition();
}
