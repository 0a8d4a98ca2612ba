using System;
using UnityEngine;

public class DropObjectiveCreator : MonoBehaviour
{
    public FreeFlightObjective Create(MissionSpot currentSpot)
    {
        throw new NotImplementedException();
    }
}
