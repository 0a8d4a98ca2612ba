using System;
using UnityEngine;

public class Airplane : MonoBehaviour
{
    public enum State
    {
        Landed,
        Taxing,
        Takeoff,
        GainAltitude,
        Flying,
        Landing,
        LandingReduceSpeed,
        Crashed,
    }

    [Serializable]
    public class AirplaneSnapshot
    {
        public float RelativeAltitude { get { throw new NotImplementedException(); } }
    }

    public event Action<Airplane, State, State> EventStateChanged;
    public event Action EventEnterDropZone;
    public event Action EventExitDropZone;
    public event Action<DropObject> EventObjectDropped;

    public Aircraft Aircraft { get { throw new NotImplementedException(); } }

    public Vector3 Position { get { throw new NotImplementedException(); } }

    public bool SteerEnabled
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public bool AileronEnabled
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public bool RudderEnabled
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public bool ElevatorEnabled
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public bool BrakesEnabled { get { throw new NotImplementedException(); } }

    public bool LandingGearEnabled { get { throw new NotImplementedException(); } }

    public State GetCurrentState()
    {
        throw new NotImplementedException();
    }

    public float GetRelativeAltitude()
    {
        throw new NotImplementedException();
    }

    public float GetWingSpan()
    {
        throw new NotImplementedException();
    }

    public AirplaneSnapshot Snapshot()
    {
        throw new NotImplementedException();
    }

    public void RestoreSnapshot(AirplaneSnapshot snapshot)
    {
        throw new NotImplementedException();
    }

    public void StartEngines()
    {
        throw new NotImplementedException();
    }

    public void StartCutseneState(Transform start, Transform end, float duration)
    {
        throw new NotImplementedException();
    }

    public void DropObject(int count, float interval)
    {
        throw new NotImplementedException();
    }

    public void Pause()
    {
        throw new NotImplementedException();
    }

    public void Resume()
    {
        throw new NotImplementedException();
    }
}
