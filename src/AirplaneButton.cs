using System;
using UnityEngine;

public class AirplaneButton : MonoBehaviour
{
    public event Action<AirplaneData> EventAirplaneSelected;

    public void Setup(AirplaneData airplane, bool recommended)
    {
        throw new NotImplementedException();
    }

    public void Refresh()
    {
        throw new NotImplementedException();
    }

    public void SetSelected(AirplaneData selected)
    {
        throw new NotImplementedException();
    }
}
