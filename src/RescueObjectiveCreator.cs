/*
 * Creates rescue objectives for a spot, each using an area chosen uniformly from the serialized
 * list. The list must not be empty, and repeated calls can return the same area.
 */
using System.Collections.Generic;
using UnityEngine;

public class RescueObjectiveCreator : MonoBehaviour
{    
    [SerializeField]
    private Texture2D _icon;

    [SerializeField]
    private List<RescueArea> _areas;

    public RescueObjective Create(MissionSpot currentSpot)
    {
        var area = _areas[Random.Range(0, _areas.Count)];
        return new RescueObjective(currentSpot, _icon, area);
    }
}
