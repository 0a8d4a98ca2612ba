/*
 * Completes a mission objective when a collider with the configured tag fires the chosen trigger
 * event (enter, stay or exit) while the airplane is in one of the listed states. If the tag is
 * empty, it defaults to "AirplaneBody". All three Unity trigger callbacks feed into
 * CheckCompleted, which ignores the event while the objective is inactive or already completed. In
 * angle mode it first reports points based on how closely the airplane's roll matches this
 * object's roll, then notifies completion.
 */
using System;
using UnityEngine;

public class AcrobaticMissionObjective : MissionObjective
{
    public enum TriggerState
    {
        Enter, Stay, Exit
    }

    [SerializeField]
    private Airplane.State[] _airplaneStates;

    [SerializeField]
    private TriggerState _triggerState;

    [SerializeField]
    private string _colliderTag;
    [SerializeField]
    private string _airplaneTag;
    [SerializeField]
    private bool _isAngle;
    [SerializeField]
    private float _maxDelta;
    public Action<float> EventPointsGained;

    private string _tag;

    private readonly string AirplanecolliderTag = "AirplaneBody";

    public override void Activate()
    {
        base.Activate();
    }

    void Awake()
    {
        // The tag is resolved once here, so the trigger checks compare against a fixed value. An
        // empty serialized tag falls back to the airplane body tag.
        _tag = string.IsNullOrEmpty(_colliderTag) ? AirplanecolliderTag : _colliderTag;
    }

    void OnTriggerEnter(Collider collider)
    {
        CheckCompleted(TriggerState.Enter, collider);
    }

    void OnTriggerExit(Collider collider)
    {
        CheckCompleted(TriggerState.Exit, collider);
    }

    void OnTriggerStay(Collider collider)
    {
        CheckCompleted(TriggerState.Stay, collider);
    }

    void CheckCompleted(TriggerState triggerState, Collider collider)
    {
        if (!Active || Completed || !collider.CompareTag(_tag))
        {
            return;
        }

        if (_airplane != null && triggerState == _triggerState && AirplaneStateValid(_airplane))
        {
            if (_isAngle)
            {
                // The roll difference is capped at _maxDelta, so points run from 50 × _maxDelta
                // for a perfect match down to zero. For example, with _maxDelta 10 and a 4 degree
                // difference: 50 × (10 − 4) = 300.
                var angleRest = Mathf.Min(_maxDelta, Mathf.Abs(CheckAngle()));
                var points = 50 * (_maxDelta - angleRest);
                if (EventPointsGained != null)
                {
                    EventPointsGained(points);
                }
            }

            NotifyCompleted();
        }
    }

    float CheckAngle()
    {
        var angle = transform.eulerAngles.z;

        var destRotation = _airplane.transform.eulerAngles.z;
        // DeltaAngle returns the signed shortest difference, in the range −180 to 180. So 350 and
        // 10 degrees differ by 20, not 340.
        return Mathf.DeltaAngle(angle, destRotation);
    }

    bool AirplaneStateValid(Airplane airplane)
    {
        // An empty state list never matches, so the objective can then never complete.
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
