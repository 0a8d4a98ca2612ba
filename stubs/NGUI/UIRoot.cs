// Stand-in for NGUI's UIRoot: a plain stand-in. A fixed-size root (manualHeight) whose Broadcast sends a
// message by name to every active behaviour.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    public int activeHeight
    {
        get { return manualHeight; }
    }

    public static void Broadcast(string funcName)
    {
        Engine.Broadcast(funcName, null);
    }

    public static void Broadcast(string funcName, object param)
    {
        Engine.Broadcast(funcName, param);
    }
}
