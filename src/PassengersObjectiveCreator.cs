/*
 * Builds passenger objectives from the MissionSpot children that Awake filters by what the
 * selected airplane can land on. The destination is the first spot, scanning from a random index,
 * that differs from the origin and whose max wingspan fits the airplane.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PassengersObjectiveCreator : MonoBehaviour
{
    [SerializeField]
    private Texture2D _icon;

    private List<MissionSpot> _missionSpots;

    private void Awake()
    {
        _missionSpots = new List<MissionSpot>(GetComponentsInChildren<MissionSpot>());
        if (App.User.SelectedAirplane.IsWater)
        {
            // Water airplanes keep only water spots. Gliders and non-amphibious airplanes keep
            // only ground spots. Amphibious non-gliders keep all spots.
            _missionSpots = _missionSpots.FindAll(ms => ms.SpotType == MissionSpot.SpotPlaceType.Water);
        }
        else if (App.User.SelectedAirplane.IsGlider || App.User.SelectedAirplane.IsAmphibius == false)
        {
            _missionSpots = _missionSpots.FindAll(ms => ms.SpotType == MissionSpot.SpotPlaceType.Ground);
        }
    }

    public PassengersObjective Create(MissionSpot current, int minPassengers, int maxPassengers, bool currentIsFrom = true)
    {
        var count = _missionSpots.Count;
        var startIndex = UnityEngine.Random.Range(0, count);
        var finishIndex = startIndex + count;

        // These defaults require at least two spots. If no spot fits, index 0 remains the
        // destination.
        MissionSpot to = _missionSpots[0];
        MissionSpot from = _missionSpots[1];

        if (currentIsFrom)
        {
            from = current;
        }
        else
        {
            // Chosen from all filtered spots, so it may equal current.
            from = _missionSpots[UnityEngine.Random.Range(0, count)];
        }

        float wingSpan = App.User.SelectedAirplane.Airplane.GetComponent<Airplane>().GetWingSpan();
        // The scan wraps around the list. With 5 spots and start 3, it checks indices 3, 4, 0, 1,
        // 2.
        for (var i = startIndex; i < finishIndex; i++)
        {
            var index = i % count;
            if (_missionSpots[index] != from && _missionSpots[index].MaxWingSpan >= wingSpan)
            {
                to = _missionSpots[index];
                break;
            }
        }

        // The integer Random.Range excludes its upper bound, so (3, 6) gives 3, 4 or 5 passengers.
        return new PassengersObjective(current, from, to, UnityEngine.Random.Range(minPassengers, maxPassengers), _icon);
    }
}
