/*
 * Stores one airplane snapshot as a ScriptableObject asset, so a saved airplane state can be kept,
 * read or replaced.
 */
using UnityEngine;

public class AirplaneStartState : ScriptableObject
{
    [SerializeField]
    private Airplane.AirplaneSnapshot _airplaneSnapshot;

    public Airplane.AirplaneSnapshot AirplaneSnapshot
    {
        get { return _airplaneSnapshot; }
        set { _airplaneSnapshot = value; }
    }
}
