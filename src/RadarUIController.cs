using System;
using System.Collections.Generic;
using UnityEngine;

public class RadarUIController : MonoBehaviour
{
    public void UpdateScaleLabel(int scale)
    {
        throw new NotImplementedException();
    }

    public void PlayRadarAlert()
    {
        throw new NotImplementedException();
    }

    public void UpdateRadar(List<MissionRadar.RadarItem> items, float headingDegrees)
    {
        throw new NotImplementedException();
    }
}
