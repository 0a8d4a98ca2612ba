using System;
using UnityEngine;

public class Rain : MonoBehaviour
{
    public void InitAirplaneRain(Airplane airplane)
    {
        throw new NotImplementedException();
    }

    public void InitCameraRain()
    {
        throw new NotImplementedException();
    }
}
