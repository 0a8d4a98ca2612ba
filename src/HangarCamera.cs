using System;
using UnityEngine;

public class HangarCamera : MonoBehaviour
{
    public float DistanceMax
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public float DistanceMin
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }
}
