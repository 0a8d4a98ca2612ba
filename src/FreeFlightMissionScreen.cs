using System;
using System.Collections.Generic;
using UnityEngine;

public class FreeFlightMissionScreen : MonoBehaviour
{
    public event Action<FreeFlightObjective> EventMissionSelected;

    public void ShowWindow(bool show)
    {
        throw new NotImplementedException();
    }

    public void HideWindow()
    {
        throw new NotImplementedException();
    }

    public void SetUpList(List<FreeFlightObjective> objectives)
    {
        throw new NotImplementedException();
    }
}
