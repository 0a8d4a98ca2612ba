using System;
using UnityEngine;

public class MissionArea : MonoBehaviour
{
    public event Action<MissionArea, GameObject> EnterAreaEvent;

    public string SituationDescription { get { throw new NotImplementedException(); } }

    protected int CollisionMask { get { throw new NotImplementedException(); } }

    public virtual void Activate()
    {
        throw new NotImplementedException();
    }

    public virtual void Deactivate()
    {
        throw new NotImplementedException();
    }
}
