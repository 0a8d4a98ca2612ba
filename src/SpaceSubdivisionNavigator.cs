using System;
using System.Collections.Generic;
using UnityEngine;

public class SpaceSubdivisionNavigator
{
    public event Action EventRegionsChanged;

    private SpaceSubdivisionData _data;
    private List<SpaceSubdivisionData.SubdivisionRegion> _found = new List<SpaceSubdivisionData.SubdivisionRegion>();

    public SpaceSubdivisionNavigator(SpaceSubdivisionData data)
    {
        _data = data;
    }

    /// <summary>
    /// Fills the list with the regions within viewRegions cells of the position's cell, clipped at
    /// the grid's edges, and raises EventRegionsChanged when that set changes.
    /// </summary>
    public void UpdateSurroundingRegions(Vector3 position, int viewRegions, ref List<SpaceSubdivisionData.SubdivisionRegion> surroundingRegions)
    {
        int cellX = _data.CellX(position.x);
        int cellZ = _data.CellZ(position.z);
        _found.Clear();
        for (int z = Mathf.Max(0, cellZ - viewRegions); z <= Mathf.Min(_data.CellsZ - 1, cellZ + viewRegions); z++)
        {
            for (int x = Mathf.Max(0, cellX - viewRegions); x <= Mathf.Min(_data.CellsX - 1, cellX + viewRegions); x++)
            {
                _found.Add(_data.GetRegion(x, z));
            }
        }
        if (surroundingRegions == null)
        {
            surroundingRegions = new List<SpaceSubdivisionData.SubdivisionRegion>();
        }
        // Both are in grid order: the same set is the same list.
        bool changed = _found.Count != surroundingRegions.Count;
        for (int i = 0; i < _found.Count && !changed; i++)
        {
            changed = _found[i] != surroundingRegions[i];
        }
        if (changed)
        {
            surroundingRegions.Clear();
            surroundingRegions.AddRange(_found);
            if (EventRegionsChanged != null)
            {
                EventRegionsChanged();
            }
        }
    }
}
