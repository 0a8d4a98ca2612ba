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
}
