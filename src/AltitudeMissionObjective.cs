/*
 * Checks every frame and completes once the airplane's world Y position reaches _targetAltitude.
 * Reaching it exactly counts, and checking stops after completion.
 */
using UnityEngine;

public class AltitudeMissionObjective : MissionObjective
{
    [SerializeField]
    private float _targetAltitude;

    [SerializeField]
    private string _airplaneTag;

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

        if (_airplane != null)
        {
            if (_airplane.transform.position.y >= _targetAltitude)
            {
                NotifyCompleted();
            }
        }
    }
}
