using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds drop objectives into a random zone near the spot, or any zone when none is near.
/// </summary>
public class DropObjectiveCreator : MonoBehaviour
{
    [SerializeField]
    private Texture2D _icon;

    [SerializeField]
    private List<MissionArea> _zones;

    [SerializeField]
    private float _maxDistance = 6000f;

    [SerializeField]
    private float _timeLimit = 300f;

    public FreeFlightObjective Create(MissionSpot currentSpot)
    {
        List<MissionArea> zones = _zones.FindAll(z => Vector3.Distance(z.transform.position, currentSpot.transform.position) <= _maxDistance);
        if (zones.Count == 0)
        {
            zones = _zones;
        }
        return new DropObjective(currentSpot, _icon, zones[Random.Range(0, zones.Count)], _timeLimit);
    }
}
