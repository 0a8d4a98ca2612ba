using System.Collections;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Waits in real time, whatever the time scale.
    /// </summary>
    public static IEnumerator WaitForSecondsNoTimeScale(float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
    }
}
