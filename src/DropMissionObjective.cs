/*
 * A mission objective that counts dropped objects landing inside this object's collider. It
 * completes once the configured number have landed.
 */
using UnityEngine;

/// <summary>
/// Drop the objects into the zone, this object's trigger; done when they have landed in it.
/// </summary>
public class DropMissionObjective : MissionObjective
{
    [SerializeField] private int _numberOfObjects = 3;
    [SerializeField] private float _dropsInterval = 0.5f;

    /// <summary>
    /// Counts only landings inside this zone made while the objective was active.
    /// </summary>
    private int _landed;

    public int NumberOfObjects { get { return _numberOfObjects; } }

    public float DropsInterval { get { return _dropsInterval; } }

    public override void Activate()
    {
        base.Activate();
        // Only objects dropped after activation are watched.
        _airplane.EventObjectDropped += Dropped;
    }

    public override float GetProgress()
    {
        // Example: 2 of 3 landed gives 0.667. The clamp keeps the result at 1 if more objects
        // land.
        return Mathf.Clamp01(_landed / (float)_numberOfObjects);
    }

    private void Dropped(DropObject dropped)
    {
        dropped.EventLanded += Landed;
    }

    private void Landed(DropObject dropped)
    {
        // Landings outside this collider, or made while the objective is inactive, are ignored.
        if (!Active || !dropped.LandedIn(collider))
        {
            return;
        }
        // On the last needed landing, the objective stops listening for new drops before reporting
        // completion.
        if (++_landed >= _numberOfObjects)
        {
            _airplane.EventObjectDropped -= Dropped;
            NotifyCompleted();
        }
    }
}
