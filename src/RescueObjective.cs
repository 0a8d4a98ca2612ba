/*
 * A rescue objective tied to one RescueArea. Start activates the area and listens for entry, and
 * any entry event completes the objective. Stop deactivates the area and unsubscribes. The reward
 * and travel distance both come from the straight line between the starting spot and the area.
 */
using System.Collections.Generic;
using UnityEngine;

public class RescueObjective : FreeFlightObjective
{
    private RescueArea _currentArea;

    public RescueObjective(MissionSpot currentSpot, Texture2D icon, RescueArea area) : base(currentSpot, icon)
    {
        _currentArea = area;
    }

    public override void Start()
    {
        base.Start();
        _currentArea.Activate();
        // Any object reported entering the area counts; the GameObject argument is not checked.
        _currentArea.EnterAreaEvent += EnterArea;
    }

    public override void Stop()
    {
        base.Stop();
        _currentArea.Deactivate();
        _currentArea.EnterAreaEvent -= EnterArea;
    }

    void EnterArea(MissionArea area, GameObject go)
    {
        NotifyCompleted();
    }

    public override string GetDescription()
    {
        return _currentArea.SituationDescription;
    }

    public override List<RadioMsg> RadioMessages()
    {
        var messages = new List<RadioMsg>();

        var msg = ScriptableObject.CreateInstance<RadioMsg>();
        msg.Init("Rescue Spot signal received", 5f, false);
        messages.Add(msg);

        msg = ScriptableObject.CreateInstance<RadioMsg>();
        msg.Init("Check your radar for the aproximate position", 5f, false, true);
        messages.Add(msg);

        msg = ScriptableObject.CreateInstance<RadioMsg>();
        msg.Init("Pass through the [ffff00]ring[-] to complete the mission", 60f, false, true, true);
        messages.Add(msg);

        return messages;
    }

    public override int GetReward()
    {
        // 0.1 reward per unit of distance, scaled by the region multiplier and truncated. For
        // example, 3000 × 0.1 × 1.5 = 450.
        return (int)(GetTravelDistance() * 0.1f * App.User.Regions.Selected.FreeFlight.MissionsRewardMultiplier);
    }

    public override float GetTravelDistance()
    {
        return Vector3.Distance(_currentMissionSpot.transform.position, _currentArea.transform.position);
    }

    public override Vector3 MapPosition()
    {
        return _currentArea.transform.position;
    }
}
