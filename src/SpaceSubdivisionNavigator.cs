using System;
using System.Collections.Generic;
using UnityEngine;

public class SpaceSubdivisionNavigator
{
    public event Action EventRegionsChanged;

    public SpaceSubdivisionNavigator(SpaceSubdivisionData data)
    {
        throw new NotImplementedException();
    }

    public void UpdateSurroundingRegions(Vector3 position, int viewRegions, ref List<SpaceSubdivisionData.SubdivisionRegion> surroundingRegions)
    {
        throw new NotImplementedException();
    }
}
