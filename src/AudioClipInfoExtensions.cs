/*
 * Lets an AudioSource play an AudioClipInfo's clip once, at its volume.
 */
using UnityEngine;

public static class AudioClipInfoExtensions
{
    public static void PlayOneShot(this AudioSource source, AudioClipInfo clip)
    {
        source.PlayOneShot(clip.Clip, clip.Volume);
    }
}
