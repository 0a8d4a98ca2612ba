using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the radar shows: the active mission objective, the free-flight objectives and the
/// objects visible on radar, in radar pixels around its centre.
/// </summary>
public class MissionRadar
{
    public enum ItemState
    {
        Objective,
        Passengers,
        Rescue,
        Drop,
        Coin,
        Completed,
    }

    public class RadarItem
    {
        /// <summary>Pixels from the radar's centre, north up.</summary>
        public Vector2 Position;
        public ItemState State;
        /// <summary>Farther than the view distance: drawn on the radar's edge.</summary>
        public bool OnEdge;
    }

    private readonly List<MissionObjective> _objectives;
    private readonly List<VisibleOnRadar> _visibleOnRadar;
    private readonly List<FreeFlightObjective> _freeFlightObjectives = new List<FreeFlightObjective>();

    /// <summary>
    /// The objectives may be null, as in free flight.
    /// </summary>
    public MissionRadar(List<MissionObjective> objectives, List<VisibleOnRadar> visibleOnRadar)
    {
        _objectives = objectives ?? new List<MissionObjective>();
        _visibleOnRadar = visibleOnRadar;
    }

    public void AddFreeFlightObjective(FreeFlightObjective objective)
    {
        _freeFlightObjectives.Add(objective);
    }

    public void ClearObjectives()
    {
        _freeFlightObjectives.Clear();
    }

    /// <summary>
    /// Center is the airplane's x and z in metres; view distance in feet; the scale in pixels per
    /// foot.
    /// </summary>
    public List<RadarItem> GetRadarItems(Vector2 center, float viewDistance, float pixelsPerUnit)
    {
        List<RadarItem> items = new List<RadarItem>();
        foreach (MissionObjective objective in _objectives)
        {
            if (objective.Active)
            {
                Add(items, objective.transform.position, ItemState.Objective, center, viewDistance, pixelsPerUnit);
            }
        }
        foreach (VisibleOnRadar visible in _visibleOnRadar)
        {
            if (visible != null && visible.enabled && visible.gameObject.activeInHierarchy)
            {
                Add(items, visible.transform.position, visible.State, center, viewDistance, pixelsPerUnit);
            }
        }
        foreach (FreeFlightObjective objective in _freeFlightObjectives)
        {
            Add(items, objective.MapPosition(), ItemState.Objective, center, viewDistance, pixelsPerUnit);
        }
        return items;
    }

    private static void Add(List<RadarItem> items, Vector3 world, ItemState state, Vector2 center, float viewDistance, float pixelsPerUnit)
    {
        Vector2 feet = (new Vector2(world.x, world.z) - center) * Conversions.MetersToFeet;
        RadarItem item = new RadarItem();
        item.State = state;
        item.OnEdge = feet.magnitude > viewDistance;
        item.Position = (item.OnEdge ? feet.normalized * viewDistance : feet) * pixelsPerUnit;
        items.Add(item);
    }
}
