// Stand-in for NGUI's NGUITools: a plain stand-in with the one helper the game uses.
using UnityEngine;

public static class NGUITools
{
    // The first T on the object or one of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null) return found;
        }
        return null;
    }
}
