using System;
using UnityEngine;

/// <summary>
/// Rising air: an airplane inside its trigger climbs by the lift each frame; entering and leaving
/// are raised for the HUD.
/// </summary>
public class PushUpAirTrigger : MonoBehaviour
{
    public event Action EventEnterAirCurrent;
    public event Action EventExitAirCurrent;

    /// <summary>
    /// Metres per second added to the climb.
    /// </summary>
    [SerializeField]
    private float _lift = 6f;

    void OnTriggerEnter(Collider collider)
    {
        if (Lift(collider) && EventEnterAirCurrent != null)
        {
            EventEnterAirCurrent();
        }
    }

    void OnTriggerStay(Collider collider)
    {
        Lift(collider);
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.GetComponent<Airplane>() != null && EventExitAirCurrent != null)
        {
            EventExitAirCurrent();
        }
    }

    bool Lift(Collider collider)
    {
        Airplane airplane = collider.GetComponent<Airplane>();
        if (airplane != null)
        {
            airplane.AddLift(_lift);
        }
        return airplane != null;
    }
}
