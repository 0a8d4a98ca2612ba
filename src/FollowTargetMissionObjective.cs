using UnityEngine;

/// <summary>
/// Follow a plane along its track within the distances; done when it reaches the track's end.
/// </summary>
public class FollowTargetMissionObjective : MissionObjective
{
    [SerializeField] private FollowTrackAI _target;
    [SerializeField] private float _minDistance = 50f;
    [SerializeField] private float _maxDistance = 800f;
    [SerializeField] private float _toleranceNear = 5f;
    [SerializeField] private float _toleranceFar = 10f;

    public Transform Target { get { return _target.transform; } }

    public float MinDistance { get { return _minDistance; } }

    public float MaxDistance { get { return _maxDistance; } }

    public float ToleranceNear { get { return _toleranceNear; } }

    public float ToleranceFar { get { return _toleranceFar; } }

    /// <summary>
    /// The target sets off when the objective starts.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        _target.Resume();
    }

    protected override void Update()
    {
        base.Update();
        if (Active && _target.Finished)
        {
            NotifyCompleted();
        }
    }
}
