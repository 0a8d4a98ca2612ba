/*
 * Checks how a touchdown is judged. Each run restarts the first level, takes off and descends
 * nose-down for 55 s, and only the run with the gear down and the wings level ends in Landing
 * rather than Crashed.
 */
using UnityEngine;
using Xunit;

public class FlightRuleTests : GameTest
{
    private void StartFirstLevel(string airplane)
    {
        Start();
        Equip(airplane);
        Tap("HomeUIController.MissionSelect");
        Wait(7f);
        Run(TakeOff + "\nwait 5");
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
        // The 0.3 first tilt value banks the same descent that lands in the third run.
        Run("tilt 0.3 -0.06 -1\nwait 55");
        Assert.Equal(Airplane.State.Crashed, Plane.GetCurrentState());

        StartFirstLevel("Cub");
        Assert.True(Plane.LandingGearEnabled);
        Run("tilt 0 -0.06 -1\nwait 55");
        Assert.Equal(Airplane.State.Landing, Plane.GetCurrentState());
    }
}
