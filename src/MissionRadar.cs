using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionRadar
{
    public enum ItemState
    {
        Passengers,
        Rescue,
        Drop,
        Coin,
        Completed,
    }

    public class RadarItem
    {
    }

    public MissionRadar(List<MissionObjective> objectives, List<VisibleOnRadar> visibleOnRadar)
    {
        throw new NotImplementedException();
    }

    public void AddFreeFlightObjective(FreeFlightObjective objective)
    {
        throw new NotImplementedException();
    }

    public void ClearObjectives()
    {
        throw new NotImplementedException();
    }

    public List<RadarItem> GetRadarItems(Vector2 center, float viewDistance, float pixelsPerUnit)
    {
        throw new NotImplementedException();
    }
}
