using System;
using UnityEngine;

public class UIScreen : MonoBehaviour
{
    public void Show()
    {
        throw new NotImplementedException();
    }

    public virtual void Hide()
    {
        throw new NotImplementedException();
    }

    public bool IsActive()
    {
        throw new NotImplementedException();
    }
}
