/*
 * Gives static play and stop calls for the AudioSource of the instance whose Awake ran last.
 * Before any Awake both calls do nothing, and PlayMusic never restarts music that is already
 * playing.
 */
using UnityEngine;

/// <summary>
/// The menu music, on the App object.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicContainer : MonoBehaviour
{
    private static MusicContainer _instance;

    private void Awake()
    {
        _instance = this;
    }

    public static void PlayMusic()
    {
        if (_instance != null && !_instance.audio.isPlaying)
        {
            _instance.audio.Play();
        }
    }

    public static void StopMusic()
    {
        if (_instance != null)
        {
            _instance.audio.Stop();
        }
    }
}
