// Stand-in for NGUI's UIRoot: a plain stand-in. A fixed-size root (manualHeight); Broadcast sends a
// message by name to every object under every active root, as NGUI does.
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
        Broadcast(funcName, null);
    }

    public static void Broadcast(string funcName, object param)
    {
        foreach (UIRoot root in FindObjectsOfType<UIRoot>())
        {
            root.gameObject.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
        }
    }
}
