using System;
using UnityEngine;

public static class AudioClipInfoExtensions
{
    public static void PlayOneShot(this AudioSource source, AudioClipInfo clip)
    {
        throw new NotImplementedException();
    }
}
