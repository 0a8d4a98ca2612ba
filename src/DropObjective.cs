/*
 * A free-flight objective: drop an object from the airplane so it lands inside a mission zone.
 * Start shows the zone, finds the airplane in the scene and watches its drops; each dropped object
 * is then watched until it lands. Stop reverses both steps. The reward and travel distance come
 * from the straight line between the current mission spot and the zone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finished when an object dropped from the airplane lands in the zone, within the time limit.
/// </summary>
public class DropObjective : FreeFlightObjective
{
    private MissionArea _zone;
    private Airplane _airplane;

    public DropObjective(MissionSpot currentSpot, Texture2D icon, MissionArea zone, float timeLimit) : base(currentSpot, icon)
    {
        _zone = zone;
        // _timeLimit is an inherited field, used here by the second radio message.
        _timeLimit = timeLimit;
    }

    public override void Start()
    {
        base.Start();
        _zone.Activate();
        // The airplane is looked up when Start runs, so one has to be in the scene by then.
        _airplane = Object.FindObjectOfType<Airplane>();
        _airplane.EventObjectDropped += Dropped;
    }

    public override void Stop()
    {
        base.Stop();
        _zone.Deactivate();
        _airplane.EventObjectDropped -= Dropped;
    }

    void Dropped(DropObject dropped)
    {
        dropped.EventLanded += Landed;
    }

    void Landed(DropObject dropped)
    {
        // A landing counts only while the zone is active and inside its collider, so an object
        // that lands after Stop has hidden the zone does nothing.
        if (_zone.gameObject.activeSelf && dropped.LandedIn(_zone.collider))
        {
            NotifyCompleted();
        }
    }

    public override string GetDescription()
    {
        return _zone.SituationDescription;
    }

    public override List<RadioMsg> RadioMessages()
    {
        List<RadioMsg> messages = new List<RadioMsg>();

        RadioMsg msg = ScriptableObject.CreateInstance<RadioMsg>();
        msg.Init("Drop zone marked on your radar", 5f, false, true);
        messages.Add(msg);

        msg = ScriptableObject.CreateInstance<RadioMsg>();
        // The limit is shown in whole minutes, rounded up: a limit of 150 reads as 3 minutes.
        msg.Init("Over the zone, press [ffff00]Drop[-] within " + Mathf.CeilToInt(_timeLimit / 60f) + " minutes", 60f, false, false, true);
        messages.Add(msg);

        return messages;
    }

    /// <summary>
    /// The same as a rescue: 10% of the straight distance from the spot, times the region
    /// multiplier.
    /// </summary>
    public override int GetReward()
    {
        // Example: 1000 units of distance times 0.1 times a multiplier of 1.5 gives 150. The cast
        // drops any fraction.
        return (int)(GetTravelDistance() * 0.1f * App.User.Regions.Selected.FreeFlight.MissionsRewardMultiplier);
    }

    public override float GetTravelDistance()
    {
        // A straight line, not the route actually flown.
        return Vector3.Distance(_currentMissionSpot.transform.position, _zone.transform.position);
    }

    public override Vector3 MapPosition()
    {
        return _zone.transform.position;
    }
}
