/*
 * Covers free flight. Fly builds a fresh save with both region 0 levels won and region 1 unlocked,
 * enters free flight in the chosen airplane and tries Unity random seeds in turn until the start
 * position and the spots' offers fit the test. Land puts the plane on a MissionSpot and waits for
 * Landed, which is how tests visit Green Valley or Pine Ridge and take their offers. The tests
 * then follow the coin, passenger, rescue and drop missions, balloons and the special mission
 * offer, glider currents, checkpoint retry and the mission types each airplane gets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class FreeFlightTests : GameTest
{
    /// <summary>
    /// These are looked up on every use rather than kept, because each Fly attempt starts the game
    /// again.
    /// </summary>
    private static FreeFlightController Controller { get { return UnityEngine.Object.FindObjectOfType<FreeFlightController>(); } }
    private static MissionSpot Valley { get { return GameObject.Find("Green Valley").GetComponent<MissionSpot>(); } }
    private static MissionSpot Ridge { get { return GameObject.Find("Pine Ridge").GetComponent<MissionSpot>(); } }

    /// <summary>
    /// Free flight from Home, region 1 unlocked by stars, in the airplane given; the random seeds
    /// are tried in turn until the scene suits the test. It returns what shows after 1 s.
    /// </summary>
    private string Fly(string airplane, Func<bool> suits = null, int coins = 500)
    {
        // Up to 40 seeds are tried. Each try deletes the data folder first, so that the wins,
        // unlock and coins set below are the whole progress.
        for (int seed = 0; seed < 40; seed++)
        {
            if (Directory.Exists(Data))
            {
                Directory.Delete(Data, true);
            }
            Start();
            // The star strings give every star of both levels, and region 1 is unlocked directly.
            Win("Levels/R0L0", "111");
            Win("Levels/R0L1", "111");
            App.User.Regions[1].Unlock();
            App.User.SoftCurrency = coins;
            Equip(airplane);
            // The seed is set just before entering the mode, so the start spot and the spots'
            // mission types follow from it.
            UnityEngine.Random.seed = seed;
            Tap("HomeUIController.MissionSelect");
            Tap("ModeSelectController.OnFreeflightSelected");
            Tap("AirplaneSelectUIController.EquipAirplane");
            Wait(1f);
            // The text is captured at 1 s, before the further 3 s after which suits is asked.
            string overview = Show();
            Wait(3f);
            if (suits == null || suits())
            {
                return overview;
            }
        }
        // This is reached only when none of the 40 seeds suits.
        throw new Exception("no seed suits the test");
    }

    /// <summary>
    /// The Cub waiting at Pine Ridge, with Green Valley offering the missions of the type given.
    /// </summary>
    private void FlyToValley(MissionSpot.MissionType type)
    {
        // A start beyond z = 4000 is the required one, and Green Valley must already offer the
        // wanted type, so the Cub can then be landed there.
        Fly("Cub", () => Plane.Position.z > 4000f && Valley.CurrentType == type);
        Land(Valley);
    }

    /// <summary>
    /// Moves the landed plane onto the spot, or touches a flying one down there.
    /// </summary>
    private static void Land(MissionSpot spot)
    {
        // The plane is placed 1 m above the spawn point and tilted nose-down for 1 s. It then gets
        // up to 60 one-second waits to reach Landed, or the test fails.
        Plane.transform.position = spot.AirplaneSpawnPoint.position + Vector3.up;
        Run("tilt 0 -0.2 -1\nwait 1\ntilt 0 0 -1");
        for (int i = 0; i < 60 && Plane.GetCurrentState() != Airplane.State.Landed; i++)
        {
            Wait(1f);
        }
        Assert.Equal(Airplane.State.Landed, Plane.GetCurrentState());
    }

    [Fact]
    public void ItStartsAtARandomSpotWithTheTipAndTheRadioMessagesInTurnAnAmphibianOnItsFloats()
    {
        // The seed must put the Seaplane's start beyond z = 10000. Its gear reads off because it
        // rests on its floats.
        Assert.Contains("[HomeScreen]\n  \"Free flight\"", Fly("Seaplane", () => Plane.Position.z > 10000f));
        Assert.False(Plane.LandingGearEnabled);
        Assert.Contains("\"Welcome to free flight\"", Show());
        Assert.Contains("\"Fly free, land on spots for missions\"", Show());
        // The later radio messages follow at 9 s and a further 10 s.
        Wait(9f);
        Assert.Contains("\"Collect the ballons to earn coins\"", Show());
        Wait(10f);
        Assert.Contains("\"Land on airports for missions\"", Show());
    }

    [Fact]
    public void CoinSpotsPayTheTimeFlownMissionSpotsOfferThreeAndOnlyTheTakenSpotStaysOnTheRadar()
    {
        Fly("Glider", () => Valley.CurrentType == MissionSpot.MissionType.Coin);
        int coins = App.User.SoftCurrency;
        Land(Valley);
        // Landing on a coin spot pays one coin per whole second of TotalFlightTime, which must lie
        // between 3 and 10 s. For example, 6.7 s flown adds (int)6.7 = 6 coins.
        Assert.InRange(App.User.TotalFlightTime, 3f, 10f);
        Assert.Equal(coins + (int)App.User.TotalFlightTime, App.User.SoftCurrency);

        FlyToValley(MissionSpot.MissionType.Passenger);
        // Splitting on the quoted title gives one more part than there are matches, so 3 means
        // three passenger offers.
        Assert.Equal(3, Show().Split("\"Transport").Length - 1);
        // Landing at Ridge closes the offer list, and landing back at the Valley shows it again so
        // the first offer can be taken.
        Land(Ridge);
        Assert.DoesNotContain("Transport", Show());
        Land(Valley);
        // Taking the first offer closes the list. The HUD then shows progress from 0 of the total
        // and the passenger and objective-far sprites.
        Tap("UIEventListener[0].OnClick");
        string hud = Show();
        Assert.DoesNotContain("[Missions]", hud);
        Assert.Contains("\"0/" + Controller.GetObjective().ProgressTotal + "\"", hud);
        Assert.Contains("  sprite passengers at (0, 0)\n  sprite objective far at (0, -80)\n  bar", hud);
    }

    [Fact]
    public void PassengersBoardAtThePickupAndAreDeliveredInTripsForTheReward()
    {
        FlyToValley(MissionSpot.MissionType.Passenger);
        Assert.Contains("\"Several trips needed\"", Show());
        Tap("UIEventListener[0].OnClick");
        FreeFlightObjective passengers = Controller.GetObjective();
        int coins = App.User.SoftCurrency;
        int trips = 1;
        // trips counts the landings at Ridge: the first one, plus one for each Valley-and-back
        // round that is made while the objective is still active.
        for (Land(Ridge); Controller.IsObjectiveActive(); trips++)
        {
            Land(Valley);
            Land(Ridge);
        }
        // Two passengers go per trip, rounded up. For example, a total of 5 needs (5 + 1) / 2 = 3
        // trips.
        Assert.Equal((passengers.ProgressTotal + 1) / 2, trips);
        Assert.Equal(coins + passengers.GetReward(), App.User.SoftCurrency);
        Assert.Contains("\"Good Job!\"", Show());
    }

    [Fact]
    public void TheRescueRingShowsWithACharacterAndPassingThroughItCompletes()
    {
        FlyToValley(MissionSpot.MissionType.Rescue);
        Tap("UIEventListener[0].OnClick");
        RescueArea area = UnityEngine.Object.FindObjectOfType<RescueArea>();
        Transform[] transforms = area.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes the area's own transform, so 2 means exactly one child,
        // the character, within 200 m.
        Assert.Equal(2, transforms.Length);
        Assert.InRange(Vector3.Distance(transforms[1].position, area.transform.position), 0f, 200f);
        Assert.Contains("\"Rescue Spot signal received\"", Show());
        // Putting the plane at the area's centre counts as passing through. The area is gone
        // within 1 s.
        Plane.transform.position = area.transform.position;
        Wait(1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<RescueArea>());
        Assert.Contains("\"Good Job!\"", Show());
    }

    [Fact]
    public void TheDropCompletesWhenTheObjectLandsInItsZone()
    {
        FlyToValley(MissionSpot.MissionType.Drop);
        Tap("UIEventListener[0].OnClick");
        Run(TakeOff);
        // The Drop button appears 150 m above the zone. The 7 s after pressing it cover the fall,
        // and then the objective has ended.
        Plane.transform.position = GameObject.Find("DropZone").transform.position + Vector3.up * 150f;
        Wait(0.5f);
        Assert.Contains("button Drop", Show());
        Tap("HudScreen.Drop");
        Wait(7f);
        Assert.False(Controller.IsObjectiveActive());
        Assert.Contains("\"Good Job!\"", Show());
    }

    private static void CollectABalloon()
    {
        Run(TakeOff);
        Plane.transform.position = GameObject.Find("Balloon").transform.position;
        Wait(0.5f);
    }

    [Fact]
    public void ABalloonPaysAtLeast100AndCountsAndReachingTheSpecialMissionPriceOffersItNoResumesYesGoesThere()
    {
        Fly("Cub", null, 2950);
        // With the balloon reward set to 20 the balloon still pays 100. The resulting 2950 + 100 =
        // 3050 brings up the special mission offer.
        Ui.Set(App.User.Regions[1].FreeFlight, "_balloonReward", 20);
        CollectABalloon();
        Assert.Equal(3050, App.User.SoftCurrency);
        Assert.Equal(1, App.User.TotalLoons);
        Assert.Contains("Go to special mission?", Show());
        // The plane holds still while the offer is open, and Cancel resumes the flight.
        Vector3 paused = Plane.Position;
        Wait(1f);
        Assert.Equal(paused, Plane.Position);
        Tap("InfoPopupScreen.CancelPressed");
        Assert.NotEqual(paused, Plane.Position);

        // A fresh run with the same coins. Accepting the offer this time leads to ModeSelect,
        // which counts the one balloon.
        Fly("Cub", null, 2950);
        CollectABalloon();
        Tap("InfoPopupScreen.ButtonPressed");
        Assert.Equal("ModeSelect", Application.loadedLevelName);
        Assert.Contains("Collected balloons: [dca500]1[-]", Show());
    }

    [Fact]
    public void TheGliderClimbsInACurrentWithTheWindShownAndFliesAgainAfterLanding()
    {
        Fly("Glider");
        Assert.Contains("Find the air currents to climb", Show());
        // Without a current the glider never climbs. 300 m above a PushUpAirTrigger it rises
        // faster than 3.
        Assert.True(Plane.VerticalSpeed <= 0f);
        Plane.transform.position = UnityEngine.Object.FindObjectOfType<PushUpAirTrigger>().transform.position + Vector3.up * 300f;
        Wait(1f);
        Assert.True(Plane.VerticalSpeed > 3f);
        Assert.Contains("\"Rising air\"", Show());
        Land(Valley);
        // Fly-again after landing puts it back at 400 above the ground, give or take 1.
        Tap("HudScreen.GliderFlyAgainPressed");
        Assert.Equal(400f, Plane.GetRelativeAltitude(), 1f);
    }

    [Fact]
    public void RetryAfterACrashRestoresTheHighestOfTheRecentCheckpoints()
    {
        Fly("Cub");
        Run(TakeOff);
        // Each checkpoint is entered from 300 m to the side. The first is higher (150) than the
        // later one (60).
        foreach (Vector3 checkpoint in new[] { new Vector3(0f, 150f, 2000f), new Vector3(0f, 60f, 4000f) })
        {
            Plane.transform.position = checkpoint + Vector3.right * 300f;
            Wait(0.1f);
            Plane.transform.position = checkpoint;
            Wait(0.5f);
        }
        // A full nose-down dive crashes the plane, and retry restores the higher checkpoint near z
        // 2000 rather than the later one at 4000.
        Run("tilt 0 -1 -1\nwait 8\ntilt 0 0 -1\ntap MissionFailScreen.RetryMission\nwait 1");
        Assert.InRange(Plane.Position.y, 145f, 160f);
        Assert.InRange(Plane.Position.z, 1950f, 2050f);
    }

    [Fact]
    public void SpotsOfferTheMissionsThePlaneCanFly()
    {
        // Each entry gives the airplane, the sorted types seen on spots with SpotType 0, a bar,
        // and then those seen with SpotType 1.
        foreach (string offers in new[] { "Cub Drop None Passenger Rescue|None", "Glider Coin None|None", "Seaplane Drop None PassengerWater Rescue|Drop None PassengerWater Rescue" })
        {
            Fly(offers.Split(' ')[0]);
            SortedSet<string>[] types = { new SortedSet<string>(), new SortedSet<string>() };
            // Init is called 50 times per spot to re-roll its offer, so every type the plane can
            // get has a chance to appear.
            for (int i = 0; i < 50; i++)
            {
                foreach (MissionSpot spot in UnityEngine.Object.FindObjectsOfType<MissionSpot>())
                {
                    spot.Init(Plane);
                    types[(int)spot.SpotType].Add(spot.CurrentType.ToString());
                }
            }
            Assert.Equal(offers, App.User.SelectedAirplane.Name + " " + string.Join(" ", types[0]) + "|" + string.Join(" ", types[1]));
        }
    }

    [Fact]
    public void ADropNotMadeWithinItsTimeLimitEnds()
    {
        FlyToValley(MissionSpot.MissionType.Drop);
        Tap("UIEventListener[0].OnClick");
        // The drop zone is still there at 299 s and gone at 301 s, along with the objective.
        Wait(299f);
        Assert.NotNull(GameObject.Find("DropZone"));
        Wait(2f);
        Assert.False(Controller.IsObjectiveActive());
        Assert.Null(GameObject.Find("DropZone"));
    }
}
