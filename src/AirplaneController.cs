using System;
using UnityEngine;

public class AirplaneController : MonoBehaviour
{
    public void SetThrottle(float value)
    {
        throw new NotImplementedException();
    }

    public void SetRudder(float value)
    {
        throw new NotImplementedException();
    }

    public void StartEngines()
    {
        throw new NotImplementedException();
    }

    public void StopEngines()
    {
        throw new NotImplementedException();
    }

    public void ActivateWheelsBrake()
    {
        throw new NotImplementedException();
    }

    public void ReleaseWheelsBrake()
    {
        throw new NotImplementedException();
    }

    public void OpenLandingGear()
    {
        throw new NotImplementedException();
    }

    public void CloseLandingGear()
    {
        throw new NotImplementedException();
    }

    public void Calibrate()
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
