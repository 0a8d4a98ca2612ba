using System;
using UnityEngine;

public class TipSystemManager : MonoBehaviour
{
    public static bool Enabled
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public static void ShowTip(string key, float delay)
    {
        throw new NotImplementedException();
    }

    public static void Hide(string key, float delay)
    {
        throw new NotImplementedException();
    }

    public static bool IsTipDone(string key)
    {
        throw new NotImplementedException();
    }

    public static Tip GetTip(string key)
    {
        throw new NotImplementedException();
    }
}
