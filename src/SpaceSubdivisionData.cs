using System;
using System.Collections.Generic;
using UnityEngine;

public class SpaceSubdivisionData : ScriptableObject
{
    public class SubdivisionRegion
    {
        public List<SubdivisionElement> Elements { get { throw new NotImplementedException(); } }
    }

    public class SubdivisionElement
    {
        public GameObject Object { get { throw new NotImplementedException(); } }

        public Vector3 Position { get { throw new NotImplementedException(); } }

        public Quaternion Rotation { get { throw new NotImplementedException(); } }

        public GameObject Instance
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
    }
}
