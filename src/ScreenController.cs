using System;
using UnityEngine;

public class ScreenController : MonoBehaviour
{
    public T ShowScreen<T>() where T : UIScreen
    {
        throw new NotImplementedException();
    }

    public T GetScreen<T>() where T : UIScreen
    {
        throw new NotImplementedException();
    }

    public void Back()
    {
        throw new NotImplementedException();
    }
}
