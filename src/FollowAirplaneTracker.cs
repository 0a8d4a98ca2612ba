using UnityEngine;

/// <summary>
/// Measures the distance from the airplane to its target: too close or too far once outside the
/// distances, and fail once outside them for longer than the tolerance (seconds).
/// </summary>
public class FollowAirplaneTracker
{
    public enum State
    {
        Good,
        TooClose,
        TooFar,
        Fail,
    }

    private readonly Transform _airplane;
    private readonly Transform _target;
    private readonly float _minDistance;
    private readonly float _maxDistance;
    private readonly float _toleranceNear;
    private readonly float _toleranceFar;
    private float _outsideTime;

    public FollowAirplaneTracker(Transform airplane, Transform target, float minDistance, float maxDistance, float toleranceNear, float toleranceFar)
    {
        _airplane = airplane;
        _target = target;
        _minDistance = minDistance;
        _maxDistance = maxDistance;
        _toleranceNear = toleranceNear;
        _toleranceFar = toleranceFar;
    }

    /// <summary>
    /// Called once a frame; the distance is in metres.
    /// </summary>
    public State Calculate(out float distance)
    {
        distance = Vector3.Distance(_airplane.position, _target.position);
        bool near = distance < _minDistance;
        if (!near && distance <= _maxDistance)
        {
            _outsideTime = 0f;
            return State.Good;
        }
        _outsideTime += GameTime.DeltaTime;
        if (_outsideTime > (near ? _toleranceNear : _toleranceFar))
        {
            return State.Fail;
        }
        return near ? State.TooClose : State.TooFar;
    }

    public Vector3 GetTargetPosition()
    {
        return _target.position;
    }
}
