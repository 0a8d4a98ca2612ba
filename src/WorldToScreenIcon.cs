using System;
using UnityEngine;

public class WorldToScreenIcon : MonoBehaviour
{
    public void SetTarget(Transform target)
    {
        throw new NotImplementedException();
    }
}
