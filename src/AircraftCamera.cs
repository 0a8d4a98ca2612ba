using System;
using UnityEngine;

public class AircraftCamera : MonoBehaviour
{
    public void Reset()
    {
        throw new NotImplementedException();
    }
}
