/*
 * Plays single levels from several regions with a chosen airplane and checks their rules: HUD
 * readouts, the star and the end cutscene, the ways a mission fails, checkpoint retry and its
 * cost, drops, landing hints, tutorial tips and race position. Play skips the menus by selecting
 * the level and calling App.PlayLevel, then waits 4 s. Tests change TakeOff's wait 7 step with
 * Replace where a level needs a shorter or longer climb.
 */
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    /// <summary>
    /// Plays the level with the airplane, past the overview.
    /// </summary>
    private void Play(string level, string airplane)
    {
        Start();
        Equip(airplane);
        LevelData levelData = Resources.Load<LevelData>("Levels/" + level);
        App.User.Regions.SelectedLevel = levelData;
        App.PlayLevel(levelData);
        Wait(4f);
    }

    /// <summary>The airspeed in the airplane's line that show prints.</summary>
    private static int Knots(string shown)
    {
        // Takes the number after the name in a line such as "airplane: Cub, 85 kt". Without such a
        // line the group is empty and int.Parse throws.
        return int.Parse(System.Text.RegularExpressions.Regex.Match(shown, @"airplane: \w+, (\d+) kt").Groups[1].Value);
    }

    [Fact]
    public void TheHudShowsTheTargetDistanceTheProgressTheEngineFailAndTheWingAngle()
    {
        Play("R1L4", "Cessna");
        Run(TakeOff + "\nwait 1");
        string follow = Show();
        // The follow distance reads Good at first, and within 30 s of flying on it turns to Too
        // Close.
        Assert.Contains("[00ff00]Good[-]", follow);
        Assert.Contains("sprite aim white", follow);
        bool close = false;
        for (int i = 0; i < 30 && !close; i++)
        {
            Wait(1f);
            close = Show().Contains("[ff0000]Too Close!![-]");
        }
        Assert.True(close);

        Play("R2L2", "Cub");
        Run(TakeOff);
        // The drop level's progress starts at 0%.
        Assert.Contains("\"0%\"", Show());

        Play("R1L3", "Seaplane");
        // Climbing 12 s instead of 7 reaches the engine failure.
        Run(TakeOff.Replace("wait 7", "wait 12"));
        string failed = Show();
        Assert.Contains("Engine failure! Glide down and land", failed);
        Wait(5f);
        string gliding = Show();
        Assert.Contains("throttle 1.00", gliding);
        Assert.True(Knots(gliding) < Knots(failed)); // at full throttle it slows: the engine is off

        Play("R2L3", "Glider");
        // The glider level turns on the HUD's private _wingAngle object, which is read through
        // Ui.Get.
        Assert.True(((GameObject)Ui.Get(Object.FindObjectOfType<HudScreen>(), "_wingAngle")).activeSelf);
    }

    [Fact]
    public void ACollectedStarGivesStarTwoAndTheEndCutsceneRunsBeforeTheCompleteScreen()
    {
        Play("R0L1", "Cub");
        // A 5 s climb lines the Cub up with the star, collected 22 s later. The rest banks the
        // other way from RingAndBack and lands.
        Run(TakeOff.Replace("wait 7", "wait 5") + "\nwait 22");
        Assert.Contains("\"Star collected!\"", Show());
        Run("wait 12\ntilt -0.5 0 -1\nwait 17\ntilt 0 -0.06 -1\nwait 52\n" + Stop);
        Assert.Contains("sprite star 1 white\n  sprite star 2 white\n  sprite star 3 white", Show());

        Play("R0L3", "Cessna");
        Run(TakeOff.Replace("wait 7", "wait 11") + "\ntilt -0.5 0 -1\nwait 17\ntilt 0 -0.09 -1\nwait 52\n" + Stop);
        Assert.Contains("[MissionCompleteScreen]", Show());
        // The complete screen shows only after the end cutscene has left the camera and the plane
        // at fixed points.
        Assert.Equal(new Vector3(60f, 20f, 200f), Camera.main.transform.position);
        Assert.Equal(new Vector3(0f, 5f, 300f), Plane.Position);
    }

    [Fact]
    public void MissionsFailOutOfTimeOfTheMissionOrTheObjectiveOutOfDistanceLosingTheRaceOrTheWingWalker()
    {
        Play("R0L2", "Cub");
        // With the time cut to 20 s, the fail appears between 19 and 20 s.
        Object.FindObjectOfType<MissionController>().RemaningTime = 20f;
        Wait(19f);
        Assert.DoesNotContain("Out of time", Show());
        Wait(1f);
        Assert.Contains("Out of time\nTry a faster airplane", Show());

        Play("R2L0", "Cub");
        Run(TakeOff.Replace("wait 7", "wait 2"));
        // The timer reads 00:3x after takeoff, turns to its highlighted form 29 s later and runs
        // out within 10 s more.
        Assert.Contains("Remaning time : 00:3", Show());
        Wait(29f);
        Assert.Contains("Remaning time : [aa0000]00:", Show());
        Wait(10f);
        Assert.Contains("Out of time\nTry a faster airplane", Show());

        Play("R1L4", "Cub");
        // Turning for 35 s takes the Cub away from the followed target.
        Run("slide HudScreen._throttleBar 1\nwait 6\ntilt 0 0.5 -1\nwait 3\ntilt 0.5 0 -1\nwait 35");
        Assert.Contains("Check your distance", Show());

        Play("R1L2", "Cub");
        Run(TakeOff + "\nwait 80");
        // After 80 s the race has ended with the Cub second, which fails it.
        Assert.Contains("You finished in 2nd place\nFinish in 1st place to complete this mission.", Show());

        Play("R2L3", "Glider");
        // A full bank throws the wing walker off within 2 s.
        Run("tilt 1 0 -1\nwait 2");
        Assert.Contains("The wing walker fell!", Show());
    }

    [Fact]
    public void RetryRestoresThePlaneAndTheTimeSavedAtTheCheckpointAndCostsStarThree()
    {
        Play("R0L2", "Cub");
        Run(TakeOff + "\nwait 15");
        Assert.Contains("\"Checkpoint!\"", Show());
        // The time left at the checkpoint is saved. The dive uses more than 3 s of it, and retry
        // restores it to between 2 s below and 5 s above, flying near z 1150 to 1300.
        float saved = Object.FindObjectOfType<MissionController>().RemaningTime;
        Run("tilt 0 -1 -1\nwait 10\ntilt 0 0 -1");
        Assert.True(Object.FindObjectOfType<MissionController>().RemaningTime < saved - 3f);
        Tap("MissionFailScreen.RetryMission");
        Wait(1.5f);
        Assert.InRange(Object.FindObjectOfType<MissionController>().RemaningTime, saved - 2f, saved + 5f);
        Assert.InRange(Plane.Position.z, 1150f, 1300f);
        Assert.Equal(Airplane.State.Flying, Plane.GetCurrentState());
        Assert.Contains("\"Try again\"", Show());
        Run("wait 27\ntilt 0.5 0 -1\nwait 17\ntilt 0 -0.06 -1\nwait 52\n" + Stop);
        // After a retry only star 1 shows, with a reward of 470.
        Assert.Contains("\"Reward: 470\"\n  sprite star 1 white\n  button Continue", Show());
    }

    [Fact]
    public void InTheZoneTheDropButtonDropsTheObjectsAndTheObjectiveCompletesAsTheyLand()
    {
        Play("R2L2", "Cub");
        Run(TakeOff + "\nwait 25");
        // The Drop button is absent 25 s after takeoff, present 11 s later and gone once pressed.
        Assert.DoesNotContain("tap HudScreen.Drop", Show());
        Wait(11f);
        Assert.Contains("tap HudScreen.Drop", Show());
        Tap("HudScreen.Drop");
        Assert.DoesNotContain("tap HudScreen.Drop", Show());
        Wait(1.5f);
        // Three DropObject instances exist 1.5 s after the press. Once they land, the objective
        // moves on to Land and stop.
        Assert.Equal(3, Object.FindObjectsOfType<DropObject>().Length);
        Wait(6f);
        Assert.Contains("\"Land and stop\"", Show());
    }

    [Fact]
    public void TheLandingMissionShowsSlowDownThenWheelBrakeAndHidesSlowDownAtLowThrottle()
    {
        Play("R1L1", "Cub");
        Wait(4f);
        // A shallow descent brings up the slow-down hint. At half throttle the brake hint follows,
        // and at 0.1 the slow-down hint goes away.
        Run("tilt 0 -0.09 -1\nwait 12");
        Assert.Contains("Slow down to land", Show());
        Run("slide HudScreen._throttleBar 0.5\nwait 40");
        Assert.Contains("Hold the brake to stop", Show());
        Run("slide HudScreen._throttleBar 0.1\nwait 1");
        Assert.DoesNotContain("Slow down to land", Show());
    }

    [Fact]
    public void LevelsOneAndThreeShowTheirTutorialTipsOnTheWay()
    {
        Play("R0L1", "Cub");
        Run(TakeOff + "\nwait 14");
        Assert.Contains("Follow the objectives on the radar", Show());

        Play("R0L3", "Cessna");
        Run(TakeOff);
        // The gear tip in R0L3 is absent right after takeoff and shows 7 s later.
        Assert.DoesNotContain("Lower the landing gear", Show());
        Wait(7f);
        Assert.Contains("Lower the landing gear before landing", Show());
    }

    [Fact]
    public void TheRacePositionCountsTheRacersAhead()
    {
        Play("R1L2", "Cub");
        System.Collections.Generic.List<int> positions = new System.Collections.Generic.List<int>();
        // The handler receives each new position as an int. The last one after 20 s is 3, shown as
        // 3rd.
        Object.FindObjectOfType<MissionController>().EventChangedRacePosition += positions.Add;
        Run(TakeOff + "\nwait 20");
        Assert.Equal(3, positions[positions.Count - 1]);
        Assert.Contains("\"3rd\"", Show());
    }
}
