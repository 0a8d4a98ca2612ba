using System;
using UnityEngine;

public class VisibleOnRadar : MonoBehaviour
{
    public MissionRadar.ItemState State
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }
}
