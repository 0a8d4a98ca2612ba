using UnityEngine;

/// <summary>
/// Marks an object that the radar shows, with what it shows it as.
/// </summary>
public class VisibleOnRadar : MonoBehaviour
{
    [SerializeField] private MissionRadar.ItemState _state = MissionRadar.ItemState.Coin;

    public MissionRadar.ItemState State
    {
        get { return _state; }
        set { _state = value; }
    }
}
