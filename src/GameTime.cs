/*
 * Provides a frame delta that reads zero while paused through Pause, or while Unity's time scale
 * is approximately zero. Otherwise it returns Time.deltaTime.
 */
using UnityEngine;

public class GameTime
{
    static bool _paused;

    public static float DeltaTime
    {
        get
        {
            return _paused || Mathf.Approximately(0f, Time.timeScale) ? 0f : Time.deltaTime;
        }
    }

    public static void Pause()
    {
        _paused = true;
    }

    public static void Resume()
    {
        _paused = false;
    }
}
