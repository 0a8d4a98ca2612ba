using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FlightRuleTests : GameTest
{


    private void StartFirstLevel(string airplane)
    {
        Start();
        AirplaneData data = Resources.Load<AirplaneData>("Airplanes/" + airplane);
        App.User.Inventory.Add(data);
        App.User.SelectedAirplane = data;
        Tap("HomeUIController.MissionSelect");
        Wait(7f);
        Run(TakeOff + "\nwait 5");
    }

    [Fact]
    public void TheStatesFollowTheRollTheFlightAndTheLanding()
    {
        Start();
        Tap("HomeUIController.MissionSelect");
        Wait(7f);
        List<Airplane.State> states = new List<Airplane.State>();
        Plane.EventStateChanged += (plane, from, to) => states.Add(to);
        Run("slide HudScreen._throttleBar 0.2\nwait 3\nslide HudScreen._throttleBar 1\nwait 6\ntilt 0 0.5 -1\nwait 7\ntilt 0 -0.06 -1\nwait 50\nslide HudScreen._throttleBar 0\nwait 20");
        Assert.Equal(new[] { Airplane.State.Taxing, Airplane.State.Takeoff, Airplane.State.GainAltitude, Airplane.State.Flying,
            Airplane.State.Landing, Airplane.State.LandingReduceSpeed, Airplane.State.Landed }, states);
    }

    [Fact]
    public void TouchingDownWithTheGearUpOrBankedIsACrashGentlyItIsALanding()
    {
        StartFirstLevel("Cessna");
        Tap("HudScreen.ToggleLandingGear");
        Assert.False(Plane.LandingGearEnabled);
        Run("tilt 0 -0.06 -1\nwait 55");
        Assert.Equal(Airplane.State.Crashed, Plane.GetCurrentState());

        StartFirstLevel("Cub");
        Run("tilt 0.3 -0.06 -1\nwait 55");
        Assert.Equal(Airplane.State.Crashed, Plane.GetCurrentState());

        StartFirstLevel("Cub");
        Assert.True(Plane.LandingGearEnabled);
        Run("tilt 0 -0.06 -1\nwait 55");
        Assert.Equal(Airplane.State.Landing, Plane.GetCurrentState());
    }

    [Fact]
    public void ASnapshotRestoresPlaceSpeedAndStateAndNullRestoresNothing()
    {
        StartFirstLevel("Cub");
        Airplane.AirplaneSnapshot snapshot = Plane.Snapshot();
        Vector3 position = Plane.Position;
        float speed = Plane.Speed;
        Run("tilt 0.5 -0.5 -1\nwait 3");
        Plane.RestoreSnapshot(snapshot);
        Assert.Equal(position, Plane.Position);
        Assert.Equal(speed, Plane.Speed);
        Assert.Equal(0f, Plane.Heading);
        Assert.Equal(Airplane.State.Flying, Plane.GetCurrentState());
        Plane.RestoreSnapshot(null);
        Assert.Equal(position, Plane.Position);
    }

    [Fact]
    public void TimedObjectivesAndMissionsFailOutOfTime()
    {
        StartFirstLevel("Cub");
        MissionObjective ring = Object.FindObjectOfType<MissionController>().Objectives[2];
        Assert.True(ring.Active);
        Ui.Set(ring, "_isTimedObjective", true);
        ring.RemaningTime = 3f;
        Wait(3.5f);
        Assert.Contains("Out of time\nTry a faster airplane", Show());

        StartFirstLevel("Cub");
        MissionController mission = Object.FindObjectOfType<MissionController>();
        Ui.Set(mission, "_isTimedMission", true);
        mission.RemaningTime = 2f;
        Wait(1f);
        Assert.DoesNotContain("Out of time", Show());
        Wait(1.5f);
        Assert.Contains("Out of time\nTry a faster airplane", Show());
    }

    [Fact]
    public void ATriggerFiresOnceAndTheRadioSaysItsQueueInOrder()
    {
        TriggerHelper trigger = new TriggerHelper();
        int fired = 0;
        trigger.ResultEvent = () => fired++;
        trigger.CheckCondition(false);
        trigger.CheckCondition(true);
        trigger.CheckCondition(true);
        Assert.True(trigger.Activated);
        Assert.Equal(1, fired);

        Host.Log = null;
        Host.Reset(Data);
        RadioMsgController radio = new GameObject("Radio").AddComponent<RadioMsgController>();
        List<string> said = new List<string>();
        radio.DisplayMessageEvent += msg => said.Add(msg.Message);
        radio.EnqueueMsg(Message("one", 1f, false, false));
        radio.EnqueueMsg(Message("goal", 1f, false, true));
        radio.EnqueueMsg(Message("two", 1f, false, false));
        Host.RunFrames(3.5f, 0.1f);
        Assert.Equal(new[] { "one", "goal", "two", "goal" }, said);
        radio.EnqueueMsg(Message("three", 5f, false, false));
        radio.EnqueueMsg(Message("now", 1f, true, false));
        Host.RunFrame(0.1f);
        Assert.Equal("now", said[said.Count - 1]);
    }

    private static RadioMsg Message(string text, float duration, bool interrupt, bool objective)
    {
        RadioMsg msg = ScriptableObject.CreateInstance<RadioMsg>();
        msg.Init(text, duration, interrupt, false, objective);
        return msg;
    }
}
