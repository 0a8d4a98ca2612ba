using System;
using UnityEngine;

public class RadioMsg : ScriptableObject
{
    public string Message { get { throw new NotImplementedException(); } }

    public bool RadarAlert { get { throw new NotImplementedException(); } }

    public void Init(string message, float duration, bool interrupt, bool radarAlert = false, bool objective = false)
    {
        throw new NotImplementedException();
    }
}
