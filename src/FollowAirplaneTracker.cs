using System;
using UnityEngine;

public class FollowAirplaneTracker
{
    public enum State
    {
        TooClose,
        TooFar,
        Fail,
    }

    public FollowAirplaneTracker(Transform airplane, Transform target, float minDistance, float maxDistance, float toleranceNear, float toleranceFar)
    {
        throw new NotImplementedException();
    }

    public State Calculate(out float distance)
    {
        throw new NotImplementedException();
    }

    public Vector3 GetTargetPosition()
    {
        throw new NotImplementedException();
    }
}
