using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level's scenery on a grid of square cells (x, z): the regions row by row along z, each with
/// the elements that stand in it.
/// </summary>
public class SpaceSubdivisionData : ScriptableObject
{
    [Serializable]
    public class SubdivisionRegion
    {
        [SerializeField] private List<SubdivisionElement> _elements;

        public List<SubdivisionElement> Elements { get { return _elements; } }
    }

    [Serializable]
    public class SubdivisionElement
    {
        [SerializeField] private GameObject _object;
        [SerializeField] private Vector3 _position;
        [SerializeField] private Vector3 _rotation;
        [NonSerialized] private GameObject _instance;

        public GameObject Object { get { return _object; } }

        public Vector3 Position { get { return _position; } }

        public Quaternion Rotation { get { return Quaternion.Euler(_rotation); } }

        // Its copy in the scene while the region is around the airplane.
        public GameObject Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }
    }

    [SerializeField] private Vector3 _origin;
    [SerializeField] private float _cellSize = 500;
    [SerializeField] private int _cellsX;
    [SerializeField] private int _cellsZ;
    [SerializeField] private List<SubdivisionRegion> _regions;

    public int CellsX { get { return _cellsX; } }

    public int CellsZ { get { return _cellsZ; } }

    public int CellX(float x)
    {
        return Mathf.FloorToInt((x - _origin.x) / _cellSize);
    }

    public int CellZ(float z)
    {
        return Mathf.FloorToInt((z - _origin.z) / _cellSize);
    }

    public SubdivisionRegion GetRegion(int x, int z)
    {
        return _regions[z * _cellsX + x];
    }
}
