using System;
using UnityEngine;

public class MusicContainer : MonoBehaviour
{
    public static void PlayMusic()
    {
        throw new NotImplementedException();
    }

    public static void StopMusic()
    {
        throw new NotImplementedException();
    }
}
