using System;
using UnityEngine;

public class TopBarController : MonoBehaviour
{
    public event Action EventMoreCoinsPressed;

    public void RegisterBack(Action callback)
    {
        throw new NotImplementedException();
    }

    public void UnregisterBack(Action callback)
    {
        throw new NotImplementedException();
    }

    public bool IsBackRegistered()
    {
        throw new NotImplementedException();
    }

    public void RegisterSpecialPack(Action callback)
    {
        throw new NotImplementedException();
    }

    public void UnregisterSpecialPack(Action callback)
    {
        throw new NotImplementedException();
    }

    public void ShowSpecialPack(bool show)
    {
        throw new NotImplementedException();
    }

    public void SetSpecialPackRemaningTime(TimeSpan remaining)
    {
        throw new NotImplementedException();
    }
}
