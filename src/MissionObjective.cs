using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionObjective : MonoBehaviour
{
    protected Airplane _airplane;

    public bool Active { get { throw new NotImplementedException(); } }

    public bool Completed { get { throw new NotImplementedException(); } }

    public int Number { get { throw new NotImplementedException(); } }

    public string Description { get { throw new NotImplementedException(); } }

    public List<RadioMsg> RadioMessages { get { throw new NotImplementedException(); } }

    public bool IsTimedObjective { get { throw new NotImplementedException(); } }

    public float RemaningTime
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public bool IsProgressMission { get { throw new NotImplementedException(); } }

    public bool IsEngineFail { get { throw new NotImplementedException(); } }

    public float GetProgress()
    {
        throw new NotImplementedException();
    }

    public virtual void Activate()
    {
        throw new NotImplementedException();
    }

    protected virtual void Update()
    {
        throw new NotImplementedException();
    }

    protected void NotifyCompleted()
    {
        throw new NotImplementedException();
    }
}
