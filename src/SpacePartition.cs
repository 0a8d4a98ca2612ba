using System;
using UnityEngine;

public class SpacePartition : MonoBehaviour
{
    public SpaceSubdivisionData SubdivisionData { get { throw new NotImplementedException(); } }
}
