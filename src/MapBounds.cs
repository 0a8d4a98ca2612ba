using System;
using UnityEngine;

public class MapBounds : MonoBehaviour
{
    public event Action EventOutOfBounds;
    public event Action EventBackToBounds;

    public void SetTarget(Transform target)
    {
        throw new NotImplementedException();
    }
}
