using UnityEngine;

// A level that streams its scenery: it holds the level's grid of regions.
public class SpacePartition : MonoBehaviour
{
    [SerializeField] private SpaceSubdivisionData _subdivisionData;

    public SpaceSubdivisionData SubdivisionData { get { return _subdivisionData; } }
}
