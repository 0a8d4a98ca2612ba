using UnityEngine;

/// <summary>
/// A sound and the volume it plays at.
/// </summary>
public class AudioClipInfo : ScriptableObject
{
    [SerializeField] private AudioClip _clip;
    [SerializeField] private float _volume = 1f;

    public AudioClip Clip { get { return _clip; } }

    public float Volume { get { return _volume; } }
}
