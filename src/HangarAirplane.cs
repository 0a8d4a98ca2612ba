using System;
using UnityEngine;

public class HangarAirplane : MonoBehaviour
{
    public float CameraDistanceMax { get { throw new NotImplementedException(); } }

    public float CameraDistanceMin { get { throw new NotImplementedException(); } }

    public float MaxSpeed { get { throw new NotImplementedException(); } }

    public float Handling { get { throw new NotImplementedException(); } }

    public float Weight { get { throw new NotImplementedException(); } }
}
