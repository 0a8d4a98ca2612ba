using System;
using UnityEngine;

public class PushUpAirTrigger : MonoBehaviour
{
    public event Action EventEnterAirCurrent;
    public event Action EventExitAirCurrent;
}
