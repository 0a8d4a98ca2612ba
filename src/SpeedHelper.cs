using System;
using UnityEngine;

public class SpeedHelper : MonoBehaviour
{
    public void SetValues(AirplaneData airplane, bool cruise, float maxValue, float minValue, float minAngleDegrees, float maxAngleDegrees)
    {
        throw new NotImplementedException();
    }
}
