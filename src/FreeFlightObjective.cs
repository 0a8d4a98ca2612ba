using System;
using System.Collections.Generic;
using UnityEngine;

public class FreeFlightObjective
{
    protected MissionSpot _currentMissionSpot;

    public FreeFlightObjective(MissionSpot currentSpot, int progressTotal, Texture2D icon)
    {
        throw new NotImplementedException();
    }

    public FreeFlightObjective(MissionSpot currentSpot, Texture2D icon)
    {
        throw new NotImplementedException();
    }

    public MissionSpot MissionSpot { get { throw new NotImplementedException(); } }

    public bool IsProgressMission { get { throw new NotImplementedException(); } }

    public int ProgressTotal { get { throw new NotImplementedException(); } }

    public int ProgressPartial { get { throw new NotImplementedException(); } }

    protected void ProgressPrepare(int amount)
    {
        throw new NotImplementedException();
    }

    protected void SetProgress(int partial)
    {
        throw new NotImplementedException();
    }

    protected void NotifyCompleted()
    {
        throw new NotImplementedException();
    }

    public virtual void Start()
    {
        throw new NotImplementedException();
    }

    public virtual void Stop()
    {
        throw new NotImplementedException();
    }

    public virtual bool IsAirplaneAble()
    {
        throw new NotImplementedException();
    }

    public virtual int GetReward()
    {
        throw new NotImplementedException();
    }

    public virtual string GetDescription()
    {
        throw new NotImplementedException();
    }

    public virtual List<RadioMsg> RadioMessages()
    {
        throw new NotImplementedException();
    }

    public virtual float GetTravelDistance()
    {
        throw new NotImplementedException();
    }

    public virtual Vector3 MapPosition()
    {
        throw new NotImplementedException();
    }
}
