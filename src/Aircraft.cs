using System;
using UnityEngine;

public class Aircraft : MonoBehaviour
{
    public AircraftCamera AircraftCamera { get { throw new NotImplementedException(); } }

    public float GetAirspeedKnots()
    {
        throw new NotImplementedException();
    }

    public float GetRateOfClimbFPM()
    {
        throw new NotImplementedException();
    }

    public float GetHeadingDegrees()
    {
        throw new NotImplementedException();
    }

    public void ChangeCamera()
    {
        throw new NotImplementedException();
    }

    public void DisableAllCameras()
    {
        throw new NotImplementedException();
    }
}
