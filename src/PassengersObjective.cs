/*
 * A passenger transport objective between two mission spots, carried in trips limited by airplane
 * capacity. Start subscribes to both spots' landing events and freezes their rerolls; Stop
 * reverses both, so the two calls must be paired. Landing at the origin boards the remaining
 * passengers up to capacity, and landing at the destination adds them to progress. The reward
 * grows with passenger count and distance.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PassengersObjective : FreeFlightObjective
{
    private MissionSpot _from;
    private MissionSpot _to;
    private int _passengersOnBoard;

    public PassengersObjective(MissionSpot current, MissionSpot from, MissionSpot to, int progressTotal, Texture2D icon) : base(current, progressTotal, icon)
    {
        _from = from;
        _to = to;
    }

    public override void Start()
    {
        base.Start();
        _from.LandedSpotEvent += OnLandedFrom;
        _to.LandedSpotEvent += OnLandedTo;
        _from.ObjectiveStarted();
        _to.ObjectiveStarted();
        // When the objective starts at the origin, the airplane is already landed there and
        // LandedSpotEvent will not fire again until it leaves. So boarding happens immediately.
        if (_currentMissionSpot == _from)
        {
            OnLandedFrom(_from);
        }
    }

    public override void Stop()
    {
        base.Stop();
        _from.LandedSpotEvent -= OnLandedFrom;
        _to.LandedSpotEvent -= OnLandedTo;
        _from.ObjectiveStopped();
        _to.ObjectiveStopped();
    }

    public override bool IsAirplaneAble()
    {
        // Requires the whole load to fit at once. Capacity 6 fails for a total of 10.
        return App.User.SelectedAirplane.PassengersCapacity >= ProgressTotal;
    }

    void OnLandedFrom(MissionSpot spot)
    {
        var capacity = App.User.SelectedAirplane.PassengersCapacity;
        // Boards as many remaining passengers as capacity allows. With capacity 6, a total of 20
        // and 16 already delivered, 4 board.
        _passengersOnBoard = Mathf.Min(capacity, ProgressTotal - ProgressPartial);
        ProgressPrepare(_passengersOnBoard);
    }

    void OnLandedTo(MissionSpot spot)
    {
        // Landing at the destination without boarding first adds 0. Clearing the count afterwards
        // stops a later landing from counting the same passengers again.
        SetProgress(ProgressPartial + _passengersOnBoard);
        _passengersOnBoard = 0;
    }

    public override int GetReward()
    {
        // The base amount is 80 per passenger, clamped to 80–2000, plus the truncated distance ×
        // 0.05. The sum is then scaled by the region multiplier and truncated. For example, 10
        // passengers over 4000 units with a multiplier of 1.5 gives (800 + 200) × 1.5 = 1500.
        return (int)((Mathf.Clamp(ProgressTotal * 80, 80, 2000) + (int)(Vector3.Distance(_from.transform.position, _to.transform.position) * 0.05f)) * App.User.Regions.Selected.FreeFlight.MissionsRewardMultiplier);
    }

    public override string GetDescription()
    {
        var sb = new StringBuilder();
        sb.Append("Transport [DCA500]");
        sb.Append(ProgressTotal);
        sb.Append("[-] Passengers ");
        sb.Append(" from ");
        sb.Append(_from.SpotName);
        sb.Append(" to ");
        sb.Append(_to.SpotName);
        return sb.ToString();
    }

    public override List<RadioMsg> RadioMessages()
    {
        var messages = new List<RadioMsg>();
        
        var msg = ScriptableObject.CreateInstance<RadioMsg>();
        msg.Init("Pilot, passengers are on board ", 5f, false, false);
        messages.Add(msg);
        
        msg = ScriptableObject.CreateInstance<RadioMsg>();
        msg.Init("Take them to the destination airport ", 5f, false, true);
        messages.Add(msg);

        msg = ScriptableObject.CreateInstance<RadioMsg>();
        msg.Init("Transport " + ProgressTotal + " passengers to " + _to.SpotName, 60, false, true, true);
        messages.Add(msg);
        
        return messages;
    }

    public override float GetTravelDistance()
    {
        // This is the straight-line distance between the two spots, not a flight path.
        return Vector3.Distance(_from.transform.position, _to.transform.position);
    }

    public override Vector3 MapPosition()
    {
        return _to.transform.position;
    }
}
