using System;
using UnityEngine;

public class PushUpAirCurrents : MonoBehaviour
{
    public void PlaceCurrentsRandom()
    {
        throw new NotImplementedException();
    }

    public void DeactivateAllCurrents()
    {
        throw new NotImplementedException();
    }
}
