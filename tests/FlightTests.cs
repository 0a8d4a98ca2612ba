/*
 * Drives region 0's first level with scripted input and checks what Show prints and how the plane
 * moves: the intro, the takeoff and its state sequence, the tutorial tips, mission completion with
 * its reward and save file, pause, and failing by crashing or leaving the area. Run takes
 * newline-separated commands (wait, tilt, slide, tap).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FlightTests : GameTest
{
    /// <summary>
    /// Region 0 level 0 from Play, past the overview and the tutorial's first tips.
    /// </summary>
    private void StartFirstLevel()
    {
        Start();
        Tap("HomeUIController.MissionSelect");
        Wait(7f);
    }

    /// <summary>
    /// After the takeoff it climbs on for 40 s, banks with a 0.5 first tilt value for 17 s and
    /// descends nose-down for 52 s, which takes the plane from the ring objective to the landing
    /// objective.
    /// </summary>
    private const string RingAndBack = "wait 40\ntilt 0.5 0 -1\nwait 17\ntilt 0 -0.06 -1\nwait 52";

    [Fact]
    public void TheLevelShowsItsLocationThenTheHudWithThePlaneOnTheRunway()
    {
        Start();
        Tap("HomeUIController.MissionSelect");
        // At 1 s the location card is still up and the plane sits at the origin. The HUD replaces
        // the card by 7 s, so StartFirstLevel waits 7 s.
        Wait(1f);
        Assert.Contains("[HomeScreen]\n  \"Green Valley airfield\"", Show());
        Assert.Equal(Vector3.zero, Plane.Position);
        Assert.Equal(Airplane.State.Landed, Plane.GetCurrentState());
        Wait(6f);
        Assert.Contains("[HudScreen]", Show());
        Assert.DoesNotContain("[HomeScreen]", Show());
    }

    [Fact]
    public void ThrottleRollsItPullingLiftsItRollingTurnsItAndTheStatesFollowTheRollTheFlightAndTheLanding()
    {
        StartFirstLevel();
        List<Airplane.State> states = new List<Airplane.State>();
        // Only states entered after this point are recorded, so the first entry is the one left
        // Landed for.
        Plane.EventStateChanged += (plane, from, to) => states.Add(to);
        // A low throttle rolls the plane (Taxing) and full throttle brings Takeoff above 60 knots.
        Run("slide HudScreen._throttleBar 0.2\nwait 3\nslide HudScreen._throttleBar 1\nwait 5");
        Assert.Equal(Airplane.State.Takeoff, Plane.GetCurrentState());
        Assert.True(Plane.Aircraft.GetAirspeedKnots() > 60f);
        Run("tilt 0 0.5 -1\nwait 5");
        Assert.True(Plane.GetRelativeAltitude() > 20f && Plane.Aircraft.GetRateOfClimbFPM() > 1000f);
        Run("tilt 0.5 0 -1\nwait 4");
        // Banking for 4 s moves the heading from 0 into the range 20 to 90.
        Assert.InRange(Plane.Heading, 20f, 90f);
        Assert.DoesNotContain("Landing gear!", Show());
        // The long shallow descent returns the plane to the runway, and cutting the throttle lets
        // LandingReduceSpeed end in Landed.
        Run("tilt 0 -0.06 -1\nwait 50\nslide HudScreen._throttleBar 0\nwait 20");
        Assert.Equal(new[] { Airplane.State.Taxing, Airplane.State.Takeoff, Airplane.State.GainAltitude, Airplane.State.Flying,
            Airplane.State.Landing, Airplane.State.LandingReduceSpeed, Airplane.State.Landed }, states);
    }

    [Fact]
    public void TheTutorialFreesTheControlsInStagesWithItsTips()
    {
        StartFirstLevel();
        Assert.Contains("Slide the throttle up to accelerate", Show());
        // Pitch and roll are applied from the start, but heading and altitude both stay 0 after 3
        // s. Only the throttle works at once, and using it clears its tip.
        Run("tilt 0.5 0.5 -1\nslide HudScreen._throttleBar 1\nwait 3");
        Assert.Equal(0f, Plane.Heading);
        Assert.Equal(0f, Plane.GetRelativeAltitude());
        Assert.DoesNotContain("Slide the throttle", Show());
        Wait(2f);
        Assert.Contains("Tilt back to pull up", Show());
        // The held tilt takes effect without new input once the climb tip has shown, and the turn
        // is free by the following check.
        Wait(5f);
        Assert.True(Plane.GetRelativeAltitude() > 0f);
        Assert.Contains("Tilt sideways to turn", Show());
        Assert.NotEqual(0f, Plane.Heading);
    }

    [Fact]
    public void ThrottleUpBeforeTheAccelerateTipShowsMakesItDone()
    {
        Start();
        Tap("HomeUIController.MissionSelect");
        // The throttle moves at 6 s, before the 7 s StartFirstLevel waits, and the tip is still
        // recorded as done.
        Run("wait 6\nslide HudScreen._throttleBar 1\nwait 2");
        Assert.DoesNotContain("Slide the throttle", Show());
        Assert.True(TipSystemManager.IsTipDone("Accelerate"));
    }

    [Fact]
    public void TheMissionCompletesWithStarsRewardSaveAndContinue()
    {
        StartFirstLevel();
        // The balance is read first so that the check below isolates this mission's 450.
        int coins = App.User.SoftCurrency;
        Run(TakeOff);
        Assert.Contains("\"Fly through the ring\"", Show());
        Run(RingAndBack);
        Assert.Contains("\"Land and stop\"", Show());
        Run(Stop);
        string complete = Show();
        // Two stars show here. The same count is kept on the LevelData asset and written to
        // savegame.json under the lower-case id r0l0.
        Assert.Contains("[MissionCompleteScreen]\n  \"Reward: 450\"\n  sprite star 1 white\n  sprite star 2 white", complete);
        Assert.Equal(coins + 450, App.User.SoftCurrency);
        Assert.Equal(2, Resources.Load<LevelData>("Levels/R0L0").NumberOfStars);
        Assert.Contains("\"r0l0\":{\"Completed\":true,\"Stars\":2}", System.IO.File.ReadAllText(System.IO.Path.Combine(Data, "savegame.json")));
        Tap("MissionCompleteScreen.Continue");
        Assert.Equal("ModeSelect", Application.loadedLevelName);
    }

    [Fact]
    public void PauseStopsTheGameAndItsMenuResumesRestartsAndExits()
    {
        StartFirstLevel();
        Run(TakeOff);
        Tap("HudScreen.TogglePause");
        // The position is sampled right after pausing. It must not change over 2 s and must change
        // again after Resume, while the volume goes to 0 and back to 1.
        Vector3 paused = Plane.Position;
        Wait(2f);
        Assert.Equal(paused, Plane.Position);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("[PauseScreen]", Show());
        Tap("PauseScreen.Resume");
        Assert.NotEqual(paused, Plane.Position);
        Assert.Equal(1f, AudioListener.volume);
        // Each tap flips the time scale between 2 and 1.
        Tap("HudScreen.ToggleTimeScale");
        Assert.Equal(2f, Time.timeScale);
        Tap("HudScreen.ToggleTimeScale");
        Assert.Equal(1f, Time.timeScale);
        Tap("HudScreen.TogglePause");
        // Restart puts the plane back at the origin at once. The 7 s wait lets the HUD return
        // before pause is tapped again.
        Tap("PauseScreen.Restart");
        Assert.Equal(Vector3.zero, Plane.Position);
        Wait(7f);
        Tap("HudScreen.TogglePause");
        Tap("PauseScreen.Exit");
        Assert.Equal("ModeSelect", Application.loadedLevelName);
    }

    [Fact]
    public void ACrashShowsTheFailScreenTwoSecondsLaterWithoutRetryBeforeACheckpoint()
    {
        StartFirstLevel();
        Run("slide HudScreen._throttleBar 1\nwait 6\ntilt 0 0.5 -1\nwait 3\ntilt 0 -1 -1\nwait 5");
        Assert.Equal(Airplane.State.Crashed, Plane.GetCurrentState());
        // The fail screen is absent right after the crash and present 2 s later.
        Assert.DoesNotContain("You Crashed", Show());
        Wait(2f);
        string fail = Show();
        Assert.Contains("\"You Crashed\"", fail);
        Assert.Contains("No checkpoint to retry from", fail);
        // No checkpoint was passed in this run, so no retry button is offered.
        Assert.DoesNotContain("tap MissionFailScreen.RetryMission", fail);
    }

    [Fact]
    public void LeavingTheAreaCountsDownAndFailsWithoutRetry()
    {
        StartFirstLevel();
        Run(TakeOff);
        // x = 4100 lies outside the area, and the countdown starts at 20. Moving back to x = 0
        // clears it within 0.5 s.
        Plane.transform.position = new Vector3(4100f, 100f, 1000f);
        Wait(1f);
        Assert.Contains("Return to the mission area: 20", Show());
        Plane.transform.position = new Vector3(0f, 100f, 1000f);
        Wait(0.5f);
        Assert.DoesNotContain("Return to the mission area", Show());
        Plane.transform.position = new Vector3(4100f, 100f, 1000f);
        // Circling outside for 21 s lets the 20 s countdown run out.
        Run("tilt 0.5 0 -1\nwait 21");
        string fail = Show();
        Assert.Contains("\"Out of mission area\"", fail);
        Assert.DoesNotContain("tap MissionFailScreen.RetryMission", fail);
    }
}
