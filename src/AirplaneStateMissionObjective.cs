/*
 * Checked every frame after the base update, this objective completes once the airplane's current
 * state matches any listed state. With speed checking on, the airspeed must also be below
 * _maxSpeed knots.
 */
using UnityEngine;

public class AirplaneStateMissionObjective : MissionObjective
{
    [SerializeField]
    private Airplane.State[] _airplaneStates;

    [SerializeField]
    private string _airplaneTag;

    [SerializeField]
    private bool _checkBySpeed;

    [SerializeField]
    private float _maxSpeed = 20;

    public override void Activate()
    {
        base.Activate();
    }

    protected override void Update()
    {
        base.Update();
        if (!Active || Completed)
        {
            return;
        }

        if (_checkBySpeed)
        {
            // Both conditions are re-checked every frame. For example, an airplane landed at 25
            // knots with a limit of 20 completes only after its speed drops below 20.
            if (_airplane != null && AirplaneStateValid(_airplane) && _airplane.Aircraft.GetAirspeedKnots() < _maxSpeed)
            {
                NotifyCompleted();
            }
        }
        else if (_airplane != null && AirplaneStateValid(_airplane))
        {
            NotifyCompleted();
        }
    }

    bool AirplaneStateValid(Airplane airplane)
    {
        // An empty list never matches, so the objective then cannot complete.
        foreach (var airplaneState in _airplaneStates)
        {
            if (airplaneState == airplane.GetCurrentState())
            {
                return true;
            }
        }
        return false;
    }
}
