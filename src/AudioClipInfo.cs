using UnityEngine;

public class AudioClipInfo : ScriptableObject
{
}
