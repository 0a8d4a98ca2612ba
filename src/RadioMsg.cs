using UnityEngine;

/// <summary>
/// A radio message: its text, how long it stays, and whether it points at the radar.
/// </summary>
public class RadioMsg : ScriptableObject
{
    [SerializeField] private string _message;
    [SerializeField] private float _duration = 4f;
    [SerializeField] private bool _interrupt;
    [SerializeField] private bool _radarAlert;
    [SerializeField] private bool _objective;

    public string Message { get { return _message; } }

    public float Duration { get { return _duration; } }

    /// <summary>It cuts the current message and the queue short.</summary>
    public bool Interrupt { get { return _interrupt; } }

    public bool RadarAlert { get { return _radarAlert; } }

    /// <summary>It states the objective, which comes back when nothing else is said.</summary>
    public bool Objective { get { return _objective; } }

    public void Init(string message, float duration, bool interrupt, bool radarAlert = false, bool objective = false)
    {
        _message = message;
        _duration = duration;
        _interrupt = interrupt;
        _radarAlert = radarAlert;
        _objective = objective;
    }
}
